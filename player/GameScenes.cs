using UnityEngine;

// The scenes `loading` and `last hit` as the scripts find them (names, inspector fields), and the prefabs the game
// loads (Prefabs.cs). UI pieces sit on UILayer under "UI Root" (pixel units, seen by its orthographic camera); the unit
// HP bars go on "HpPanel" in the UI camera's world units, as the bars' own scales expect.
public static class GameScenes
{
	public const int UILayer = 8;
	const int OptionLayer = 21;		// what ClGameControl casts at through the option camera
	// The game scene's ClGame in editor mode, with block editing (Host.Boot's `editor`, the player's --editor).
	public static bool EditorMode;

	// The map: a lane along +z, tiles of 1 unit from the origin.
	public const int MapWidth = 24;
	public const int MapLength = 80;
	public static readonly Vector3 BlueSpawn = new Vector3(12, 0, 14);
	public static readonly Vector3 RedSpawn = new Vector3(12, 0, 66);
	public static readonly Vector3 BlueTurret = new Vector3(12, 0, 8);
	public static readonly Vector3 RedTurret = new Vector3(12, 0, 72);

	public static void Register()
	{
		Prefabs.Register();
		Engine.RegisterScene("loading", BuildLoading);
		Engine.RegisterScene("last hit", BuildLastHit);
	}

	static void BuildLoading()
	{
		Transform root = UiRoot();
		LoadingMan man = Add<LoadingMan>("Loading", root, 0, 0);
		Label("Title", man.transform, "Loading", 0, 40);
		man.scriptPercent = Slider("Bar", man.transform, 0, -200, 0f);
		man.textscript = Label("Percent", man.transform, "0", 0, -160);
		man.runobject = Sprite("Runner", man.transform, "runner", -100, -240).gameObject;
	}

