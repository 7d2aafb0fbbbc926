/*
 * Builds the menu scene "UIMain" in code. Register creates the NetworkManager prefab, registers
 * four sound clips and a menu atlas whose sprites have only names, then registers Build for
 * "UIMain". Build sets up a pixel-unit UI camera and a 3D hero-selection field with its own camera
 * and two animated heroes. It also builds the menu pages; each page is a component whose inspector
 * fields are filled with labels, sprites and buttons made by the helpers at the end. Buttons are
 * ButtonMessage objects that send a method name to a page component. Register must run before
 * Build, because Sprite reads the atlas that Register sets.
 */
using UnityEngine;

// The menu scene `UIMain` as the scripts find it (names, inspector fields), and the menu's prefabs and placeholder assets.
public static class MenuScene
{
	/// <summary>
	/// Same value as GameScenes.UILayer; the UI camera draws only this layer.
	/// </summary>
	public const int UILayer = 8;
	/// <summary>
	/// Set in Register and given to every sprite that Sprite makes and to each HowtoPlay page; it
	/// is null if Build runs before Register.
	/// </summary>
	static UIAtlas atlas;

	public static void Register()
	{
		GameObject net = Resources.Prefab("NetworkManager", "NetworkManager");
		// Registered under the name "NetworkManager", which is the name MainUI's field is loaded
		// by further down.
		net.AddComponent<NetworkManager>().try_local = true;
		foreach (string s in new string[] { "Swing_LargeMace_Swipe", "Hit_MetalJunk2", "VB02_65_03_Hmm_Pensive2_M", "Female_LS_E_AttackGrunt01" })
		{
			// Each clip is stored at "Sound/" plus its name.
			Resources.Register("Sound/" + s, new AudioClip(s));
		}
		atlas = Resources.Prefab("Atlas/Menu", "MenuAtlas").AddComponent<UIAtlas>();
		// Only names are given, and each must match a spriteName used below, for example
		// "heart_full" or "howtoplay_1" to "howtoplay_4" for the four HowtoPlay pages.
		foreach (string s in new string[] { "title", "button", "heart_empty", "heart_full", "highlight", "finger", "DragonKnight", "Melee", "Range", "howtoplay_1", "howtoplay_2", "howtoplay_3", "howtoplay_4" })
		{
			UIAtlas.Sprite sp = new UIAtlas.Sprite();
			sp.name = s;
			atlas.spriteList.Add(sp);
		}
		Engine.RegisterScene("UIMain", Build);
	}

