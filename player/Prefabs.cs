using UnityEngine;

// The prefabs the game scene loads with Resources.Load, made as the editor made them: the units with their stats, clips
// and colliders, the turrets, the HP bars and HUD pieces, the move markers, the projectiles, and blank placeholders for
// the effects and sounds (an effect copy removes itself after a moment, as its particles would).
public static class Prefabs
{
	// layers as ClGameControl's picking masks take them: blue hero 12, minions 14 (blue) and 15 (red), turrets 22 and 23
	const int BlueHeroLayer = 12;

	static readonly string[] effects =
	{
		"effect/cannon minion/cannon fire",
		"effect/dragon knight/idle2/dragon knight idle2",
		"effect/dragon knight/jump attack/jump attack",
		"effect/etc/heart effect",
		"effect/etc/life steal",
		"effect/melee minion/melee minion hit",
		"effect/warrior/warrior attack",
	};

	static readonly string[] sounds =
	{
		"Foot_Leaves_BootLand2", "Female_LS_E_AttackGrunt01", "Bow_String_Twang_Deep_Vibto 1", "Swing_LargeMace_Swipe",
		"Hit_MetalJunk2", "VB02_65_03_Hmm_Pensive2_M", "Foot_MRoof_BootRun18",
	};

	public static void Register()
	{
		// heroes (blue): HP, AD, armour, attack range, radius, height
		Hero<ClChamp>("character/hero/warrior", 620, 58, 25, 1.2f, 0.6f, 2f);
		Hero<ClChamp>("character/hero/dragon knight", 680, 62, 30, 1.4f, 0.7f, 2.2f);
		ClChampRange archer = Hero<ClChampRange>("character/hero/archer", 520, 52, 15, 6f, 0.5f, 1.8f);
		archer.projectileName = "Arrow";
		archer.firePos = new Vector3(0, 1.3f, 0);

		// minions of both teams (B blue, P red): HP, AD, armour, attack range, speed, radius, gold, EXP, HP given
		for (int i = 0; i < 2; i++)
		{
			ETeamType team = i == 0 ? ETeamType.TT_BLUE : ETeamType.TT_RED;
			string side = i == 0 ? " B" : " P";
			Minion<ClMinion>("knight minion" + side, team, 300, 14, 10, 1f, 3f, 0.5f, 20, 30, 25, true);
			Minion<ClMinionRange>("wizard minion" + side, team, 200, 20, 0, 5f, 3f, 0.5f, 15, 25, 20, true).projectileName = "WizardBolt";
			// the blue cannon's path has two spaces, as ClGlobal names it; cannons have no attack2 (they replay attack)
			Minion<ClMinionRange>(i == 0 ? "cannon minion  B" : "cannon minion P", team, 500, 30, 15, 6f, 2.6f, 0.8f, 45, 60, 40, false).projectileName = "CannonBall";
		}

		Turret(Resources.Prefab("environment/turret/StandardTurretBlue", "StandardTurretBlue"), ETeamType.TT_BLUE);
		Turret(Resources.Prefab("environment/turret/StandardTurretRed", "StandardTurretRed"), ETeamType.TT_RED);

		HeroHpBar("HeroHpBar_Blue");
		HeroHpBar("HeroHpBar_Red");
		MinionHpBar("MinionHpBar_Blue", "green_gauge", new Color(1f, 1f, 1f, 1f));
		MinionHpBar("MinionHpBar_Red", "square", new Color(0.8235f, 0.388235f, 0.5f, 1f));
		Resources.Prefab("Number", "Number").AddComponent<UISprite>().spriteName = "0";

		GameObject text = Resources.Prefab("UI/InGameText", "InGameText");
		text.layer = GameScenes.UILayer;
		text.AddComponent<UILabel>();
		text.AddComponent<UiTextShowProcess>();
		GameObject icon = Resources.Prefab("UI/MinimapIcon", "MinimapIcon");
		icon.layer = GameScenes.UILayer;
		icon.AddComponent<UISprite>().spriteName = "minimap_icon";
		icon.AddComponent<PositionToMinimapPos>();

		Resources.Prefab("Control/MovePoint", "MovePoint").AddComponent<MovePoint>();
		Resources.Prefab("Control/can not move point", "can not move point").AddComponent<MovePoint>();

		Projectile("Arrow", 20f);
		Projectile("WizardBolt", 12f);
		Projectile("CannonBall", 12f);
		Resources.Prefab("item/projectile/ParabolaCenter", "ParabolaCenter");

		foreach (string path in effects)
		{
			Effect(path);
		}
		GameObject ranking = Effect("effect/etc/ranking effect");
		GameScenes.Add<ParticleEmitter>("particles", ranking.transform, 0, 0);
		foreach (string name in sounds)
		{
			if (Resources.Load("Sound/" + name) == null)
			{
				Resources.Register("Sound/" + name, new AudioClip(name));
			}
		}
		ScenePieces.RegisterPrefabs();
	}

