using System.Collections.Generic;
using UnityEngine;

// What the Unity project held for the scripts that no code of this game calls yet: the layer collision matrix of the
// project settings, the projectile prefabs of the other kinds, the warrior's weapon trail and the arrival marker on the
// move marker (Prefabs.Register); in the game scene the edit-area ring, a scrolling water plane and a terrain patch on
// the terrain, the unit and background sound lookups on ClGame, and a collection pop-up under the UI root.
public static class ScenePieces
{
	// the order of AddCollectionManager's atlas index
	static readonly string[] atlases = { "Main", "Portrait", "Building", "Strategy" };
	static readonly string[] heroes = { "character/hero/dragon knight", "character/hero/warrior", "character/hero/archer" };

	public static void RegisterPrefabs()
	{
		// a team's projectiles pass through that team's units (layers as Prefabs sets them) and the terrain
		int[] blue = { 12, 14, 17, 22, (int)EGameObjectLayer.GOL_Terrain };
		int[] red = { 13, 15, 18, 23, (int)EGameObjectLayer.GOL_Terrain };
		for (int i = 0; i < blue.Length; i++)
		{
			Physics.IgnoreLayerCollision((int)EGameObjectLayer.GOL_BlueProjectile, blue[i]);
			Physics.IgnoreLayerCollision((int)EGameObjectLayer.GOL_RedProjectile, red[i]);
		}

		// a shell that bursts over an area where it lands, a mine that goes off under each unit once, and an aura that
		// rides on its owner
		GameObject blast = Resources.Prefab("effect/etc/blast", "blast");
		blast.AddComponent<AutoDestruct>();
		ClProjectile shell = Projectile("Shell", 10f, 0.2f);
		shell.explosionEffect = blast;
		shell.GroundProjectil_Area = 2f;
		Projectile("Mine", 0f, 0.5f).explosionSound = new AudioClip("mine blast");
		Projectile("Aura", 0f, 1.5f);

		// the warrior's blade leaves a trail in the middle of its swing
		GameObject warrior = (GameObject)Resources.Load("character/hero/warrior");
		TrailPlayer trail = warrior.AddComponent<TrailPlayer>();
		trail._startTimeSec = 0.25f;
		trail._endTimeSec = 0.5f;
		GameScenes.Add<TrailMaker>("blade", warrior.transform, 0.4f, 1.2f);

		((GameObject)Resources.Load("Control/MovePoint")).AddComponent<PointOfArrival>();

		// the heroes as the unit list of the game scene finds them, and the collection pop-up's atlases
		EUnitID[] ids = { EUnitID.UIDC_DragonKnight, EUnitID.UIDC_Melee, EUnitID.UIDC_Range };
		for (int i = 0; i < heroes.Length; i++)
		{
			((GameObject)Resources.Load(heroes[i])).GetComponent<Charactor>().unitID = ids[i];
		}
		foreach (string name in atlases)
		{
			Resources.Prefab("Atlas/" + name, name).AddComponent<UIAtlas>();
		}
	}

	public static void BuildLastHit(Transform uiRoot, GameObject terrain, GameObject manager)
	{
		EditAreaMesh area = GameScenes.Add<EditAreaMesh>("EditArea", null, 0, 0);
		area._material = new Material();

		UVRotation water = GameScenes.Add<UVRotation>("Water", terrain.transform, 0, 0);
		water.uSpeed = 0.1f;
		water.vSpeed = 0.05f;
		water.gameObject.AddComponent<MeshRenderer>().sharedMaterial = new Material();
		GameScenes.Add<ClTerrainPatch>("Patch", terrain.transform, 0, 0).gameObject.AddComponent<MeshRenderer>();

		CelUnitDB units = manager.AddComponent<CelUnitDB>();
		foreach (string path in heroes)
		{
			units.listUnitDB.Add(((GameObject)Resources.Load(path)).GetComponent<Charactor>());
		}
		manager.AddComponent<CelBgSoundDB>().listAudioClip.Add(new AudioClip("BGM_InGame"));

		// the pop-up's windows (and its complete button) start hidden; their buttons close them
		AddCollectionManager c = GameScenes.Add<AddCollectionManager>("AddCollection", uiRoot, 0, 0);
		List<UILabel> ok = new List<UILabel>();
		c.rewardWindow = Window("RewardWindow", c, ok);
		c.windowTitle = GameScenes.Label("Title", c.rewardWindow.transform, string.Empty, 0, 120);
		c.additemImage = GameScenes.Sprite("Image", c.rewardWindow.transform, string.Empty, 0, 20);
		c.noticeLabel = GameScenes.Label("Notice", c.rewardWindow.transform, string.Empty, 0, -80);
		c.rewardWindow.SetActiveRecursively(false);
		c.campaignClearWindow = Window("CampaignClear", c, ok);
		c.rewardTreasureBoxWindow = Window("TreasureBox", c, ok);
		c.hidenHeroCollectWindow = Window("HiddenHero", c, ok);
		c.achivementWindow = Window("Achievement", c, ok);
		c.okButtons = ok.ToArray();
		c.completeButton = GameScenes.Obj("Complete", c.transform, 0, 0);
		GameScenes.Button("Button", c.completeButton.transform, c, "ClickOkProcess", "Complete", 0, -200);
		c.completeButton.SetActiveRecursively(false);
		c._atlas = new List<UIAtlas>();
		foreach (string name in atlases)
		{
			c._atlas.Add(((GameObject)Resources.Load("Atlas/" + name)).GetComponent<UIAtlas>());
		}
	}

	static ClProjectile Projectile(string name, float speed, float radius)
	{
		GameObject go = Resources.Prefab("item/projectile/" + name, name);
		ClProjectile p = go.AddComponent<ClProjectile>();
		p.flyingSpeed = speed;
		go.AddComponent<SphereCollider>().radius = radius;
		go.AddComponent<AudioSource>();
		return p;
	}

	// A hidden window of the pop-up with its OK button (the label goes to ok); the reward window is hidden once filled.
	static GameObject Window(string name, AddCollectionManager c, List<UILabel> ok)
	{
		GameObject w = GameScenes.Obj(name, c.transform, 0, 0);
		ok.Add(GameScenes.Button("OK", w.transform, c, "ClickOkProcess", "OK", 0, -160).GetComponent<UILabel>());
		w.SetActiveRecursively(false);
		return w;
	}
}
