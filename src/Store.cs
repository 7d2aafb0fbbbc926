/*
 * Runs the in-game store. Start finds six item objects by child name, and the tab methods hide any
 * item whose canbuy flag is false. Try_Buy stores the chosen item and opens a localized confirm
 * dialog. Confirm_Yes leads to BuyItem, which grants the item free, charges in-game cash, or
 * starts a GoogleIAB purchase whose success callback consumes the product. ApplyItem turns the
 * item into PlayerData changes and saves them.
 */
using UnityEngine;
using System.Collections.Generic;

public class Store : MonoBehaviour {

	public MainUI		_main;
	public Confirm		_confirm;
	public Warring		_warring;
	public PlayerData	_playdata;

	public Transform	CashPage;
	public Transform	HeartPage;
	
	/// <summary>
	/// These are found in Start, and ReSetting dereferences them, so Start must run before either
	/// tab method; MainUI.OnStore calls it for that reason.
	/// </summary>
	private Transform	item01;
	private Transform	item02;
	private Transform	item03;

	private Transform	item04;
	private Transform	item05;
	private Transform	item06;

	public Item			selectitem;

	public bool			canbuy_item01 = true;
	public bool			canbuy_item02 = true;
	public bool			canbuy_item03 = true;

	public bool			canbuy_item04 = true;
	public bool			canbuy_item05 = true;
	public bool			canbuy_item06 = true;
	

	public void Start() {
		item01 = Utilities.Find(transform, "00 - Item01");
		item02 = Utilities.Find(transform, "01 - Item02");
		item03 = Utilities.Find(transform, "02 - Item03");

		item04 = Utilities.Find(transform, "00 - Item04");
		item05 = Utilities.Find(transform, "01 - Item05");
		item06 = Utilities.Find(transform, "02 - Item06");

		_playdata = PlayerData.instance;
	}

	public void BACK() {
		_main.OnAllHide();
		_main.OnMenu();
	}

	public void OnCashPage() {
		CashPage.gameObject.SetActiveRecursively(true);
		HeartPage.gameObject.SetActiveRecursively(false);

		// Reapplied after each tab switch, because activating a page recursively turns on
		// everything beneath it.
		ReSetting();
	}

	public void OnHeartPage() {
		CashPage.gameObject.SetActiveRecursively(false);
		HeartPage.gameObject.SetActiveRecursively(true);

		ReSetting();
	}

	public void ReSetting() {
		if(!canbuy_item01) {
			item01.gameObject.SetActiveRecursively(false);
		}

		if(!canbuy_item02) {
			item02.gameObject.SetActiveRecursively(false);
		}

		if(!canbuy_item03) {
			item03.gameObject.SetActiveRecursively(false);
		}

		if(!canbuy_item04) {
			item04.gameObject.SetActiveRecursively(false);
		}

		if(!canbuy_item05) {
			item05.gameObject.SetActiveRecursively(false);
		}

		if(!canbuy_item06) {
			item06.gameObject.SetActiveRecursively(false);
		}
	}

	public void Try_Buy(Item item) {
		selectitem = item;

		_confirm.gameObject.SetActiveRecursively(true);
		if(_confirm._target != transform) {
			_confirm._target = transform;
		}

		// Cash shows the unlimited-coin label and a price with the Won suffix. A coin item shows
		// the coin label times its charge. Any other item shows its enum name times its charge.
		if(selectitem.ID == ItemID.Cash) {
			_confirm.Set(Localization.instance.Get("Item_Buy"), 
			             Localization.instance.Get("Buy") + ": " + Localization.instance.Get("Unlimited_Coin") + "\n  " + Localization.instance.Get("Price") + " : " + item.Price + Localization.instance.Get("Won"));		
		}
		else if(selectitem.ID == ItemID.coin) {
			_confirm.Set(Localization.instance.Get("Item_Buy"), 
			             Localization.instance.Get("Buy") + ": " + Localization.instance.Get("Coin") + " X " + item.Charge + "\n  " + Localization.instance.Get("Price") + " : " + item.Price);		
		}
		else {
			_confirm.Set(Localization.instance.Get("Item_Buy"), 
			             Localization.instance.Get("Buy") + ": " + item.ID.ToString() + " X " + item.Charge + "\n  " + Localization.instance.Get("Price") + " : " + item.Price);		
		}
	}

	public void Confirm_Yes() {
		// Clearing the text before hiding leaves the shared dialog blank for its next use.
		_confirm.Set(string.Empty, string.Empty);
		_confirm.gameObject.SetActiveRecursively(false);
		
		BuyItem();
	}
	
	public void Confirm_No() {
		_confirm.Set(string.Empty, string.Empty);
		_confirm.gameObject.SetActiveRecursively(false);
	}