	static void BuildLastHit()
	{
		// The HUD first: the minimap wakes before ClGame, whose Awake already gives the hero and turrets icons.
		Transform root = UiRoot();
		Transform hpPanel = Obj("HpPanel", null, 0, 0).transform;
		hpPanel.gameObject.layer = UILayer;
		// the in-game texts' panel, in pixels as "UI Root" is (their scales and rise are in pixels)
		Transform textPanel = Obj("Texts", hpPanel, 0, 0).transform;
		textPanel.localScale = new Vector3(2f / 640, 2f / 640, 2f / 640);
		Transform hud = Obj("HUD", root, 0, 0).transform;

		LimitTimer timer = Add<LimitTimer>("LimitTimer", hud, 0, 290);
		timer.minLabel = Label("Min", timer.transform, "3", -40, 0);
		Label("Colon", timer.transform, ":", -25, 0);
		timer.secLabel1 = Label("Sec1", timer.transform, "0", -10, 0);
		timer.secLabel2 = Label("Sec2", timer.transform, "0", 5, 0);
		Label("Dot", timer.transform, ".", 18, 0);
		timer.msecLabel1 = Label("MSec1", timer.transform, "0", 30, 0);
		timer.msecLabel2 = Label("MSec2", timer.transform, "0", 45, 0);

		EXPManager exp = Add<EXPManager>("EXPManager", hud, -300, 250);
		Slider("EXP", exp.transform, 0, 0, 0f);

		HeroHpBarProcess heroBar = Add<HeroHpBarProcess>("HeroHpBar", hud, -300, 280);
		Slider("Damage", heroBar.transform, 0, 0, 1f);
		Slider("HP", heroBar.transform, 0, 0, 1f, true);
		Sprite("whiteeffect", heroBar.transform, "white", 0, 0);

		GameObject redScreen = Sprite("RedScreen", hud, "red_screen", 0, 0).gameObject;
		redScreen.active = false;

		OptionManager option = Add<OptionManager>("Option", hud, 0, 0);
		option.gameObject.AddComponent<HideAfterStart>();
		Sprite("Background", option.transform, "panel", 0, 0);
		Button("BGM", option.transform, option, "Bgm", "BGM", -60, 80);
		option.Bgmval = Label("BgmVal", option.transform, "ON", 60, 80);
		Button("Effect", option.transform, option, "EffectSound", "Effect", -60, 40);
		option.EffectSoundval = Label("EffectVal", option.transform, "ON", 60, 40);
		Button("Vibrate", option.transform, option, "Vibrate", "Vibrate", -60, 0);
		option.Vibrateval = Label("VibrateVal", option.transform, "OFF", 60, 0);
		Button("Resume", option.transform, option, "Resume", "Resume", -60, -60);
		Button("Quit", option.transform, option, "Quit", "Quit", 60, -60);
		OptionButton optionButton = Add<OptionButton>("OptionButton", hud, 440, 290);
		optionButton.OptionMan = option;
		optionButton.gameObject.AddComponent<UISprite>().spriteName = "option";

		EquipmentManager equipment = Add<EquipmentManager>("EquipmentManager", hud, 0, 0);
		InStoreManager store = Add<InStoreManager>("InStore", hud, 0, 0);
		store.EquipmentMan = equipment;
		GameObject storePage = Obj("Store", store.transform, 0, 0);
		store.Child_Store = storePage;
		Sprite("Background", storePage.transform, "panel", 0, 0);
		InStoreItemSlot potion = Add<InStoreItemSlot>("Potion", storePage.transform, -120, 60);
		potion.ID = EquipmentID.Potion;
		potion.gameObject.AddComponent<UISprite>().spriteName = "Potion";
		SlotButton pick = potion.gameObject.AddComponent<SlotButton>();
		pick.target = store.gameObject;
		pick.functionName = "SelectUpItem";
		store.upitemObjList.Add(potion);
		store._upitem_select_icon = Sprite("Icon", storePage.transform, "empty", 60, 60);
		store._upitem_select_icon.alpha = 0f;
		store._upitem_select_desc = Label("Desc", storePage.transform, string.Empty, 60, 0);
		store.Buy_button = Button("Buy", storePage.transform, store, "Buy", "Buy", 0, -80);
		store.Sell_button = Button("Sell", storePage.transform, store, "Sell", "Sell", 100, -80);
		Button("Close", storePage.transform, store, "trun_Off", "Close", 160, 100);
		storePage.active = false;
		EquipmentSlot slot = Add<EquipmentSlot>("EquipmentSlot", hud, -440, -280);
		slot.inStoreMan = store;
		slot.item_icon = slot.gameObject.AddComponent<UISprite>();
		slot.item_icon.spriteName = "empty";
		slot.equipment = new Equipment(EquipmentID.None);

		Transform minimap = Obj("Minimap", hud, 400, 240).transform;
		GameObject minimapImg = Sprite("MinimapImg", minimap, "minimap", -76, 76).gameObject;
		minimapImg.transform.localScale = new Vector3(150, 150, 1);
		minimapImg.AddComponent<MinimapImgPosition>();
		MinimapPivot pivot = Add<MinimapPivot>("MinimapPivot", minimap, -76, 76);
		pivot.myTransform = pivot.transform;
		// turned as MinimapPivot turns it for the camera's yaw 0 (it turns it only when the yaw differs from the turn)
		pivot.transform.localEulerAngles = new Vector3(0, 0, 180);

		// The result panel, hidden until the stage ends; RankChange beside the dialog, hidden until OK after a rise.
		Transform result = Obj("Result", root, 0, 0).transform;
		RewardDialog reward = Add<RewardDialog>("RewardDialog", result, 0, 0);
		Sprite("Background", reward.transform, "panel", 0, 0);
		reward.heroimg = Sprite("Hero", reward.transform, "Melee", -120, 40);
		reward._time = Label("Time", reward.transform, "0:00", 60, 60);
		reward._gold = Label("Gold", reward.transform, "+0", 60, 20);
		reward._cs = Label("CS", reward.transform, "0", 60, -20);
		reward.OK_Button = Button("06 - OK", reward.transform, reward, "OK", "OK", 0, -100).transform;
		reward.ServerConnection = Label("Server not Connection", reward.transform, "Server not Connection", 0, -60).transform;
		RankChange rank = Add<RankChange>("RankChange", result, 0, 0);
		reward._rankchange = rank;
		rank.wantTOleftmove = 0.3f;
		rank.my = Obj("My", rank.transform, 0, 40).transform;
		rank.my_hero_icon = Sprite("Hero", rank.my, "Melee", -150, 0);
		rank.my_name_label = Label("Name", rank.my, string.Empty, -60, 0);
		rank.my_rank_label = Label("Rank", rank.my, string.Empty, 40, 0);
		rank.my_cs_label = Label("CS", rank.my, string.Empty, 120, 0);
		rank.op = Obj("Op", rank.transform, 0, -40).transform;
		rank.op_hero_icon = Sprite("Hero", rank.op, "Melee", -150, 0);
		rank.op_name = Label("Name", rank.op, string.Empty, -60, 0);
		rank.op_rank = Label("Rank", rank.op, string.Empty, 40, 0);
		rank.op_cs = Label("CS", rank.op, string.Empty, 120, 0);
		rank.up_rank = Label("Up", rank.transform, string.Empty, 0, 120);
		Button("OK", rank.transform, rank, "OK", "OK", 0, -120);
		rank.gameObject.active = false;
		result.gameObject.active = false;

		// The world: main camera (ClCamera) with the option camera on it, terrain, spawn points and turrets.
		Camera cam = Add<Camera>("Main Camera", null, 0, 0);
		cam.tag = "MainCamera";
		cam.fieldOfView = 45;
		cam.cullingMask = ~((1 << UILayer) | (1 << OptionLayer));
		ClCamera clCamera = cam.gameObject.AddComponent<ClCamera>();
		Quaternion look = Quaternion.Euler(clCamera.pitchAngle, clCamera.rotAngle, 0);
		cam.transform.rotation = look;
		cam.transform.position = BlueSpawn - look * new Vector3(0, 0, clCamera.zoom);
		Camera optionCamera = Add<Camera>("Option Camera", cam.transform, 0, 0);
		optionCamera.fieldOfView = 45;
		optionCamera.cullingMask = 1 << OptionLayer;

		GameObject terrain = Obj("Terrain", null, 0, 0);
		terrain.transform.position = new Vector3(MapWidth * 0.5f, 0, MapLength * 0.5f);
		terrain.tag = "Terrain";
		terrain.layer = (int)EGameObjectLayer.GOL_Terrain;
		BoxCollider ground = terrain.AddComponent<BoxCollider>();
		ground.center = new Vector3(0, -0.5f, 0);
		ground.size = new Vector3(MapWidth, 1, MapLength);
		pivot._3dObject = terrain;

		Transform spawnBlue = Obj("SpawnBlue", null, 0, 0).transform;
		spawnBlue.position = BlueSpawn;
		Transform spawnRed = Obj("SpawnRed", null, 0, 0).transform;
		spawnRed.position = RedSpawn;
		GameObject blueTurret = Obj("myside_turret", null, 0, 0);
		blueTurret.transform.position = BlueTurret;
		GameObject redTurret = Obj("otherside_turret", null, 0, 0);
		redTurret.transform.position = RedTurret;
		redTurret.transform.rotation = Quaternion.Euler(0, 180, 0);

		GameObject manager = Obj("ClGame", null, 0, 0);
		manager.tag = "GameManager";
		ClGame game = manager.AddComponent<ClGame>();
		manager.AddComponent<ClGameControl>();
		EquipmentDB db = manager.AddComponent<EquipmentDB>();
		Equipment potionItem = new Equipment(EquipmentID.Potion);
		potionItem.Price = 200;
		potionItem.desc_key = "Potion_Desc";
		db.listItemDB.Add(potionItem);
		game.smallTileWidthNum = MapWidth;
		game.smallTileHeightNum = MapLength;
		game.smallTileSize = 1f;
		game.blockAreas = new ClGame.BlockArea[] { Rock("Rock1", 3, 28, 6, 32), Rock("Rock2", 18, 46, 21, 50) };
		game.SpawnBlue_Pos = spawnBlue;
		game.SpawnRed_Pos = spawnRed;
		game.myside_turret = Prefabs.Turret(blueTurret, ETeamType.TT_BLUE);
		game.otherside_turret = Prefabs.Turret(redTurret, ETeamType.TT_RED);
		game.startDelay = 3f;
		game.waveInterval = 30f;
		game.limitMinute = 3;
		game.limitSecond = 0;
		game.hpUiPanel = hpPanel;
		game.inGameTextPanel = textPanel;
		game.limitTimer = timer;
		game.expManager = exp;
		game.heroHpBarProcess = heroBar;
		game.redScreen = redScreen;
		game.inGameUiResultPanelTransform = result;
		game.optionCamera = optionCamera;
		game.equipmentDb = db;
		game.minimapPivot = pivot;
		game.isEditorMode = EditorMode;
		game.editorEditBlock = EditorMode;
		option.game = game;
		equipment.game = game;
		store.game = game;
		ScenePieces.BuildLastHit(root, terrain, manager);
	}