	static void Build()
	{
		Camera uiCam = Add<Camera>("UICamera", null, 0, 0);
		uiCam.gameObject.layer = UILayer;
		uiCam.orthographic = true;
		// Half-height 320 makes the view 640 units tall, so widget positions are pixels on a 640
		// px high screen; the title at y 200 sits 120 px below the top edge.
		uiCam.orthographicSize = 320;
		uiCam.cullingMask = 1 << UILayer;
		uiCam.transform.position = new Vector3(0, 0, -100);

		// The 3D field behind the menu with the two menu heroes, seen by its own camera (layer Default); each hero
		// stands 40 ahead of the camera spot StartGame zooms to for it.
		Transform field = new GameObject("HeroSelectionField").transform;
		Camera fieldCam = Add<Camera>("Camera", field, 0, 0);
		// Draws only layer 0 (Default), where the field and the heroes are.
		fieldCam.cullingMask = 1 << 0;
		fieldCam.fieldOfView = 45;
		fieldCam.transform.position = new Vector3(-219, 75, -260);
		Transform hero1Parent = Obj("Hero1", field, 0, 0).transform;
		hero1Parent.position = new Vector3(-256.5f, 74.3f, -183.4f);
		// The "select action" clip lasts 3.0 s for the Warrior and 2.2 s for the Archer.
		GameObject hero1 = Hero("Warrior", hero1Parent, 3.0f);
		Transform hero2Parent = Obj("Hero2", field, 0, 0).transform;
		hero2Parent.position = new Vector3(-181.8f, 67.4f, -183.4f);
		GameObject hero2 = Hero("Archer", hero2Parent, 2.2f);

		// A root of its own; it gets the version warning page and the nickname input further down.
		PlayerData pd = new GameObject("PlayerData").AddComponent<PlayerData>();

		Transform ui = new GameObject("MainUI").transform;
		// Set before any child is made, because Obj copies the parent's layer into each child,
		// which puts every MainUI widget on the UI camera's layer.
		ui.gameObject.layer = UILayer;
		MainUI main = ui.gameObject.AddComponent<MainUI>();
		main.NetWorkManager = (GameObject)Resources.Load("NetworkManager");
		main._MainTitle = Sprite("Title", ui, "title", 0, 200);

		Transform sub = new GameObject("SubUI").transform;
		// Same reason as MainUI: the dialogs and pages under SubUI inherit this layer.
		sub.gameObject.layer = UILayer;

		// One warning dialog, handed to HeroSelect, Store and NickName_input.
		Warring warring = Add<Warring>("Warring", sub, 0, 0);
		warring._title = Label("Title", warring.transform, string.Empty, 0, 60);
		warring._message = Label("Message", warring.transform, string.Empty, 0, 0);
		Button("OK", warring.transform, warring, "OK", "OK", 0, -80);
		warring.gameObject.active = false;

		WarringVer warringVer = Add<WarringVer>("WarringVer", sub, 0, 0);
		warringVer._title = Label("Title", warringVer.transform, string.Empty, 0, 60);
		warringVer._message = Label("Message", warringVer.transform, string.Empty, 0, 0);
		Button("Close", warringVer.transform, warringVer, "Close", "Close", 0, -80);
		warringVer.gameObject.active = false;
		pd.warringverPage = warringVer;

		Confirm confirm = Add<Confirm>("Confirm", sub, 0, 0);
		confirm._title = Label("Title", confirm.transform, string.Empty, 0, 60);
		confirm._message = Label("Message", confirm.transform, string.Empty, 0, 0);
		Button("YES", confirm.transform, confirm, "YES", "Yes", -80, -80);
		Button("NO", confirm.transform, confirm, "NO", "No", 80, -80);
		confirm.gameObject.active = false;

		ConfirmforStart confirmStart = Add<ConfirmforStart>("ConfirmforStart", sub, 0, 0);
		Label("Message", confirmStart.transform, "Start the game? (1 coin)", 0, 0);
		Button("YES", confirmStart.transform, confirmStart, "YES", "Yes", -80, -80);
		Button("NO", confirmStart.transform, confirmStart, "NO", "No", 80, -80);
		confirmStart.gameObject.active = false;

		// Header: nickname, hearts (coins) and cash.
		NickNameMan nick = Add<NickNameMan>("Nick", ui, -380, 290);
		nick.nickname = Label("Name", nick.transform, string.Empty, 0, 0);
		HeartMan heart = Add<HeartMan>("Heart", ui, -100, 290);
		heart.empty_iconname = "heart_empty";
		heart.fill_iconname = "heart_full";
		heart.heart1icon = Sprite("Heart1", heart.transform, "heart_full", 0, 0);
		heart.heart2icon = Sprite("Heart2", heart.transform, "heart_full", 30, 0);
		heart.heart3icon = Sprite("Heart3", heart.transform, "heart_full", 60, 0);
		heart.heart4icon = Sprite("Heart4", heart.transform, "heart_full", 90, 0);
		heart.heart5icon = Sprite("Heart5", heart.transform, "heart_full", 120, 0);
		heart.heartcount = Label("Count", heart.transform, string.Empty, 160, 0);
		CashManager cash = Add<CashManager>("Cash", ui, 300, 290);
		cash.val = Label("Value", cash.transform, "0", 0, 0);
		main._nickPage = nick;
		main._heartPage = heart;
		main._cashPage = cash;

		StartGame start = Add<StartGame>("HeroSelect", ui, 0, 0);
		start._warring = warring;
		start._heroSelectionField = field.gameObject;
		start._heroSelectionFieldCamera = fieldCam;
		start._main = main;
		start._confirm = confirmStart;
		start.start_button = Button("Start", start.transform, start, "GameStart", "START", 320, -260);
		start.back_button = Button("Back", start.transform, start, "BACK", "BACK", -320, -260);
		start.hero1_Parant = hero1Parent.gameObject;
		start.hero1 = hero1;
		start.hero2_Parant = hero2Parent.gameObject;
		start.hero2 = hero2;

		Menu menu = Add<Menu>("Menu", ui, 0, 0);
		menu._main = main;
		Button("HowtoPlay", menu.transform, menu, "HowtoPlay", "How to play", 380, 100);
		Button("Store", menu.transform, menu, "Store", "Store", 380, 0);
		Button("Hall", menu.transform, menu, "Hall", "Hall of fame", 380, -100);
		// The hero choice buttons sit under Menu but send "melee" and "ranged" to HeroSelect's
		// StartGame.
		Button("Melee", menu.transform, start, "melee", "Warrior", -200, -200);
		Button("Ranged", menu.transform, start, "ranged", "Archer", 200, -200);
		main._menuPage = menu;

		HALL hall = Add<HALL>("Hall", ui, 0, 0);
		hall._main = main;
		Button("BACK", hall.transform, hall, "BACK", "BACK", -400, -280);
		MyRecord rec = Add<MyRecord>("MyRecord", hall.transform, -250, 0);
		rec.mynickname = Label("Nickname", rec.transform, string.Empty, 0, 120);
		rec.myAVG = Label("AVG", rec.transform, string.Empty, 0, 80);
		rec.myTOP = Label("TOP", rec.transform, string.Empty, 0, 40);
		rec.myWEEKLYhero = Sprite("WeeklyHero", rec.transform, string.Empty, -60, 0);
		rec.myWEEKLYrank = Label("WeeklyRank", rec.transform, string.Empty, 0, 0);
		rec.myWEEKLYcs = Label("WeeklyCS", rec.transform, string.Empty, 0, -40);
		rec.myWEEKLYtime = Label("WeeklyTime", rec.transform, string.Empty, 0, -80);
		hall.myrecord = rec;
		HALL_LIST list = Add<HALL_LIST>("List", hall.transform, 200, 0);
		Button("UP", list.transform, list, "UP", "UP", 0, 200);
		Button("DOWN", list.transform, list, "DOWN", "DOWN", 0, -200);
		list.list = new HALL_CELL[5];
		// Five cells 60 px apart going down: y 120, 60, 0, -60, -120.
		for (int i = 0; i < 5; i++)
		{
			HALL_CELL cell = Add<HALL_CELL>("Cell" + (i + 1), list.transform, 0, 120 - i * 60);
			cell._rank = Label("Rank", cell.transform, string.Empty, -150, 0);
			cell._heroicon = Sprite("HeroIcon", cell.transform, string.Empty, -100, 0);
			cell._name = Label("Name", cell.transform, string.Empty, 0, 0);
			cell._cs = Label("CS", cell.transform, string.Empty, 100, 0);
			cell._time = Label("Time", cell.transform, string.Empty, 160, 0);
			list.list[i] = cell;
		}
		hall.hall_list = list;
		hall.gameObject.active = false;
		main._hallPage = hall;

		HowtoPlay how = Add<HowtoPlay>("HowtoPlay", ui, 0, 0);
		how._main = main;
		how._image = Sprite("Image", how.transform, string.Empty, 0, 40);
		how._desc = Label("Desc", how.transform, string.Empty, 0, -200);
		how._highlight = Sprite("Highlight", how.transform, "highlight", 0, 0).gameObject.AddComponent<Highlight>();
		how._finger = Sprite("Finger", how.transform, "finger", 0, 0).gameObject.AddComponent<Finger>();
		Button("Prev", how.transform, how, "Prev", "<", -420, 0);
		Button("Next", how.transform, how, "Next", ">", 420, 0);
		Button("BACK", how.transform, how, "BACK", "BACK", -400, -280);
		// Each entry places one page's highlight and finger; four entries make four pages.
		Vector3[] fingers = { new Vector3(-150, 50, 0), new Vector3(120, -40, 0), new Vector3(0, 100, 0), new Vector3(300, 200, 0) };
		how._pages = new HowtoPlay.HowtoPlayPage[fingers.Length];
		for (int i = 0; i < fingers.Length; i++)
		{
			HowtoPlay.HowtoPlayPage page = new HowtoPlay.HowtoPlayPage();
			page.atlas = atlas;
			// Page i = 0 gets sprite "howtoplay_1" and key "HowtoPlay_1", and so on up to 4.
			page.spriteName = "howtoplay_" + (i + 1);
			page.key = "HowtoPlay_" + (i + 1);
			page.HightLightPos = fingers[i];
			page.HightLightScale = new Vector3(100, 100, 1);
			page.FingerPos = fingers[i];
			how._pages[i] = page;
		}
		how.gameObject.active = false;
		main._howtoplayPage = how;

		// Store gets the Yes/No dialog as well as the warning dialog.
		Store store = Add<Store>("Store", sub, 0, 0);
		store._main = main;
		store._confirm = confirm;
		store._warring = warring;
		Button("Cash", store.transform, store, "OnCashPage", "Cash", -200, 200);
		Button("Heart", store.transform, store, "OnHeartPage", "Coin", 200, 200);
		Button("BACK", store.transform, store, "BACK", "BACK", -400, -280);
		store.CashPage = Obj("CashPage", store.transform, 0, 0).transform;
		store.HeartPage = Obj("HeartPage", store.transform, 0, 0).transform;
		// Each item's height comes from its name's two-digit prefix (see Item), so the three items
		// on each page stack at 150, 50 and -50.
		Item(store.CashPage, "00 - Item01", ItemID.Cash, 0, 3300, "unlimited_coin", "Unlimited coin: 3300 Won");
		Item(store.CashPage, "01 - Item02", ItemID.Potion, 1, 300, string.Empty, "Potion X 1: 300");
		Item(store.CashPage, "02 - Item03", ItemID.Potion, 3, 800, string.Empty, "Potion X 3: 800");
		Item(store.HeartPage, "00 - Item04", ItemID.coin, 1, 100, string.Empty, "Coin X 1: 100");
		Item(store.HeartPage, "01 - Item05", ItemID.coin, 5, 450, string.Empty, "Coin X 5: 450");
		Item(store.HeartPage, "02 - Item06", ItemID.coin, 10, 800, string.Empty, "Coin X 10: 800");
		store.gameObject.active = false;
		main._storePage = store;

		NickName_input nickInput = Add<NickName_input>("NickName_input", sub, 0, 0);
		nickInput.warringPage = warring;
		nickInput._nickMan = nick;
		Label("Title", nickInput.transform, "Nickname", 0, 80);
		// A bare UIInput; Host's `type` command writes its text.
		nickInput._input = Obj("Input", nickInput.transform, 0, 0).AddComponent<UIInput>();
		Button("OK", nickInput.transform, nickInput, "OK", "OK", 0, -80);
		nickInput.gameObject.active = false;
		pd._nickinput = nickInput;

		// Stays active, and no other page holds a reference to it.
		Language_Select language = Add<Language_Select>("Language", sub, 0, 0);
		Button("Eng", language.transform, language, "Eng", "English", -100, 0);
		Button("Kor", language.transform, language, "Kor", "Korean", 100, 0);
	}