	// A unit: its class with the stats, the clips (attack2 only where the code plays it), body collider on the unit's
	// layer for taps, "Center" for unit-target projectiles, the "shadow plane", a skinned body and an audio source.
	static T Unit<T>(string path, int layer, float hp, float ad, float armor, float range, float speed, float radius, float height, bool attack2) where T : Charactor
	{
		GameObject go = Resources.Prefab(path, path.Substring(path.LastIndexOf('/') + 1));
		go.layer = layer;
		T unit = go.AddComponent<T>();
		unit.HPMax = hp;
		unit.HP = hp;
		unit.AD = ad;
		unit.armor = armor;
		unit.attackRange = range;
		unit.moveSpeed = speed;
		unit.unitRadius = radius;
		unit.unitHeight = height;

		Animation anim = go.AddComponent<Animation>();
		anim.AddClip(new AnimationClip("idle", 2f, true));
		anim.AddClip(new AnimationClip("run", 1f, true));
		anim.AddClip(new AnimationClip("attack", 1f, true));
		if (attack2)
		{
			anim.AddClip(new AnimationClip("attack2", 1f, true));
		}
		anim.AddClip(new AnimationClip("dead", 1.5f, false));
		anim.clip = anim.GetClip("idle");
		go.AddComponent<AudioSource>();

		Body(go, radius, height);
		CapsuleCollider shadow = GameScenes.Add<CapsuleCollider>("shadow plane", go.transform, 0, 0);
		shadow.radius = radius;
		shadow.height = 0.1f;
		shadow.enabled = false;
		return unit;
	}

	// The body collider, "Center" and the mesh of a unit or turret.
	static void Body(GameObject go, float radius, float height)
	{
		CapsuleCollider body = go.AddComponent<CapsuleCollider>();
		body.center = new Vector3(0, height * 0.5f, 0);
		body.radius = radius;
		body.height = height;
		SphereCollider center = GameScenes.Add<SphereCollider>("Center", go.transform, 0, height * 0.5f);
		center.gameObject.tag = "Center";
		center.radius = Mathf.Max(0.3f, radius * 0.8f);
		GameObject mesh = GameScenes.Obj("body", go.transform, 0, 0);
		mesh.layer = go.layer;
		if (go.GetComponent<ClTurret>() != null)
		{
			mesh.AddComponent<MeshRenderer>().sharedMaterial = new Material();
		}
		else
		{
			mesh.AddComponent<SkinnedMeshRenderer>().sharedMaterial = new Material();
		}
	}

	static T Hero<T>(string path, float hp, float ad, float armor, float range, float radius, float height) where T : ClChamp
	{
		T hero = Unit<T>(path, BlueHeroLayer, hp, ad, armor, range, 5f, radius, height, false);
		hero._default_default = hero.GetComponentInChildren<SkinnedMeshRenderer>().sharedMaterial;
		hero._default_damaged = new Material();
		hero._default_damaged.name = "damaged";
		hero._default_damaged.color = new Color(1f, 0.3f, 0.3f, 1f);
		hero.HPUp = 60;
		hero.ADUp = 3;
		hero.armorUp = 2;
		hero.attackSpeedUp = 0.02f;
		return hero;
	}

