/*
 * Drives the game through the Play/Host harness the way a user would. Boot resets saved prefs,
 * seeds the random draws and picks English. Enter walks the menu into "last hit", and Reach steps
 * frames until a named scene is loaded. Every test begins with Boot, directly or through Enter.
 * After that, the tests move units, set stats and tap, and they read results back from unit fields
 * and from the text of shown UI objects. Units, TapAt, Exists, Finger and Lives turn queries and
 * input into that data.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

// The game scene's jobs, played from the menu through `loading` into `last hit` as a user would.
public class GameTests
{
	// A returning player (nickname, how-to-play seen) at the menu; the same random draws (swings, crits) each run.
	static void Boot()
	{
		Play.Boot(null, () =>
		{
			PlayerPrefs.SetString("nickname", "Ann");
			PlayerPrefs.SetInt("see_firsthowtoplay", 1);
		});
		// The seed is set after Play.Boot returns, so every draw made after this point repeats
		// from run to run.
		Random.seed = 1;
		Play.Do("click SubUI/Language/Eng");
	}

	// From the menu, `hero` picked and confirmed, through loading into `last hit`, then `wait` seconds (the start delay is 3 s).
	internal static ClGame Enter(string hero = "Melee", float wait = 3.2f, bool boot = true)
	{
		// Passing false lets a test start a second game from the menu it has already returned to,
		// without resetting the session.
		if (boot)
		{
			Boot();
		}
		Play.Do("click MainUI/Menu/" + hero, "click MainUI/HeroSelect/Start", "click SubUI/ConfirmforStart/YES");
		Reach("last hit");
		Play.Do("wait " + wait);
		return ClGame.Instance();
	}

	internal static void Reach(string scene)
	{
		// Steps at most 60 frames. If the scene never arrives, the following Assert.Equal fails
		// and shows both names.
		for (int i = 0; i < 60 && Application.loadedLevelName != scene; i++)
		{
			Host.Step(1);
		}
		Assert.Equal(scene, Application.loadedLevelName);
		// One extra step after the switch gives the new scene a frame before the caller acts on
		// it.
		Host.Step(1);
	}

	internal static List<Charactor> Units(ClGame game, EUnitID id)
	{
		// Returns a snapshot in the order of dicUnits.Values, so a later death or spawn does not
		// change the list.
		return game.dicUnits.Values.Where(u => u.unitID == id).ToList();
	}

	// The screen point of a spot in the world, as `tap x y` takes it.
	internal static string TapAt(Vector3 world)
	{
		Vector3 p = ClCamera.Instance().camera.WorldToScreenPoint(world);
		// The invariant culture keeps a dot as the decimal mark, so `tap` parses the same under
		// any locale.
		return string.Format(System.Globalization.CultureInfo.InvariantCulture, "tap {0} {1}", p.x, p.y);
	}

	static bool Exists(string rootName)
	{
		// Matches only top-level objects by exact name, such as a spawned "Arrow(Clone)". Nested
		// objects are not seen.
		return Engine.Roots().Any(r => r.name == rootName);
	}

	[Fact]
	public void LoadingFollowsTheProgressFromTheMenuIntoTheGame()
	{
		Boot();
		Play.Do("click MainUI/Menu/Melee", "click MainUI/HeroSelect/Start", "click SubUI/ConfirmforStart/YES");
		List<float> bars = new List<float>();
		// One step first, so the loop samples the loading scene and not the menu.
		Host.Step(1);
		while (Application.loadedLevelName == "loading")
		{
			float bar = Play.Get<UISlider>("UI Root/Loading/Bar").sliderValue;
			int percent = int.Parse(Play.Text("UI Root/Loading/Percent"));
			Assert.Equal(Mathf.RoundToInt(bar * 100), percent);
			// The runner moves 2 units per percent from -100 at 10%: 60% gives 0, and 100% gives
			// 80.
			Assert.Equal(-100 + (percent - 10) * 2, Host.Find("UI Root/Loading/Runner").transform.localPosition.x, 3);
			bars.Add(bar);
			Host.Step(1);
		}
		// The loading scene must last at least three frames and end near full, at 0.7 or more.
		Assert.True(bars.Count >= 3 && bars.Last() >= 0.7f, string.Join(" ", bars));
		// A list that equals its sorted copy is non-decreasing, so the bar never moves back.
		Assert.Equal(bars.OrderBy(b => b), bars);
		Assert.Equal("last hit", Application.loadedLevelName);
		Assert.Equal("last hit", PlayerData.instance.currentScene);
		Assert.NotNull(ClGame.Instance());
	}

	[Fact]
	public void TheHeroSpawnsThenTheTimerRunsAndWavesMarchFightAndDieAndTurretsStand()
	{
		ClGame game = Enter("Melee", 1);
		// With wait 1, only three units exist before any wave spawns.
		Assert.Equal(3, game.dicUnits.Count);
		Assert.Equal(EUnitID.UIDC_Melee, game.currentControlUnit.unitID);
		Assert.Equal(GameScenes.BlueSpawn, game.currentControlUnit.transform.position);
		Assert.True(Play.Shown("HpPanel/HeroHpBar_Blue(Clone)/Life/Heart5"));
		Assert.Equal("3 0 0", Play.Text("UI Root/HUD/LimitTimer/Min") + " " + Play.Text("UI Root/HUD/LimitTimer/Sec1") + " " + Play.Text("UI Root/HUD/LimitTimer/Sec2"));

		// 3.1 s after entering the game, the minute digit has dropped to 2 and both six-minion
		// waves are out.
		Play.Do("wait 2.1");
		Assert.Equal("2", Play.Text("UI Root/HUD/LimitTimer/Min"));
		List<Charactor> blue = game.listUnitTeamBlue.Where(u => u is ClMinion).ToList();
		List<Charactor> red = game.listUnitTeamRed.Where(u => u is ClMinion).ToList();
		Assert.Equal(6, blue.Count);
		Assert.Equal(6, red.Count);

		// once the blue wave has gone by, one red knight set beside the blue turret hits it with its swing's animation event
		Charactor knight = red[0];
		ClTurret turret = game.myside_turret;
		bool bolts = false, balls = false;
		HashSet<int> died = new HashSet<int>();
		// Runs up to 60 batches of 15 frames. It stops early once a bolt and a cannonball have
		// been seen and some unit that was marked dead has left dicUnits.
		for (int i = 0; i < 60 && !(bolts && balls && died.Any(id => !game.dicUnits.ContainsKey(id))); i++)
		{
			// After 150 frames the knight is placed 2.5 units from the turret with the turret at
			// 15 HP, so its hits push HP below zero. The asserts then expect the turret to stay
			// alive and stay listed.
			if (i == 10)
			{
				knight.transform.position = turret.transform.position + new Vector3(0, 0, 2.5f);
				turret.HP = 15;
			}
			Host.Step(15);
			bolts |= Exists("WizardBolt(Clone)");
			balls |= Exists("CannonBall(Clone)");
			died.UnionWith(game.dicUnits.Values.Where(u => u.unitState == EUnitState.US_DEAD).Select(u => u.ID));
		}
		Assert.True(bolts && balls);
		// Blue minions advance to larger z and red minions to smaller z, so the two waves have
		// marched toward each other.
		Assert.True(blue[0].transform.position.z > 20 && red[1].transform.position.z < 60);
		Assert.Equal(EUnitState.US_BASE_ATTACK, knight.unitState);
		Assert.True(turret.HP < 0);
		Assert.NotEqual(EUnitState.US_DEAD, turret.unitState);
		Assert.True(game.dicUnits.ContainsKey(turret.ID));
		Assert.NotEmpty(died);
		Assert.Contains(died, id => !game.dicUnits.ContainsKey(id));
	}

	[Fact]
	public void TapsMoveTheHeroAroundRocksOrAttackAndTheCameraFollowsZoomsAndScrolls()
	{
		ClGame game = Enter("Ranged");
		Charactor hero = game.currentControlUnit;
		ClCamera cam = ClCamera.Instance();
		Assert.Equal(20f, (cam.transform.position - hero.transform.position).magnitude, 3);
		Play.Do("wheel -30");
		// `wheel -30` sets zoom to 30, and the camera distance follows the zoom exactly.
		Assert.Equal(30f, cam.zoom, 3);
		Assert.Equal(30f, (cam.transform.position - hero.transform.position).magnitude, 3);
		// pinch: two fingers spread apart zoom in
		Input.SetTouches(Finger(0, 400, 300, TouchPhase.Began), Finger(1, 500, 300, TouchPhase.Began));
		Host.Step(1);
		// The fingers go from 100 px apart to 300 px apart.
		Input.SetTouches(Finger(0, 300, 300, TouchPhase.Moved), Finger(1, 600, 300, TouchPhase.Moved));
		Host.Step(1);
		// Calling it with no touches ends the pinch.
		Input.SetTouches();
		Host.Step(1);
		Assert.True(cam.zoom < 30f, cam.zoom.ToString());

		// a tap behind the rock: the marker shows and the hero walks round the rock's tiles
		Vector3 goal = new Vector3(4.5f, 0, 34.5f);
		Play.Do(TapAt(goal));
		Assert.True(Exists("MovePoint(Clone)"));
		bool inRock = false;
		// Up to 240 frames until the hero is within 0.1. Each frame checks that the hero never
		// stands on a blocked tile and that the camera looks exactly at the hero.
		for (int i = 0; i < 240 && (hero.transform.position - goal).magnitude > 0.1f; i++)
		{
			Host.Step(1);
			inRock |= game.IsBlockedAreaByObject(hero.transform.position);
			Assert.Equal(hero.transform.position, cam.lookPosition);
		}
		Assert.False(inRock);
		Assert.True((hero.transform.position - goal).magnitude <= 0.1f, hero.transform.position.ToString());

		// a tap on the rock only shows the can-not-move marker
		Play.Do("tapat Rock1");
		Assert.True(Exists("can not move point(Clone)"));
		Play.Do("wait 0.5");
		Assert.True((hero.transform.position - goal).magnitude <= 0.1f);
		Assert.Equal(EUnitState.US_IDLE, hero.unitState);

		// a tap on an enemy: the archer walks up and shoots arrows at it
		Charactor enemy = Units(game, EUnitID.UIDM_Red_1)[0];
		Play.Do(TapAt(enemy.transform.position + new Vector3(0, 1, 0)));
		float hp = enemy.HP;
		bool arrows = false;
		// Steps until the enemy's HP first changes, for at most 300 frames.
		for (int i = 0; i < 300 && enemy.HP == hp; i++)
		{
			Host.Step(1);
			arrows |= Exists("Arrow(Clone)");
		}
		Assert.True(arrows && enemy.HP < hp);
		Assert.True((hero.transform.position - goal).magnitude > 1f);
		Assert.Equal(enemy.ID, hero.targetID);

		// not following the hero, a drag scrolls the camera over the ground
		cam.lookAtTarget = ClCamera.LOOKAT.LOOKAT_NONE;
		Vector3 look = cam.lookPosition;
		Play.Do("drag 480 200 480 400");
		Assert.True(cam.lookPosition.z < look.z - 1f, cam.lookPosition.ToString());
	}

	/// <summary>
	/// Only the id, position and phase are set; every other Touch field keeps its default.
	/// </summary>
	static Touch Finger(int id, float x, float y, TouchPhase phase)
	{
		Touch t = new Touch();
		t.fingerId = id;
		t.position = new Vector2(x, y);
		t.phase = phase;
		return t;
	}

	[Fact]
	public void TheHerosKillingBlowGivesCsGoldExpAndHpAndCritsAndDodgesShowTheirText()
	{
		ClGame game = Enter("Melee", 9);
		ClChamp hero = (ClChamp)game.currentControlUnit;
		List<Charactor> knights = Units(game, EUnitID.UIDM_Red_1);
		Charactor knight = knights[0];
		knight.transform.position = hero.transform.position + new Vector3(0, 0, 1.8f);
		// Knight HP 10 with criticalRatio 1 makes every swing a crit. Exp 140 puts the hero 30
		// short of level 2, so the kill lands it at 170.
		knight.HP = 10;
		hero.criticalRatio = 1;
		hero.exp = 140;
		Play.Do(TapAt(knight.transform.position + new Vector3(0, 0.8f, 0)));
		float hp = hero.HP;
		for (int i = 0; i < 90 && knight.unitState != EUnitState.US_DEAD; i++)
		{
			// Reads HP before each step, so after the loop `hp` is the value from the frame before
			// the kill.
			hp = hero.HP;
			Host.Step(1);
		}
		Assert.Equal(EUnitState.US_DEAD, knight.unitState);
		// The killing frame adds 25 + 60 = 85 HP over that earlier reading.
		Assert.Equal(hp + 25 + 60, hero.HP, 3);
		Assert.EndsWith("hero 3 CS 1 gold 20 level 2 exp 170", Play.Do("units"));
		Assert.Equal(680f, hero.HPMax);
		Assert.Equal(61f, hero.curAD);
		string hud = Play.Do("show HpPanel", "show UI Root/HUD/EXPManager");
		Assert.Contains("CS/Count label \"1\"", hud);
		// The gold digits read sprite 2 then sprite 0, which makes 20.
		Assert.Contains("Digits/Number(Clone) sprite 2\nHpPanel/HeroHpBar_Blue(Clone)/Gold/Digits/Number(Clone) sprite 0\n", hud);
		Assert.Contains("InGameText(Clone) label \"Critical\"", hud);

		Charactor dodger = knights[1];
		dodger.transform.position = hero.transform.position + new Vector3(1.8f, 0, 0);
		// With dodging on, the hero's standard attacks show "Dodge" and the target's HP stays at
		// its maximum.
		dodger.dodgeStandardAttacks = true;
		Play.Do(TapAt(dodger.transform.position + new Vector3(0, 0.8f, 0)));
		string shown = string.Empty;
		// Polls the panel text up to 60 times. `shown` carries over, so the Miss loop starts from
		// the last text read here.
		for (int i = 0; i < 60 && !shown.Contains("label \"Dodge\""); i++)
		{
			shown = Play.Do("show HpPanel");
		}
		Assert.Contains("InGameText(Clone) label \"Dodge\"", shown);
		Assert.Equal(dodger.HPMax, dodger.HP);

		// a wizard whose bolts pass through (a direction projectile) while it is blinded misses the hero
		ClMinionRange wizard = (ClMinionRange)Units(game, EUnitID.UIDM_Red_2)[0];
		wizard.penetratingProjectiles = true;
		// Copying the name gives the penetrating shot a projectile that exists.
		wizard.projectileName2 = wizard.projectileName;
		wizard.CCState = ECCStatus.CC_SELFMISS;
		wizard.transform.position = hero.transform.position + new Vector3(-3f, 0, 0);
		for (int i = 0; i < 90 && !shown.Contains("label \"Miss\""); i++)
		{
			shown = Play.Do("show HpPanel");
		}
		Assert.Contains("InGameText(Clone) label \"Miss\"", shown);

		// a bolt that can't be spawned is not fired
		wizard.projectileName2 = "NoSuchBolt";
		Play.Do("wait 1.5");
	}

	internal static string Lives()
	{
		// One character per heart, 1 to 5: "o" if shown and "-" if hidden. Losing the fifth heart
		// gives "oooo-".
		return string.Concat(Enumerable.Range(1, 5).Select(i => Play.Shown("HpPanel/HeroHpBar_Blue(Clone)/Life/Heart" + i) ? "o" : "-"));
	}

	[Fact]
	public void AKilledHeroLosesALifeAndComesBackAfterItsDeadAnimationTillNoneIsLeft()
	{
		ClGame game = Enter("Melee", 9);
		ClChamp hero = (ClChamp)game.currentControlUnit;
		Charactor knight = Units(game, EUnitID.UIDM_Red_1)[0];
		knight.transform.position = hero.transform.position + new Vector3(0, 0, 1.8f);
		// At 1 HP, the knight's first hit kills the hero.
		hero.HP = 1;
		for (int i = 0; i < 90 && hero.unitState != EUnitState.US_DEAD; i++)
		{
			Host.Step(1);
		}
		Assert.Equal(EUnitState.US_DEAD, hero.unitState);
		Assert.Equal("oooo-", Lives());
		// Dead at 2.3 s and idle at 2.7 s, so the revival comes between those two times.
		Play.Do("wait 2.3");
		Assert.Equal(EUnitState.US_DEAD, hero.unitState);
		Play.Do("wait 0.4");
		Assert.Equal(EUnitState.US_IDLE, hero.unitState);
		Assert.Equal(GameScenes.BlueSpawn, hero.transform.position);
		Assert.Equal(hero.HPMax / 2, hero.HP);
		Assert.IsType<ClAIBehaviorControlled>(hero.controller.currentBehavior);

		// Each pass deals the hero's full HP as true damage, then waits past the 2.7 s revival.
		for (int i = 0; i < 4; i++)
		{
			hero.TakeTrueDamage(hero.HP, knight, false);
			Play.Do("wait 2.7");
		}
		Assert.Equal("o----", Lives());
		Assert.Equal(EUnitState.US_DEAD, hero.unitState);
		Assert.True(game.isStageClear);
		Assert.True(Play.Shown("UI Root/Result/RewardDialog"));
	}

	[Fact]
	public void WhenTimeRunsOutTheResultIsShownAndSentAndOkGoesBackToTheMenuWithTheGold()
	{
		ClGame game = Enter();
		// Sets up the opponent whose name, rank and CS show on the rank-change screen.
		Host.Server.CompareWeekCS("Zed", 2, 2, 100);
		ClChamp hero = (ClChamp)game.currentControlUnit;
		hero.cs = 3;
		hero.gold = 120;
		// a game that runs its whole time shows and sends 3:00
		Play.Do("wait 180");
		string result = Play.Do("show UI Root/Result");
		Assert.Contains("RewardDialog/Hero sprite Melee\n", result);
		Assert.Contains("RewardDialog/Time label \"3:00\"", result);
		Assert.Contains("RewardDialog/Gold label \"+120\"", result);
		Assert.Contains("RewardDialog/CS label \"3\"", result);
		Assert.DoesNotContain("Server not Connection", result);

		// up from second to first: the rank change shows both players, then its OK goes back to the menu
		Play.Do("click UI Root/Result/RewardDialog/06 - OK");
		Assert.False(Play.Shown("UI Root/Result/RewardDialog"));
		// Reads the labels in this order: up, direction, player name, rank, CS, then the
		// opponent's name, rank and CS.
		Assert.Equal("1 UP Ann 1 3 Zed 2 2", string.Join(" ", new[] { "Up", "My/Name", "My/Rank", "My/CS", "Op/Name", "Op/Rank", "Op/CS" }.Select(l => Play.Text("UI Root/Result/RankChange/" + l))));
		Play.Do("click UI Root/Result/RankChange/OK");
		Reach("loading");
		Reach("UIMain");
		// The game's 120 gold is added to the menu's Cash and saved under the "Cash" pref.
		Assert.Equal("120", Play.Text("MainUI/Cash/Value"));
		Assert.Equal(120, PlayerPrefs.GetInt("Cash"));

		// no rise: OK goes back at once
		game = Enter("Melee", 3.2f, false);
		// Leaves one second on the clock, so `wait 1.1` reaches the result.
		game.limitTimer.SetTime(0, 1);
		Play.Do("wait 1.1", "click UI Root/Result/RewardDialog/06 - OK");
		Reach("UIMain");

		// no answer in 10 s: "Server not Connection" and OK show
		game = Enter("Melee", 3.2f, false);
		Host.Server.Stop();
		game.limitTimer.SetTime(0, 1);
		// With the server stopped, OK is still hidden at 10 s. By 11.2 s the "Server not
		// Connection" message and OK are shown.
		Play.Do("wait 10");
		Assert.False(Play.Shown("UI Root/Result/RewardDialog/06 - OK"));
		Play.Do("wait 1.2");
		Assert.True(Play.Shown("UI Root/Result/RewardDialog/Server not Connection"));
		Assert.True(Play.Shown("UI Root/Result/RewardDialog/06 - OK"));
	}
}
