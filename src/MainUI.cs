/*
 * Works as the hub that shows and hides the menu screens by toggling their GameObjects
 * recursively. Callers in this code first call OnAllHide and then one or more On* methods, so only
 * the requested screens stay active. On Start it spawns the network manager prefab when no
 * NetworkManager instance exists.
 */
using UnityEngine;

public class MainUI : MonoBehaviour {

	public GameObject		NetWorkManager;

	public HALL				_hallPage;
	public Menu				_menuPage;

	public NickNameMan		_nickPage;
	public HeartMan			_heartPage;
	public CashManager		_cashPage;

	public Store			_storePage;
	public HowtoPlay		_howtoplayPage;

	public UISprite			_MainTitle;

	public void Start() {
		// Checking the singleton first keeps a second manager from being spawned while one already
		// exists.
		if(NetworkManager.instance == null) {
			Instantiate(NetWorkManager);
		}
	}

	public void OnHALL() {
		_hallPage.gameObject.SetActiveRecursively(true);
		_hallPage.MyRecord_Update();
	}

	public void OnMenu() {
		OnMainTitle();
		_menuPage.gameObject.SetActiveRecursively(true);
	}

	public void OnNick() {
		_nickPage.gameObject.SetActiveRecursively(true);
	}

	public void OnHeart() {
		_heartPage.gameObject.SetActiveRecursively(true);
	}

	public void OnCash() {
		_cashPage.gameObject.SetActiveRecursively(true);
	}

	public void OnHowToPlay() {
		_howtoplayPage.gameObject.SetActiveRecursively(true);
	}

	/// <summary>
	/// The store opens on its cash tab with the cash and heart panels shown. Start is called
	/// directly so the store's item lookups and PlayerData are set before OnCashPage uses them.
	/// </summary>
	public void OnStore() {
		_storePage.gameObject.SetActiveRecursively(true);
		OnCash();
		OnHeart();
		_storePage.Start();
		_storePage.OnCashPage();
	}

	public void OnMainTitle() {
		_MainTitle.gameObject.SetActiveRecursively(true);
	}

	public void OnAllHide() {
		_MainTitle.gameObject.SetActiveRecursively(false);
		
		_hallPage.gameObject.SetActiveRecursively(false);
		_menuPage.gameObject.SetActiveRecursively(false);
		_cashPage.gameObject.SetActiveRecursively(false);
		
		_nickPage.gameObject.SetActiveRecursively(false);
		_heartPage.gameObject.SetActiveRecursively(false);
		
		_storePage.gameObject.SetActiveRecursively(false);
		
		_howtoplayPage.gameObject.SetActiveRecursively(false);
	}
}