	static T Minion<T>(string name, ETeamType team, float hp, float ad, float armor, float range, float speed, float radius, float gold, int exp, float hpGiven, bool attack2) where T : ClMinion
	{
		int layer = team == ETeamType.TT_BLUE ? 14 : 15;
		T minion = Unit<T>("character/minion/" + name, layer, hp, ad, armor, range, speed, radius, 1.6f, attack2);
		minion.teamType = team;
		minion.giveGold = gold;
		minion.giveExp = exp;
		minion.giveHP = hpGiven;
		ClMinionRange ranged = minion as ClMinionRange;
		if (ranged != null)
		{
			ranged.firePos = new Vector3(0, 1.2f, 0);
		}
		return minion;
	}

	/// <summary>
	/// Makes `go` (a prefab root or a scene object) a turret of that team: ClTurret.Awake reads the team, so it is set
	/// here. Turrets stand still and take hits; their HP bar is the minion bar.
	/// </summary>
	public static ClTurret Turret(GameObject go, ETeamType team)
	{
		go.layer = team == ETeamType.TT_BLUE ? 22 : 23;
		ClTurret turret = go.AddComponent<ClTurret>();
		turret.teamType = team;
		turret.unitID = team == ETeamType.TT_BLUE ? EUnitID.UIDT_StandardTurret_Blue : EUnitID.UIDT_StandardTurret_Red;
		turret.HPMax = 3000;
		turret.HP = 3000;
		turret.armor = 40;
		turret.attackRange = 6;
		turret.unitRadius = 1.2f;
		turret.unitHeight = 5;
		turret.hpBarPrefabBaseName = "MinionHpBar_";
		turret.projectileName = "TurretShot";
		go.AddComponent<AudioSource>();
		Body(go, 1.2f, 5);
		return turret;
	}

	// The hero's bar: CS count, gold digits (Number sprites under "Digits") and five lives.
	static void HeroHpBar(string path)
	{
		GameObject go = Resources.Prefab(path, path);
		go.layer = GameScenes.UILayer;
		go.AddComponent<HeroHpBarManager>();
		CSCountManager cs = GameScenes.Add<CSCountManager>("CS", go.transform, -40, 12);
		GameScenes.Sprite("Icon", cs.transform, "cs", -12, 0);
		cs.count_label = GameScenes.Label("Count", cs.transform, "0", 8, 0);
		GoldCountManager gold = GameScenes.Add<GoldCountManager>("Gold", go.transform, 20, 12);
		GameScenes.Sprite("Icon", gold.transform, "gold", -12, 0);
		gold.gold_label = GameScenes.Obj("Digits", gold.transform, 8, 0).transform;
		LifeManager life = GameScenes.Add<LifeManager>("Life", go.transform, -40, -12);
		for (int i = 0; i < 5; i++)
		{
			life.LifeObj.Add(GameScenes.Sprite("Heart" + (i + 1), life.transform, "heart", i * 14, 0).gameObject);
		}
	}

	static void MinionHpBar(string path, string sprite, Color color)
	{
		GameObject go = Resources.Prefab(path, path);
		go.layer = GameScenes.UILayer;
		go.AddComponent<UISlider>();
		go.AddComponent<MiniHpBarManager>();
		GameScenes.Sprite("Background", go.transform, "gauge_back", 0, 0);
		UISprite bar = GameScenes.Sprite("HpBar", go.transform, sprite, 0, 0);
		bar.color = color;
		bar.depth = 1;
	}

	static void Projectile(string name, float speed)
	{
		GameObject go = Resources.Prefab("item/projectile/" + name, name);
		go.AddComponent<ClProjectile>().flyingSpeed = speed;
		go.AddComponent<SphereCollider>().radius = 0.2f;
		go.AddComponent<AudioSource>();
	}

	static GameObject Effect(string path)
	{
		GameObject go = Resources.Prefab(path, path.Substring(path.LastIndexOf('/') + 1));
		go.AddComponent<AutoDestruct>();
		return go;
	}
}
