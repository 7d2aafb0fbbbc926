/*
 * A store entry button: Start finds the Store under the SubUI object, and a click passes this item
 * to its Try_Buy.
 */
using UnityEngine;

public class Item : MonoBehaviour {
	public Store _store;
	
	public ItemID ID = ItemID.None;
	
	public int rank = 0;
	public int Charge = 0;
	public int Price = 0;
	public float ADDvalue = 0;
	public float Mulvalue = 0;
	
	public string AndroidID = string.Empty;
	public string AppleID = string.Empty;

	void Start () {
		_store = Utilities.Find(GameObject.Find("SubUI").transform, "Store").GetComponent<Store>();
	}
	
	void OnClick()
	{
		_store.Try_Buy(this);
	}
}
