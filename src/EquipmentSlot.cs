/*
 * One equipment slot. It holds its item and index, and clicking it opens the store panel for that
 * slot.
 */
using UnityEngine;

public class EquipmentSlot : MonoBehaviour {
	
	public InStoreManager inStoreMan;
	
	public int idx;
	public UISprite item_icon;
	
	public EquipmentID itemID;
	
	public Equipment	equipment;
	
	// Use this for initialization
	public void Start ()
	{	
		Update_Desc();
	}
	
	public void Update_Desc()
	{

	}
	/// <summary>
	/// EquipmentID.None maps to the "empty" sprite; any other ID uses its enum name.
	/// </summary>
	public string IDRank_ToSpriteName(EquipmentID itemID)
	{
		if(itemID == EquipmentID.None)
			return "empty";
		return itemID.ToString();
	}
	
	public void Change_Slotitem(Equipment _equipment)
	{
		itemID 		= _equipment.ID;
		equipment	= _equipment;
		
		Update_Desc();
	}
	void OnClick()
	{
		// The store panel is shown before Set so the Buy/Sell buttons it toggles exist in an
		// active hierarchy.
		inStoreMan.trun_On();
		inStoreMan.Set(equipment, idx);
	}
}
