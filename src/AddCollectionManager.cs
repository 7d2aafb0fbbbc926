/*
 * Shows a reward or collection popup and hides all of its sub-windows again. Each Show overload
 * turns on the reward window, records which kind of reward is shown, and fills the title, notice
 * text and item image through InitCollectionWindowProcess. Several overloads then replace the
 * sprite or its scale. The other sub-windows (campaign clear, treasure box, hidden hero, complete
 * button, achievement) are opened by their own methods. Those methods first collapse everything
 * with HideWindow or the same deactivate pattern. Init needs myTransform, which Start sets, so
 * Init must run after Start.
 */
using System.Collections.Generic;
using UnityEngine;

public class AddCollectionManager : MonoBehaviour
{
	/// <summary>
	/// Kind of popup being shown; the two negative values sit outside the HERO-based run that
	/// starts at 0.
	/// </summary>
	public enum CURRENTWINDOWSTYLE
	{
		COMPLETE_CAMPAIGN = -2,
		COMPLETE_MISSION  = -1,
		HERO = 0,
		MINION,
		BUILDING,
		STRATEGY,
		GOLD,
		TURRET,
		INVENTORY,
		TREASUREBOX,
		HIDDENHERO,
		ACHIVEMENT,
		
	}
	/// <summary>
	/// Positions in the _atlas list, so the list needs at least four entries for STRATEGY (index 3)
	/// to resolve.
	/// </summary>
	private enum ATLASIDX{
		
		MAIN = 0,
		POTRAIT,
		BUILDING,
		STRATEGY,
		
	}
	public UILabel 		windowTitle; 
	public UISprite 	additemImage;
	public UILabel 		noticeLabel;
	
	public GameObject campaignClearWindow;
	public GameObject rewardWindow;
	public GameObject completeButton;
	public GameObject rewardTreasureBoxWindow;
	public GameObject hidenHeroCollectWindow;
	public GameObject achivementWindow;
	
	public UILabel[] okButtons;
	
	/// <summary>
	/// Indexed by ATLASIDX values in InitPotraitImage; order in the inspector must match the enum.
	/// </summary>
	public List<UIAtlas> _atlas;
	CURRENTWINDOWSTYLE currentState;
	
	Transform myTransform;
	void Start()
	{
		myTransform = transform;
		
		// Small screens shift the whole popup down by 25 local units.
		if(ClHelper.IsSmallResolution())
		{
			myTransform.localPosition += new Vector3(0.0f, -25.0f, 0.0f);
		}
	}
	
	public void Show(HeroID heroID)
	{
		rewardWindow.SetActiveRecursively(true);
		
		currentState = CURRENTWINDOWSTYLE.HERO;
		
		InitCollectionWindowProcess(heroID.ToString(), (int)ATLASIDX.POTRAIT);
	}
	public void ShowHiddeonHero(HeroID heroID)
	{
		rewardWindow.SetActiveRecursively(true);
		currentState = CURRENTWINDOWSTYLE.HIDDENHERO;
		hidenHeroCollectWindow.SetActiveRecursively(true);
		rewardWindow.SetActiveRecursively(false);
		rewardWindow.active = true;
	}
	public void Show(MinionID minionID)
	{
		rewardWindow.SetActiveRecursively(true);
		
		currentState = CURRENTWINDOWSTYLE.MINION;
		
		InitCollectionWindowProcess(minionID.ToString(), (int)ATLASIDX.POTRAIT);
	}
	
	/// <summary>
	/// The generic portrait sprite set by InitCollectionWindowProcess is replaced by
	/// "strategy_&lt;id&gt;_check" from the same atlas.
	/// </summary>
	public void Show(StrategyID strategyID)
	{
		rewardWindow.SetActiveRecursively(true);
		
		currentState = CURRENTWINDOWSTYLE.STRATEGY;
		
		string collectName = strategyID.ToString();
		int atlasIdx       = (int)ATLASIDX.STRATEGY;
		
		InitCollectionWindowProcess(collectName, atlasIdx);
		
		InitPotraitImage("strategy_" + collectName + "_check", atlasIdx);
	}
	