	// A rock in the lane: its tiles start blocked (ClGame's block area), its mesh stands at the middle.
	static ClGame.BlockArea Rock(string name, float minX, float minZ, float maxX, float maxZ)
	{
		GameObject rock = Obj(name, null, 0, 0);
		rock.transform.position = new Vector3((minX + maxX) * 0.5f, 0, (minZ + maxZ) * 0.5f);
		rock.AddComponent<MeshRenderer>().sharedMaterial = new Material();
		ClGame.BlockArea a = new ClGame.BlockArea();
		a.minX = minX;
		a.minZ = minZ;
		a.maxX = maxX;
		a.maxZ = maxZ;
		return a;
	}

	// "UI Root" in pixel units (a 640 px high screen spans the camera's 2 units) with its orthographic camera.
	static Transform UiRoot()
	{
		Transform root = Obj("UI Root", null, 0, 0).transform;
		root.gameObject.layer = UILayer;
		root.localScale = new Vector3(2f / 640, 2f / 640, 2f / 640);
		Camera cam = Add<Camera>("Camera", root, 0, 0);
		cam.transform.localPosition = new Vector3(0, 0, -100);
		cam.orthographic = true;
		cam.orthographicSize = 1;
		cam.cullingMask = 1 << UILayer;
		cam.depth = 1;
		return root;
	}