	// A menu hero: its select clips, SelectHero for the sound events, and an audio source.
	static GameObject Hero(string name, Transform parent, float actionLength)
	{
		GameObject go = Obj(name, parent, 0, 0);
		go.layer = 0;
		Animation anim = go.AddComponent<Animation>();
		// "select ready" (2 s) becomes the default clip; "select action" takes the length given
		// for each hero.
		anim.AddClip(new AnimationClip("select ready", 2.0f, true));
		anim.AddClip(new AnimationClip("select action", actionLength, false));
		anim.clip = anim.GetClip("select ready");
		go.AddComponent<AudioSource>();
		// A SelectHero component goes on the object that holds the Animation and the AudioSource.
		go.AddComponent<SelectHero>();
		return go;
	}

	static void Item(Transform page, string name, ItemID id, int charge, int price, string androidID, string caption)
	{
		// y = 150 - 100 × the name's first two digits: "00 - Item01" gives 150, "01 …" gives 50
		// and "02 …" gives -50. A name that does not start with two digits makes int.Parse throw.
		Item item = Add<Item>(name, page, 0, 150 - 100 * int.Parse(name.Substring(0, 2)));
		item.ID = id;
		item.Charge = charge;
		item.Price = price;
		item.AndroidID = androidID;
		item.gameObject.AddComponent<UILabel>().text = caption;
	}