	public void Show(int gold)
	{
		rewardWindow.SetActiveRecursively(true);
		
		currentState = CURRENTWINDOWSTYLE.GOLD;
		
		// For 500 gold this gives "500 " plus the localized word; the string is also passed to
		// Localization and used as a sprite name before "icon_gold" replaces that sprite.
		string collectName	= gold.ToString() + " " + Localization.instance.Get("Gold"); // 골드.
		int atlasIdx 		= (int)ATLASIDX.STRATEGY;
		
		InitCollectionWindowProcess(collectName, atlasIdx);
		
		InitPotraitImage("icon_gold", atlasIdx); // 아틀라스의 이미지도 공용으로 사용.
		
		// Set after InitPotraitImage because that call resets the scale to 160x160.
		additemImage.transform.localScale = new Vector3(130, 84, 1);
	}
	public void ShowTurretCollect()
	{
		rewardWindow.SetActiveRecursively(true);
		
		currentState = CURRENTWINDOWSTYLE.TURRET;
		
		string collectName	= Localization.instance.Get("CollectionAllTurret"); // 터렛.
		int atlasIdx 		= (int)ATLASIDX.MAIN;
		
		InitCollectionWindowProcess(collectName, atlasIdx);
		
		InitPotraitImage("btn_HQ_terrets", atlasIdx); // 아틀라스의 이미지도 공용으로 사용.
		
		additemImage.transform.localScale = new Vector3(180, 200, 1);
	}
	public void ShowInventoryItemCollect()
	{
		rewardWindow.SetActiveRecursively(true);
		
		currentState = CURRENTWINDOWSTYLE.INVENTORY;
		
		string collectName	= Localization.instance.Get("CollectionAllItem"); // 아이템.
		int atlasIdx 		= (int)ATLASIDX.STRATEGY;
		
		InitCollectionWindowProcess(collectName, atlasIdx);
		
		InitPotraitImage("btn_HQ_inventory", atlasIdx); // 아틀라스의 이미지도 공용으로 사용.
		
		additemImage.transform.localScale = new Vector3(180, 200, 1);
	}
	
	/// <summary>
	/// The name is used twice: as a localization key for the notice and as the sprite name in the
	/// chosen atlas.
	/// </summary>
	private void InitCollectionWindowProcess(string collectName, int atlasIdx)
	{
		InitTitleText();
		
	    InitNoticeText(Localization.instance.Get(collectName));
		
		InitPotraitImage(collectName, atlasIdx);
	}
	
	private void InitTitleText()
	{
		string textKey     = "CollectionWindowTitle";
		windowTitle.text   = Localization.instance.Get(textKey);
	}

	private void InitNoticeText(string collectName)
	{
		// about text
		// 0 : Hero/Minion 이름.
		string messageFormat  = Localization.instance.Get("CollectionWindowMessage");
        // The localized format's {0} placeholder receives the already localized item name.
        noticeLabel.text = string.Format(messageFormat, collectName);
	}
	
	private void InitPotraitImage(string collectName, int atlasIdx)
	{
		additemImage.atlas      = _atlas[atlasIdx];
	    additemImage.spriteName = collectName;
		
		// Every call resets the image to 160x160, so callers that need another size set it
		// afterwards.
		additemImage.transform.localScale = new Vector3(160, 160, 1);
	}
	
	private void ClickOkProcess()
	{
		HideWindow();
	}
	
	public void HideWindow()
	{
		// Turning the whole tree off and then only the root back on hides every child while the
		// root object stays active for later SetActiveRecursively(true) calls.
		rewardWindow.SetActiveRecursively(false); 
		rewardWindow.active = true; 
		
		campaignClearWindow.SetActiveRecursively(false); 
		campaignClearWindow.active = true; 
		
	    completeButton.SetActiveRecursively(false);
		completeButton.active = true;
		
		rewardTreasureBoxWindow.SetActiveRecursively(false);
		rewardTreasureBoxWindow.active = true;
		
		hidenHeroCollectWindow.SetActiveRecursively(false);
		hidenHeroCollectWindow.active = true;
		
		achivementWindow.SetActiveRecursively(false);
		achivementWindow.active = true; 
	}
	

	public void ShowWindow()
	{
		gameObject.SetActiveRecursively(true);
	}
	
	public void ShowLoseWindow()
	{
		HideWindow();
	}
	
	public void ShowTreasureBox()
	{
		HideWindow();
		rewardTreasureBoxWindow.SetActiveRecursively(true);
		// The reward window's children are hidden again while its root stays active, leaving only
		// the treasure box content visible.
		rewardWindow.SetActiveRecursively(false);
		rewardWindow.active = true;
	}
	
	public void ShowCompleteCampaignWindow()
	{
		HideWindow();
		campaignClearWindow.SetActiveRecursively(true);
		rewardWindow.SetActiveRecursively(false);
		rewardWindow.active = true;
	}
	
	public void CompleteButton()
	{
		HideWindow(); 
		completeButton.SetActiveRecursively(true);
	}

	/// <summary>
	/// Resets every sub-window to the root-only active state, writes the localized OK text to all
	/// OK labels and applies resolution-based scaling.
	/// </summary>
	public void Init()
	{
		campaignClearWindow.SetActiveRecursively(false);
		campaignClearWindow.active = true;
		
		rewardWindow.SetActiveRecursively(false);  
		rewardWindow.active = true;
		
	    completeButton.SetActiveRecursively(false);
		completeButton.active = true;
		
		rewardTreasureBoxWindow.SetActiveRecursively(false);
		rewardTreasureBoxWindow.active = true;
		hidenHeroCollectWindow.SetActiveRecursively(false);
		hidenHeroCollectWindow.active = true;
		achivementWindow.SetActiveRecursively(false);
		achivementWindow.active = true; 
		
		string okText = Localization.instance.Get("OK");
		foreach(UILabel label in okButtons)
		{
			label.text = okText;
		}
		
		ClHelper.SetScaleByResolution(myTransform, 1.2f, 1.1f, 0.9f, 0.7f, 0.6f);
	}
}