	// A child (or a root when parent is null) at a local position; children take the parent's layer.
	internal static GameObject Obj(string name, Transform parent, float x, float y)
	{
		GameObject go = new GameObject(name);
		if (parent != null)
		{
			go.layer = parent.gameObject.layer;
			go.transform.parent = parent;
			go.transform.localScale = Vector3.one;
			go.transform.localRotation = Quaternion.identity;
		}
		go.transform.localPosition = new Vector3(x, y, 0);
		return go;
	}

	internal static T Add<T>(string name, Transform parent, float x, float y) where T : Component
	{
		return Obj(name, parent, x, y).AddComponent<T>();
	}

	internal static UILabel Label(string name, Transform parent, string text, float x, float y)
	{
		UILabel l = Add<UILabel>(name, parent, x, y);
		l.text = text;
		return l;
	}

	internal static UISprite Sprite(string name, Transform parent, string sprite, float x, float y)
	{
		UISprite s = Add<UISprite>(name, parent, x, y);
		s.spriteName = sprite;
		return s;
	}

	// A slider with its background and foreground (a sliced sprite when asked) sprites.
	internal static UISlider Slider(string name, Transform parent, float x, float y, float value, bool sliced = false)
	{
		UISlider s = Add<UISlider>(name, parent, x, y);
		s.sliderValue = value;
		Sprite("Background", s.transform, "bar_back", 0, 0);
		UISprite front = sliced ? Add<UISlicedSprite>("Foreground", s.transform, 0, 0) : Add<UISprite>("Foreground", s.transform, 0, 0);
		front.spriteName = "bar";
		front.depth = 1;
		return s;
	}

	// A button that sends `fn` to `target` when clicked, with its caption as a label.
	internal static GameObject Button(string name, Transform parent, Component target, string fn, string caption, float x, float y)
	{
		ButtonMessage b = Add<ButtonMessage>(name, parent, x, y);
		b.target = target.gameObject;
		b.functionName = fn;
		b.gameObject.AddComponent<UILabel>().text = caption;
		return b.gameObject;
	}
}