	public void BuyItem() {

		// With _freeStore set, the item is granted without any payment.
		if(_playdata._freeStore) {
			ApplyItem();
		}
		else {
			// Cash is a real-money purchase, and the item is applied only later in
			// GooglepurchaseSucceededEvent, not here.
			if(selectitem.ID == ItemID.Cash) {
				GoogleKitInit();
				string id = selectitem.AndroidID;
				GoogleIAB.purchaseProduct( id, "payload that gets stored and returned" );
			}
			else {
				// Other items cost in-game cash, e.g. 500 cash and a price of 300 leaves 200, and
				// the panel is refreshed before applying. Cash equal to the price is enough.
				if(_playdata.Cash >= selectitem.Price) {
					_playdata.Cash = _playdata.Cash - selectitem.Price;
					_main._cashPage.UpdateCash();
					
					ApplyItem();
				}
				else {
					_warring.gameObject.SetActiveRecursively(true);
					_warring.Set("Cash_is_Not_Enough", "Please_Buy_Cash_First.");			
				}
			}
		}
	}

	/// <summary>
	/// init runs before every cash purchase, but the handlers are attached only once, guarded by a
	/// flag kept on PlayerData.
	/// </summary>
	private void GoogleKitInit() {

		//Google
		string publickey = _playdata.AndroidStoreID;
		GoogleIAB.init( publickey );
		
		if(!_playdata.googlestoreKitCallbackSetDone) {			
			GoogleIABManager.billingSupportedEvent += GooglebillingSupportedEvent;
			GoogleIABManager.billingNotSupportedEvent += GooglebillingNotSupportedEvent;
			GoogleIABManager.queryInventorySucceededEvent += GooglequeryInventorySucceededEvent;
			GoogleIABManager.queryInventoryFailedEvent += GooglequeryInventoryFailedEvent;
			GoogleIABManager.purchaseCompleteAwaitingVerificationEvent += GooglepurchaseCompleteAwaitingVerificationEvent;
			GoogleIABManager.purchaseSucceededEvent += GooglepurchaseSucceededEvent;
			GoogleIABManager.purchaseFailedEvent += GooglepurchaseFailedEvent;
			GoogleIABManager.consumePurchaseSucceededEvent += GoogleconsumePurchaseSucceededEvent;
			GoogleIABManager.consumePurchaseFailedEvent += GoogleconsumePurchaseFailedEvent;
			
			_playdata.googlestoreKitCallbackSetDone = true;
		}
	}

	void GooglebillingSupportedEvent()
	{
		Debug.Log( "GooglebillingSupportedEvent" );
	}	


	void GooglebillingNotSupportedEvent( string error )
	{
		Debug.Log( "GooglebillingNotSupportedEvent : " + error );
	}


	void GooglequeryInventorySucceededEvent( List<GooglePurchase> purchases, List<GoogleSkuInfo> skus )
	{
		Debug.Log( string.Format( "GooglequeryInventorySucceededEvent. total purchases: {0}, total skus: {1}", purchases.Count, skus.Count ) );
		Prime31.Utils.logObject( purchases );
		Prime31.Utils.logObject( skus );
	}


	void GooglequeryInventoryFailedEvent( string error )
	{
		Debug.Log( "GooglequeryInventoryFailedEvent: " + error );
	}


	void GooglepurchaseCompleteAwaitingVerificationEvent( string purchaseData, string signature )
	{
		Debug.Log( "GooglepurchaseCompleteAwaitingVerificationEvent. purchaseData: " + purchaseData + ", signature: " + signature );
	}


	/// <summary>
	/// Relies on selectitem still holding the item picked in Try_Buy. The product is consumed by
	/// its Android ID and then applied.
	/// </summary>
	void GooglepurchaseSucceededEvent( GooglePurchase purchase )
	{
		Debug.Log( "GooglepurchaseSucceededEvent: " + purchase );
		string id = selectitem.AndroidID;
		GoogleIAB.consumeProduct( id );
		ApplyItem();
	}


	void GooglepurchaseFailedEvent( string error )
	{
		Debug.Log( "GooglepurchaseFailedEvent: " + error );
		_warring.gameObject.SetActiveRecursively(true);
		_warring.Set("Purchase_Failed", "Please_Try_nextTime");
	}


	void GoogleconsumePurchaseSucceededEvent( GooglePurchase purchase )
	{
		Debug.Log( "GoogleconsumePurchaseSucceededEvent: " + purchase );
	}


	void GoogleconsumePurchaseFailedEvent( string error )
	{
		Debug.Log( "GoogleconsumePurchaseFailedEvent: " + error );
	}

	/// <summary>
	/// Resurrection and Strength change nothing here. Save and Load at the end run for every item.
	/// </summary>
	public void ApplyItem() {
		switch(selectitem.ID) {
		case ItemID.Cash:
			_playdata.unlimite = true;
			_playdata.Save();

			_warring.gameObject.SetActiveRecursively(true);
			_warring.Set("Buy_Success", "Unlimited_Coin");
			break;
		case ItemID.Resurrection:
			break;
		case ItemID.Potion:
			// Sets the potion count to the item's charge instead of adding to it.
			_playdata.alreadyhave_startingpotion = true;
			_playdata.ingame_potioncount = selectitem.Charge;
			break;
		case ItemID.Strength:
			break;
		case ItemID.coin:
			// Adds Charge hearts. The message is built here from the localized Coin word, unlike
			// the key names passed elsewhere.
			_playdata.Recharge_Heart(selectitem.Charge);

			_warring.gameObject.SetActiveRecursively(true);
			_warring.Set("Buy_Success", Localization.instance.Get("Coin") + " X " + selectitem.Charge);
			break;
		}

		_playdata.Save();
		_playdata.Load();
	}
}
