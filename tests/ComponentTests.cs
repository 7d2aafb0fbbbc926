/*
 * Runs AI behaviours, projectile kinds, scene components and data lookups inside the booted game,
 * then checks what units, meshes, materials, sounds and files show afterwards. Most tests start
 * from InGame, which boots with saved prefs and clicks through the menu into a game. InGame then
 * removes every ClMinion, so only the hero is left, and the tests place their own units with Unit.
 * Time moves through Play.Do waits or single Host.Step frames, and the asserts are timed against
 * those steps. Moving a spawn point or changing a wait can therefore change what a check sees.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// The AI behaviours, projectile kinds, components and data lookups no script calls yet, run in the
// player's scenes as the game's own code would call them.
public class ComponentTests
{
	// The game scene with the hero only (the first wave taken off), a few seconds after the start.
	static ClGame InGame(System.Action beforeStart = null)
	{
		Play.Boot(null, () =>
		{
			PlayerPrefs.SetString("nickname", "Ann");
			PlayerPrefs.SetInt("heart_count", 5);
			PlayerPrefs.SetInt("see_firsthowtoplay", 1);
			PlayerPrefs.SetString("language", "English");
		});
		// Runs after boot and before the menu clicks start a game, so any global data it changes
		// is in place when the game scene sets up.
		if (beforeStart != null)
		{
			beforeStart();
		}
		Play.Do("click MainUI/Menu/Melee", "click MainUI/HeroSelect/Start", "click SubUI/ConfirmforStart/YES", "wait 4");
		ClGame game = ClGame.Instance();
		// ToList copies the minions first, so destroying them does not change dicUnits while it is
		// being walked.
		foreach (Charactor u in game.dicUnits.Values.Where(u => u is ClMinion).ToList())
		{
			game.DestroyUnit(u);
		}
		Play.Do("wait 0.1");
		return game;
	}

	static Charactor Unit(ClGame game, EUnitID id, float x, float z)
	{
		// The team comes from the id's name: UIDM_Blue_1 contains "Blue" and joins TT_BLUE, while
		// every other id, such as UIDM_Red_1, joins TT_RED.
		ETeamType team = id.ToString().Contains("Blue") ? ETeamType.TT_BLUE : ETeamType.TT_RED;
		return game.SpawnUnit(id, team, new Vector3(x, 0, z), Quaternion.identity);
	}

	/// <summary>
	/// Distance on the ground plane only: a unit at (3, 5, 4) is 5 from the origin, because its
	/// height of 5 is dropped.
	/// </summary>
	static float Flat(Charactor a, Vector3 p)
	{
		Vector3 d = a.transform.position - p;
		d.y = 0;
		return d.magnitude;
	}

	// A defender with an ally that defends its own spot, and a follower escorting the defender.
	static Charactor[] Guards(ClGame game, Vector3 anchor)
	{
		Charactor guard = Unit(game, EUnitID.UIDM_Red_1, anchor.x, anchor.z - 5);
		Charactor mate = Unit(game, EUnitID.UIDM_Red_1, anchor.x + 4, anchor.z + 1);
		Charactor escort = Unit(game, EUnitID.UIDM_Red_1, anchor.x + 4, anchor.z - 9);
		Play.Do("wait 0.1");
		mate.controller.SetBehavior(new ClAIBehaviorDefend(mate, mate.transform.position, mate.transform.position, 6, new List<Charactor>()));
		// The guard spawns 5 south of its anchor and lists the mate as its ally. The escort spawns
		// 4 east and 4 further south of the guard and follows it with 3 passed.
		guard.controller.SetBehavior(new ClAIBehaviorDefend(guard, anchor, anchor, 5, new List<Charactor> { mate }));
		escort.controller.SetBehavior(new ClAIBehaviorFollow(escort, guard, 3, new List<Charactor>()));
		// The wait gives the guard time to walk the 5 units back to its anchor before a test
		// checks it.
		Play.Do("wait 3.5");
		return new Charactor[] { guard, mate, escort };
	}

	static Charactor Attack(ClGame game, EUnitID id, float x, float z, Charactor target)
	{
		Charactor a = Unit(game, id, x, z);
		Play.Do("wait 0.1");
		a.controller.SetBehavior(new ClAIBehaviorAttackTarget(a, target, a.curAttackRange));
		return a;
	}

	[Fact]
	public void ADefenderHoldsItsAnchorFightsItsAttackerWithItsAllyAndAFollowerKeepsUpAndFights()
	{
		ClGame game = InGame();
		Vector3 anchor = new Vector3(6, 0, 40);
		Charactor[] g = Guards(game, anchor);
		Assert.True(Flat(g[0], anchor) < 0.05f);
		Assert.Equal(EUnitState.US_IDLE, g[0].unitState);
		Assert.True(Flat(g[2], g[0].transform.position) < 2.2f);

		Charactor knight = Attack(game, EUnitID.UIDM_Blue_1, 6, 44, g[0]);
		Play.Do("wait 4");
		// All three answer the knight: the guard it attacks, the mate the guard calls in, and the
		// escort that follows the guard.
		Assert.All(g, u => Assert.Equal(knight.ID, u.targetID));
		Assert.True(knight.HP < knight.HPMax - 50);
	}

	[Fact]
	public void ADefenderIgnoresAttackersOutsideItsRadiusWithoutCallingAndGoesBackWhenItsTargetLeavesIt()
	{
		ClGame game = InGame();
		Vector3 anchor = new Vector3(6, 0, 40);
		Charactor[] g = Guards(game, anchor);
		// The Blue_2 attacks from (6, 48), 8 from the anchor. The guard takes hits there but stays
		// idle with no target, and the mate is never called.
		Attack(game, EUnitID.UIDM_Blue_2, 6, 48, g[0]);
		Play.Do("wait 3");
		Assert.True(g[0].HP < g[0].HPMax);
		Assert.Equal(0, g[0].targetID);
		Assert.Equal(0, g[1].targetID);
		Assert.Equal(EUnitState.US_IDLE, g[0].unitState);

		// (2, 41) is about 4.1 from the anchor, the square root of 4² + 1², so this knight is
		// close enough to be fought.
		Charactor knight = Attack(game, EUnitID.UIDM_Blue_1, 2, 41, g[0]);
		Play.Do("wait 2");
		Assert.Equal(knight.ID, g[0].targetID);
		// Moving the knight to (1, 52), about 12 from the anchor, makes the guard drop it and walk
		// back.
		knight.controller.SetBehavior(new ClAIBehaviorMove(knight, new Vector3(1, 0, 52), 0));
		Play.Do("wait 4");
		Assert.Equal(0, g[0].targetID);
		Assert.True(Flat(g[0], anchor) < 0.05f);
	}

	// A projectile of that kind from the owner's spot at the target, as the game spawns one and then sets its kind.
	static ClProjectile Fire(ClGame game, string name, Charactor owner, Vector3 from, Charactor target, EProjectileTargetType kind)
	{
		ClProjectile p = game.SpawnTargetProjectile(name, owner, from, target, (int)owner.GetProjectileLayer(), false);
		// Stopping what the spawn started leaves the projectile still. The test can then set its
		// kind and start the matching process itself, or start none, as it does for the mine.
		p.StopAllCoroutines();
		p.targetType = kind;
		p.targetVec = target.transform.position;
		return p;
	}

	[Fact]
	public void ADirectionProjectilePassesThroughHittingEachEnemyOnceEndsAtItsRangeAndTellsItsListener()
	{
		ClGame game = InGame();
		Charactor wizard = Unit(game, EUnitID.UIDM_Blue_2, 12, 30);
		Charactor ally = Unit(game, EUnitID.UIDM_Blue_1, 12, 31.5f);
		// Along the bolt's path north from z 30 stand the ally at 31.5 and reds at 32.5, 34 and
		// 37. An end near z 35 leaves the third red out of reach.
		Charactor[] reds = { Unit(game, EUnitID.UIDM_Red_1, 12, 32.5f), Unit(game, EUnitID.UIDM_Red_1, 12, 34), Unit(game, EUnitID.UIDM_Red_1, 12, 37) };
		Play.Do("wait 0.1");
		ClProjectile bolt = game.SpawnDirectionProjectile("WizardBolt", wizard, new Vector3(12, 1.2f, 30), new Vector3(0, 0, 1), (int)wizard.GetProjectileLayer(), true);
		bolt.PhysicalDamage = 20;
		List<Vector3> ends = new List<Vector3>();
		bolt.DirectionProjectileReachedDestination += p => ends.Add(p.transform.position);
		Play.Do("wait 1");
		// A destroyed Object converts to false, so this checks that the bolt is gone once it
		// reaches its range.
		Assert.False(bolt);
		Assert.Single(ends);
		Assert.InRange(ends[0].z, 34.2f, 35.8f);
		// Each red the bolt passed lost 18 from the 20 set, once only although the bolt moved
		// through it. The same-team ally and the caster lost nothing.
		Assert.Equal(new int[] { 18, 18, 0 }, reds.Select(r => (int)System.Math.Round(r.HPMax - r.HP)));
		Assert.Equal(wizard.HPMax, wizard.HP);
		Assert.Equal(ally.HPMax, ally.HP);
	}

	[Fact]
	public void AGroundShellHurtsTheUnitsInItsAreaWhereItLandsAndAParabolaArcsOverToItsTarget()
	{
		ClGame game = InGame();
		Charactor wizard = Unit(game, EUnitID.UIDM_Blue_2, 12, 30);
		// Around the landing point (12, 40) the reds stand 1.5, 1.2 and 4 away, and only the first
		// two are inside the blast area.
		Charactor[] reds = { Unit(game, EUnitID.UIDM_Red_1, 13.5f, 40), Unit(game, EUnitID.UIDM_Red_1, 10.8f, 40), Unit(game, EUnitID.UIDM_Red_1, 16, 40) };
		Play.Do("wait 0.1");
		wizard.SetTarget(reds[0]);
		ClProjectile shell = Fire(game, "Shell", wizard, new Vector3(12, 6, 40), reds[0], EProjectileTargetType.PTT_GROUND);
		shell.targetVec = new Vector3(12, 0, 40);
		shell.PhysicalDamage = 33;
		shell.StartGroundProjectileProcess();
		Play.Do("wait 0.4");
		// Nothing is hurt while the shell falls; the damage comes only when it lands.
		Assert.Equal(new float[] { 300, 300, 300 }, reds.Select(r => r.HP));
		Play.Do("wait 0.2");
		Assert.False(shell);
		Assert.Equal(new int[] { 30, 30, 0 }, reds.Select(r => (int)System.Math.Round(r.HPMax - r.HP)));
		// The blast appears at the landing point, raised by 0.1.
		Assert.Equal(new Vector3(12, 0.1f, 40), Engine.Roots().Single(o => o.name == "blast(Clone)").transform.position);

		// a shell with a blast sound stays for the sound, but blasts once
		shell = Fire(game, "Shell", wizard, new Vector3(12, 6, 40), reds[0], EProjectileTargetType.PTT_GROUND);
		shell.targetVec = new Vector3(12, 0, 40);
		shell.PhysicalDamage = 33;
		// A 1-second blast sound keeps the shell alive after it lands. A full second later the
		// sound has played once, and the first two reds have lost 30 more each.
		shell.explosionSound = new AudioClip("boom") { length = 1 };
		shell.StartGroundProjectileProcess();
		Play.Do("wait 1");
		Assert.True(shell);
		Assert.Equal(1, shell.audio.playCount);
		Assert.Equal(new int[] { 60, 60, 0 }, reds.Select(r => (int)System.Math.Round(r.HPMax - r.HP)));

		Charactor far = Unit(game, EUnitID.UIDM_Red_1, 12, 46);
		Play.Do("wait 2");
		shell = Fire(game, "Shell", wizard, new Vector3(12, 1.2f, 30), far, EProjectileTargetType.PTT_PARABOLA);
		shell.StartParabolaProjectileProcess(far);
		float top = 0;
		// Up to 20 steps of 0.1 seconds, keeping the shell's highest point; the loop ends early
		// once the shell is destroyed.
		for (int i = 0; i < 20 && shell; i++)
		{
			Play.Do("wait 0.1");
			top = shell ? Mathf.Max(top, shell.transform.position.y) : top;
		}
		Assert.False(shell);
		Assert.InRange(top, 6f, 8f);
		// Helper objects named ParabolaCenter are gone with the shell, and the blast lands just
		// short of the target at z 46.
		Assert.DoesNotContain(Engine.Roots(), o => o.name.StartsWith("ParabolaCenter"));
		Assert.InRange(Engine.Roots().Single(o => o.name == "blast(Clone)").transform.position.z, 45f, 46f);
	}

	[Fact]
	public void AFollowProjectileRidesOnItsOwnerTillItTouchesAnEnemyAndAMineGoesOffOnceForEachEnemy()
	{
		ClGame game = InGame();
		Charactor wizard = Unit(game, EUnitID.UIDM_Blue_2, 12, 30);
		Charactor red = Unit(game, EUnitID.UIDM_Red_1, 13.5f, 36);
		Play.Do("wait 0.1");
		ClProjectile aura = Fire(game, "Aura", wizard, wizard.transform.position, red, EProjectileTargetType.PTT_FOLLOW_PARENT);
		aura.StartFollowProjectileProcess();
		// The wizard walks north past the red at (13.5, 36). The aura rides along with it until it
		// touches the red, then stays there, near z 34.5 to 35.
		wizard.controller.SetBehavior(new ClAIBehaviorMove(wizard, new Vector3(12, 0, 38), 0));
		Play.Do("wait 1");
		Assert.Equal(wizard.transform.position, aura.transform.position);
		Play.Do("wait 2.5");
		Assert.Equal(38, wizard.transform.position.z, 1);
		Assert.InRange(aura.transform.position.z, 34.5f, 35f);

		ClProjectile mine = Fire(game, "Mine", wizard, new Vector3(8, 0, 40), red, EProjectileTargetType.PTT_MINE);
		// Two reds and a blue ally start north of the mine at (8, 40).
		Charactor[] walkers = { Unit(game, EUnitID.UIDM_Red_1, 8, 44), Unit(game, EUnitID.UIDM_Blue_1, 7, 44), Unit(game, EUnitID.UIDM_Red_1, 9, 44) };
		Play.Do("wait 0.1");
		int[] counts = new int[4];
		for (int i = 0; i < 4; i++)
		{
			Charactor w = walkers[i % 3];
			// Each pass walks one walker south over the mine, then 5 sideways and away. The fourth
			// pass sends the first red again and stops it at z 36.
			w.controller.SetBehavior(new ClAIBehaviorMove(w, new Vector3(8, 0, i == 3 ? 36 : 37), 0));
			Play.Do("wait 3");
			w.controller.SetBehavior(new ClAIBehaviorMove(w, new Vector3(w.transform.position.x + 5, 0, 37), 0));
			Play.Do("wait 2");
			counts[i] = mine.audio.playCount;
		}
		// The first red sets the mine off, the ally does not, the second red does, and the first
		// red a second time does not: once for each enemy.
		Assert.Equal(new int[] { 1, 1, 2, 2 }, counts);
	}

	[Fact]
	public void TheEditRingCirclesAPointOverTheTerrainWaterScrollsTheArrivalMarkerGrowsAndGoesAndPatchesJoinTheSightList()
	{
		ClGame game = InGame();
		EditAreaMesh area = Play.Get<EditAreaMesh>("EditArea");
		area.UpdateSkillArea(new Vector3(12, 0, 40), 3, 0.4f, new Color(1, 0, 0, 1));
		Mesh ring = area.GetComponent<MeshFilter>().mesh;
		Vector3[] v = ring.vertices;
		// 74 vertices are 37 inner and outer pairs from the 3 and 0.4 passed. Even indices sit at
		// 3 - 0.2 = 2.8 and odd ones at 3.2, each 0.1 above the terrain.
		Assert.Equal(74, v.Length);
		for (int i = 0; i < v.Length; i++)
		{
			Assert.Equal(i % 2 == 0 ? 2.8f : 3.2f, new Vector2(v[i].x - 12, v[i].z - 40).magnitude, 3);
			Assert.Equal(game.GetTerrainHeight(v[i].x, v[i].z) + 0.1f, v[i].y, 3);
		}
		Assert.All(ring.colors, c => Assert.Equal(new Color(1, 0, 0, 1), c));
		Assert.True(area.renderer.enabled);
		area.HideEditArea();
		Assert.False(area.renderer.enabled);

		Play.Do("wait 1");
		Vector2 offset = Play.Get<MeshRenderer>("Terrain/Water").materials[0].GetTextureOffset("_MainTex");
		// The water's main texture offset is Time.time times (0.1, 0.05), read through the
		// material instances.
		Assert.Equal(new Vector2(Time.time * 0.1f, Time.time * 0.05f), offset);

		ClCamera.Instance().rotAngle = 30;
		GameObject marker = (GameObject)Object.Instantiate(Resources.Load("Control/MovePoint"));
		marker.GetComponent<PointOfArrival>().SetPointOfArrival(new Vector3(12, 0, 30));
		Assert.Equal(new Vector3(12, 0.1f, 30), marker.transform.position);
		// With the camera's rotAngle at 30 the marker faces yaw -30. It starts at zero scale, has
		// grown to between 0.1 and 0.23 after 0.2 seconds, and is gone by 0.4.
		Assert.Equal(Quaternion.Euler(0, -30, 0), marker.transform.rotation);
		Assert.Equal(Vector3.zero, marker.transform.localScale);
		Play.Do("wait 0.2");
		Assert.InRange(marker.transform.localScale.x, 0.1f, 0.23f);
		Play.Do("wait 0.2");
		Assert.False(marker);

		ClTerrainPatch patch = Play.Get<ClTerrainPatch>("Terrain/Patch");
		// Becoming visible adds the patch to the sight list, and becoming invisible takes it out.
		Play.Do("send Terrain/Patch OnBecameVisible");
		Assert.Equal(new[] { patch }, game.listInSightTerrainPatch);
		Play.Do("send Terrain/Patch OnBecameInvisible");
		Assert.Empty(game.listInSightTerrainPatch);
	}

	[Fact]
	public void TheCollectionPopUpShowsEachFormAndItsOtherWindowsAndOKHidesThemAll()
	{
		InGame();
		const string path = "UI Root/AddCollection/";
		AddCollectionManager c = Play.Get<AddCollectionManager>(path.TrimEnd('/'));
		// Gives the first path segment of each listed window part that is shown, joined by spaces,
		// or an empty string when none is.
		System.Func<string> shown = () => string.Join(" ", new[] { "RewardWindow/Title", "CampaignClear/OK", "TreasureBox/OK", "HiddenHero/OK", "Achievement/OK", "Complete/Button" }
			.Where(n => Play.Shown(path + n)).Select(n => n.Split('/')[0]));
		c.Init();
		Assert.Equal(Vector3.one * 0.9f, c.transform.localScale);
		Assert.Equal(string.Empty, shown());

		// For each form: the call, its sprite, the index into _atlas, the name shown in the
		// notice, and the image's width and height.
		var forms = new (System.Action show, string sprite, int atlas, string what, float w, float h)[]
		{
			(() => c.Show(HeroID.Melee), "Melee", 1, "Warrior", 160, 160),
			(() => c.Show(MinionID.Red2), "Red2", 1, "Red Wizard Minion", 160, 160),
			(() => c.Show(StrategyID.Repair), "strategy_Repair_check", 3, "Repair", 160, 160),
			(() => c.Show(500), "icon_gold", 3, "500 Gold", 130, 84),
			(() => c.ShowTurretCollect(), "btn_HQ_terrets", 0, "All Turrets", 180, 200),
			(() => c.ShowInventoryItemCollect(), "btn_HQ_inventory", 3, "All Items", 180, 200),
		};
		foreach (var f in forms)
		{
			f.show();
			Assert.Equal("RewardWindow", shown());
			Assert.Equal("New Collection", c.windowTitle.text);
			Assert.Equal("You collected " + f.what + "!", c.noticeLabel.text);
			Assert.Equal(f.sprite, c.additemImage.spriteName);
			Assert.Same(c._atlas[f.atlas], c.additemImage.atlas);
			Assert.Equal(new Vector3(f.w, f.h, 1), c.additemImage.transform.localScale);
			// The path holds a space, so it is quoted for the click command.
			Play.Do("click \"" + path + "RewardWindow/OK\"");
			Assert.Equal(string.Empty, shown());
		}

		var others = new (System.Action show, string window)[]
		{
			(() => c.ShowHiddeonHero(HeroID.Range), "HiddenHero"),
			(() => c.ShowTreasureBox(), "TreasureBox"),
			(() => c.ShowCompleteCampaignWindow(), "CampaignClear"),
			(() => c.CompleteButton(), "Complete"),
			(() => c.ShowLoseWindow(), string.Empty),
			(() => c.HideWindow(), string.Empty),
		};
		// Each call comes after a fresh Show. The lose window and HideWindow leave none of the
		// listed parts shown, and rewardWindow stays active after every call.
		foreach (var o in others)
		{
			c.Show(HeroID.DragonKnight);
			o.show();
			Assert.Equal(o.window, shown());
			Assert.True(c.rewardWindow.active);
		}
	}

	[Fact]
	public void TheWarriorsBladeTrailsOnlyInTheMiddleOfItsSwing()
	{
		ClGame game = InGame();
		Charactor hero = game.currentControlUnit;
		Charactor red = Unit(game, EUnitID.UIDM_Red_1, 12, 15.6f);
		Play.Do("wait 0.1");
		TrailMaker blade = hero.GetComponentInChildren<TrailMaker>();
		Assert.False(blade.Emit);
		// Clicking the red starts the hero's attack, and the test then samples the swing each
		// frame through normalizedTime.
		hero.controller.SendEvent(EEventType.EVT_CLICKED_UNIT, new AttackEventArgs(red));
		AnimationState attack = hero.animation["attack"];
		int on = 0;
		for (int i = 0; i < 60; i++)
		{
			Host.Step(1);
			float t = attack.normalizedTime % 1f;
			// Before 0.24 and after 0.55 of the swing the trail must be off, and from 0.3 to 0.5
			// it must be on. Between those bounds either state is accepted.
			Assert.True(t < 0.24f || t > 0.55f ? !blade.Emit : t < 0.3f || t > 0.5f || blade.Emit, t + " " + blade.Emit);
			on += blade.Emit ? 1 : 0;
		}
		Assert.InRange(on, 12, 16);
		// Steps until the trail is on, then orders a move; the trail must stop within 0.1 seconds,
		// even mid-swing.
		for (int i = 0; i < 20 && !blade.Emit; i++)
		{
			Host.Step(1);
		}
		hero.controller.SendEvent(EEventType.EVT_CLICKED_GROUND, new PositionEventArgs(new Vector3(16, 0, 14)));
		Play.Do("wait 0.1");
		Assert.False(blade.Emit);
	}

	[Fact]
	public void TheMenuHeroesPlayTheirSelectSoundsAtTheirAnimationEvents()
	{
		Play.Boot(null, () => PlayerPrefs.SetString("language", "English"));
		AudioSource warrior = Play.Get<AudioSource>("HeroSelectionField/Hero1/Warrior");
		AudioSource archer = Play.Get<AudioSource>("HeroSelectionField/Hero2/Archer");
		// Each hero plays its select sounds at its animation's event times: nothing by 0.3
		// seconds, the swipe by 0.4, then the later sounds in turn.
		Play.Do("click MainUI/Menu/Melee", "wait 0.3");
		Assert.Equal(0, warrior.playCount);
		Play.Do("wait 0.1");
		Assert.Equal("Swing_LargeMace_Swipe", warrior.lastPlayed.name);
		Play.Do("wait 0.8");
		Assert.Equal("Hit_MetalJunk2", warrior.lastPlayed.name);
		Play.Do("wait 1.5");
		Assert.Equal("VB02_65_03_Hmm_Pensive2_M", warrior.lastPlayed.name);
		Play.Do("click MainUI/HeroSelect/Back", "click MainUI/Menu/Ranged", "wait 1.4");
		Assert.Equal("Female_LS_E_AttackGrunt01", archer.lastPlayed.name);
		Assert.Equal(new[] { 3, 1 }, new[] { warrior.playCount, archer.playCount });
	}

	[Fact]
	public void EquipmentUnitsAndBackgroundSoundsAreLookedUpWithNeutralAnswersForUnknownOnesEquipmentCategoriesFollowTheIdRangesAndTheLogFileGrows()
	{
		ClGame game = InGame();
		EquipmentDB db = game.equipmentDb;
		// A null entry is put first, so the lookups below must get past an empty slot.
		db.listItemDB.Insert(0, null);
		Assert.Equal(200, db.GetEquipmentPrice(EquipmentID.Potion));
		foreach (EquipmentID id in new[] { EquipmentID.Potion, EquipmentID.Boots_1 })
		{
			// An item without the asked stat gives no type, an add of 0 and a multiply of 1,
			// values that change nothing.
			Assert.Equal(new object[] { null, 0f, 1f }, new object[] { db.GetEquipmentType(id, EquipmentType.Armor), db.GetEquipmentAddValue(id, EquipmentType.Armor), db.GetEquipmentMulValue(id, EquipmentType.Armor) });
		}
		// Boots_1 is not in the list, so it gives no item and a price of 0.
		Assert.Null(db.GetEquipment(EquipmentID.Boots_1));
		Assert.Equal(0, db.GetEquipmentPrice(EquipmentID.Boots_1));
		Equipment item = new Equipment(EquipmentID.Potion);
		string categories = string.Join(" ", Enumerable.Range(0, 13).Select(i => item.GetEquipmentType((EquipmentID)i)));
		// Ids 0 to 12 map to categories by range: 0 is None, then three ids each for Sword,
		// Gloves, Armor and Boots.
		Assert.Equal("None Sword Sword Sword Gloves Gloves Gloves Armor Armor Armor Boots Boots Boots", categories);

		CelUnitDB units = game.GetComponent<CelUnitDB>();
		Assert.Equal("archer", units.GetUnit(EUnitID.UIDC_Range).name);
		// Minion ids are not in the unit table and give null.
		Assert.Null(units.GetUnit(EUnitID.UIDM_Blue_1));
		CelBgSoundDB sounds = game.GetComponent<CelBgSoundDB>();
		Assert.Equal("BGM_InGame", sounds.GetAudioClip("BGM_InGame").name);
		Assert.Null(sounds.GetAudioClip("BGM_Menu"));

		// the folder ships with the program under its data path
		string log = Path.Combine(Application.dataPath, "scene file", "RawData", "last hitdebug.txt");
		// The file is deleted first, so the two runs' appends make up its whole text. Removing \r
		// lets either line ending compare equal.
		File.Delete(log);
		for (int i = 0; i < 2; i++)
		{
			ClGlobal.LogStart();
			ClGlobal.LogWrite("cs ");
			ClGlobal.LogWriteLine("12");
			ClGlobal.LogEnd();
		}
		Assert.Equal("cs 12\ncs 12\n", File.ReadAllText(log).Replace("\r", string.Empty));
	}

	[Fact]
	public void AOnceParticleEventFiresOnceInARunAndAgainWhenTheRunStartsOverWhileAnotherFiresEveryLoop()
	{
		const string once = "effect/etc/heart effect", each = "effect/etc/life steal";
		try
		{
			ClGame game = InGame(() =>
			{
				ClGlobal.initGameData = false;
				ClGlobal.Start();
				// Two run-animation particle events are added to the red minion's unit info, one
				// ParentOnce and one Parent, both at 0.2.
				ClGlobal.GetUnitInfo(EUnitID.UIDM_Red_1).ParticleEvt("run", 0.2f, once, string.Empty, EPSpawnType.ParentOnce, 0f);
				ClGlobal.GetUnitInfo(EUnitID.UIDM_Red_1).ParticleEvt("run", 0.2f, each, string.Empty, EPSpawnType.Parent, 0f);
			});
			Charactor red = Unit(game, EUnitID.UIDM_Red_1, 6, 50);
			Play.Do("wait 0.1");
			HashSet<GameObject> seen = new HashSet<GameObject>();
			System.Func<string> count = () => seen.Count(o => o.name == once) + " " + seen.Count(o => o.name == each);
			// Two runs, 10 south and then back north. The once effect appears once in each run,
			// and the other on every loop of the run animation.
			foreach (float z in new[] { 40f, 50f })
			{
				red.controller.SetBehavior(new ClAIBehaviorMove(red, new Vector3(6, 0, z), 0));
				for (int i = 0; i < 120; i++)
				{
					Host.Step(1);
					foreach (Transform t in red.transform)
					{
						seen.Add(t.gameObject);
					}
				}
				Assert.Equal(EUnitState.US_IDLE, red.unitState);
			}
			// The 2 is one per run, and the 8 counts every loop across both runs.
			Assert.Equal("2 8", count());
		}
		finally
		{
			// Sets the flag back to false even when an assertion fails.
			ClGlobal.initGameData = false;
		}
	}
}
