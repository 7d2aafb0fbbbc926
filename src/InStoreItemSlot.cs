/*
 * Marks a store entry with the equipment ID it sells; InStoreManager reads it when the entry is
 * selected.
 */
using UnityEngine;

public class InStoreItemSlot : MonoBehaviour
{
	public EquipmentID	ID;
}
