/*
 * Runs the in-game store panel. An item entry is selected through SelectUpItem, which shows its
 * icon, description and price. The Buy button is enabled only when the hero can afford the item
 * and has fewer than 4 lives. Buy takes the price from the hero's gold, refreshes the gold
 * display, applies the item and closes the panel. The hero, its gold and its life counter are
 * reached through EquipmentMan._currentChar and its HeroHpBarManager.
 */
using UnityEngine;
using System.Collections.Generic;

public class InStoreManager : MonoBehaviour {
	
	public ClGame       game	   						= null;
	public EquipmentManager EquipmentMan				= null;
	
	public UIAtlas atlas;
	
	//	ItemStore
	public GameObject       		Child_Store;
	
	public Equipment				_selectequipment;
	public int						_selectidx;
		
	public Equipment                _upitem_selectequipment	= null;
	public UISprite                 _upitem_select_icon   	   	= null;
	public UILabel                  _upitem_select_desc   	   	= null;
	
	public List<InStoreItemSlot>    upitemObjList		  		= new List<InStoreItemSlot>();
	public GameObject               Buy_button				  		= null;
	public GameObject               Sell_button               = null;
	
	private Transform prevTransform						  			= null;
	private Vector3 prevTransform_pos					  			= new Vector3();
	
	void Start () 
	{
		game							    = ClGame.Instance();
	}
	
	public void Set(Equipment _equipment, int idx)
	{
		_selectequipment = _equipment;
		_selectidx = idx;
		
		// Buy and Sell are both hidden here whether or not the slot holds an item.
		Buy_button.SetActiveRecursively(false);
		if(_selectequipment.ID == EquipmentID.None)
		{
			Sell_button.SetActiveRecursively(false);
		}
		else
		{
			Sell_button.SetActiveRecursively(false); // 판매기능 제거.
		}
	}
	
	public void SelectUpItem(GameObject obj)
	{
		_upitem_selectequipment							= game.equipmentDb.GetEquipment(obj.GetComponent<InStoreItemSlot>().ID);
		
		Update_Desc();	
		
		// Enabled only when gold covers the price and currentLife is below 4; for example, 100
		// gold for a 50 price with 3 lives shows Buy.
		if((EquipmentMan._currentChar as ClChamp).gold >= _upitem_selectequipment.Price)
		{
			if((EquipmentMan._currentChar.unitHpBarManager as HeroHpBarManager).Life_Man.currentLife >= 4)
			{
				Buy_button.SetActiveRecursively(false);
			}
			else 
			{
				Buy_button.SetActiveRecursively(true);
			}
		}
		else
		{
			Buy_button.SetActiveRecursively(false);
		}
	}
	
	public void Update_Desc()
	{
		_upitem_select_icon.spriteName				    = _upitem_selectequipment.ID.ToString();
		_upitem_select_icon.alpha = 1.0f;
		// Text is the localized description, a newline, then "Price : " and the price.
		_upitem_select_desc.text					    = Localization.instance.Get(_upitem_selectequipment.desc_key) + "\nPrice : " + _upitem_selectequipment.Price;
	}
	
	public void trun_On()
	{
		gameObject.active		= true;
		Child_Store.SetActiveRecursively(true);
	}
	
	public void trun_Off()
	{
		Child_Store.SetActiveRecursively(false);
		// Only the store children are hidden; this root stays active so trun_On can reopen it.
		gameObject.active		= true;
		
		_upitem_select_icon.alpha = 0.0f;
		_upitem_select_desc.text = string.Empty;
		
		// Puts back a transform that was moved while the panel was open, if one was recorded.
		if(prevTransform != null)
		{
			prevTransform.localPosition = prevTransform_pos;
		}
	}
	
	public void Buy()
	{
		(EquipmentMan._currentChar as ClChamp).gold -= _upitem_selectequipment.Price;
		(EquipmentMan._currentChar.unitHpBarManager as HeroHpBarManager).GoldCount_Man.Update_Gold();
		
		// The gold display is refreshed before the item takes effect, and the panel closes last.
		ApplyItem();
		
		trun_Off();
	}
	
	public void ApplyItem()
	{
		switch(_upitem_selectequipment.ID)
		{
		// Only Potion has an effect: it restores one life through LifeManager.
		case EquipmentID.Potion:
			(EquipmentMan._currentChar.unitHpBarManager as HeroHpBarManager).Life_Man.ReCoverLife();
			break;
		}
	}
	
	public void Sell()
	{
	}
}