	/// <summary>
	/// Unlike GameScenes.Obj, this one leaves the child's local scale and rotation as they were; it
	/// copies only the parent's layer.
	/// </summary>
	static GameObject Obj(string name, Transform parent, float x, float y)
	{
		GameObject go = new GameObject(name);
		if (parent != null)
		{
			go.layer = parent.gameObject.layer;
			go.transform.parent = parent;
		}
		go.transform.localPosition = new Vector3(x, y, 0);
		return go;
	}

	static T Add<T>(string name, Transform parent, float x, float y) where T : Component
	{
		return Obj(name, parent, x, y).AddComponent<T>();
	}

	static UILabel Label(string name, Transform parent, string text, float x, float y)
	{
		UILabel l = Add<UILabel>(name, parent, x, y);
		l.text = text;
		return l;
	}

	static UISprite Sprite(string name, Transform parent, string sprite, float x, float y)
	{
		UISprite s = Add<UISprite>(name, parent, x, y);
		// Every menu sprite uses the menu atlas from Register.
		s.atlas = atlas;
		s.spriteName = sprite;
		return s;
	}

	// A button that sends `fn` to `target` when clicked, with its caption as a label.
	static GameObject Button(string name, Transform parent, Component target, string fn, string caption, float x, float y)
	{
		ButtonMessage b = Add<ButtonMessage>(name, parent, x, y);
		b.target = target.gameObject;
		b.functionName = fn;
		// The caption label together with ButtonMessage's OnClick makes Host's `show` list this
		// object as a button.
		b.gameObject.AddComponent<UILabel>().text = caption;
		return b.gameObject;
	}
}
