using System;
using System.Linq;
using UnityEngine;
using Xunit;

// The game scene's UI jobs, played through the player's `last hit` scene as a user would.
public class InGameUiTests
{
	const string Hud = "UI Root/HUD/";

	// A returning player (nickname, how-to-play seen) starts a game with the warrior; `editor` gives the game scene
	// editor mode, as the player's --editor does.
	static ClGame Game(bool editor = false, Action saved = null)
	{
		Play.Boot(null, () =>
		{
			PlayerPrefs.SetString("nickname", "Ann");
			PlayerPrefs.SetInt("see_firsthowtoplay", 1);
			saved?.Invoke();
		});
		GameScenes.EditorMode = editor;
		Play.Do("click SubUI/Language/Eng", "click MainUI/Menu/Melee", "click MainUI/HeroSelect/Start", "click SubUI/ConfirmforStart/YES", "wait 1.5");
		Assert.Equal("last hit", Application.loadedLevelName);
		return ClGame.Instance();
	}

	static ClChamp Hero
	{
		get { return (ClChamp)ClGame.Instance().currentControlUnit; }
	}

	// "tap x y" on the screen point where the main camera sees `world`.
	static string Tap(Vector3 world)
	{
		Vector3 p = Camera.main.WorldToScreenPoint(world);
		return FormattableString.Invariant($"tap {p.x:0.#} {p.y:0.#}");
	}

	static string Q(string path)
	{
		return "\"" + Hud + path + "\"";
	}

	//==========================================================
	// Options
	//==========================================================
	[Fact]
	public void OptionsPauseTheGameSwitchTheirLabelsResumeSavesAndQuitGoesToTheMenu()
	{
		ClGame game = Game();
		Play.Do("wait 3");
		Vector3 minion = game.listUnitTeamRed.Last().transform.position;
		Play.Do("click " + Q("OptionButton"), "wait 1");
		Assert.True(Play.Shown(Hud + "Option"));
		Assert.Equal(0f, Time.timeScale);
		Assert.Equal(minion, game.listUnitTeamRed.Last().transform.position);

		Play.Do("click " + Q("Option/BGM"), "click " + Q("Option/Effect"), "click " + Q("Option/Vibrate"));
		Assert.Equal("OFF OFF ON", string.Join(" ", Play.Text(Hud + "Option/BgmVal"), Play.Text(Hud + "Option/EffectVal"), Play.Text(Hud + "Option/VibrateVal")));
		Play.Do("click " + Q("Option/Resume"), "wait 1");
		Assert.False(Play.Shown(Hud + "Option"));
		Assert.Equal(1f, Time.timeScale);
		Assert.NotEqual(minion, game.listUnitTeamRed.Last().transform.position);
		Assert.Equal("0 0", string.Join(" ", PlayerPrefs.GetInt("bBgm"), PlayerPrefs.GetInt("bEffectSound")));

		Play.Do("click " + Q("OptionButton"), "click " + Q("Option/Quit"), "wait 0.5");
		Assert.Equal("UIMain", Application.loadedLevelName);
		Assert.Equal(1f, Time.timeScale);
	}

	// Effects off (saved, or switched in the panel) play the hero's steps and the minions' bolts at volume 0; on, at 1.
	[Fact]
	public void WithEffectsOffUnitsAndProjectilesPlaySilently()
	{
		foreach (bool on in new[] { false, true })
		{
			Game(false, () => PlayerPrefs.SetInt("bEffectSound", on ? 0 : 1));
			Assert.Equal(on ? "OFF" : "ON", Play.Text(Hud + "Option/EffectVal"));
			Play.Do("click " + Q("OptionButton"), "click " + Q("Option/Effect"), "click " + Q("Option/Resume"), "wait 2");
			Play.Do(Tap(new Vector3(12, 0, 24)), "wait 1");
			AudioSource steps = Hero.audio;
			Assert.True(steps.playCount > 0);
			Assert.Equal(on ? 1f : 0f, steps.volume);

			ClProjectile bolt = null;
			for (int i = 0; i < 300 && bolt == null; i++)
			{
				Host.Step(1);
				bolt = Engine.Roots().Select(r => r.GetComponent<ClProjectile>()).FirstOrDefault(p => p != null);
			}
			Host.Step(1);
			Assert.NotNull(bolt);
			Assert.Equal(on ? 1f : 0f, bolt.audio.volume);
		}
	}

	//==========================================================
	// In-game store
	//==========================================================
	[Fact]
	public void ThePotionShowsItsPriceAndBuyingTakesTheGoldAndBringsALifeBack()
	{
		Game();
		Hero.gold = 250;
		LifeManager lives = ((HeroHpBarManager)Hero.unitHpBarManager).Life_Man;
		lives.ReduceLife();
		Assert.False(Play.Shown("HpPanel/HeroHpBar_Blue(Clone)/Life/Heart5"));

		Play.Do("click " + Q("EquipmentSlot"), "click " + Q("InStore/Store/Potion"));
		Assert.Equal("Potion", Play.Get<UISprite>(Hud + "InStore/Store/Icon").spriteName);
		Assert.Equal(1f, Play.Get<UISprite>(Hud + "InStore/Store/Icon").alpha);
		Assert.EndsWith("Price : 200", Play.Text(Hud + "InStore/Store/Desc"));
		Play.Do("click " + Q("InStore/Store/Buy"));
		Assert.Equal(50f, Hero.gold);
		Assert.Equal("50", string.Concat(Host.Find("HpPanel/HeroHpBar_Blue(Clone)/Gold/Digits").GetComponentsInChildren<UISprite>().Select(s => s.spriteName)));
		Assert.Equal(4, lives.currentLife);
		Assert.True(Play.Shown("HpPanel/HeroHpBar_Blue(Clone)/Life/Heart5"));
		Assert.False(Play.Shown(Hud + "InStore/Store"));
	}

	// Buy shows only with the price in gold and a life lost; Sell never; Close clears the pick.
	[Fact]
	public void TheBuyButtonNeedsThePriceInGoldAndALostLife()
	{
		Game();
		LifeManager lives = ((HeroHpBarManager)Hero.unitHpBarManager).Life_Man;
		Func<float, bool> buyShown = gold =>
		{
			Hero.gold = gold;
			Play.Do("click " + Q("EquipmentSlot"), "click " + Q("InStore/Store/Potion"));
			Assert.False(Play.Shown(Hud + "InStore/Store/Sell"));
			return Play.Shown(Hud + "InStore/Store/Buy");
		};
		Assert.False(buyShown(200));
		lives.ReduceLife();
		Assert.False(buyShown(199));
		Assert.True(buyShown(200));
		Play.Do("click " + Q("InStore/Store/Close"));
		Assert.False(Play.Shown(Hud + "InStore/Store"));
		Assert.Equal(0f, Play.Get<UISprite>(Hud + "InStore/Store/Icon").alpha);
		Assert.Equal(string.Empty, Play.Text(Hud + "InStore/Store/Desc"));
		Assert.Equal(3, lives.currentLife);
	}

	//==========================================================
	// HUD and bars
	//==========================================================
	// The hero (landing criticals) fights a red knight: its bar rides over it and shrinks, the "Critical" texts rise
	// over it (on screen) and fade, and the last hit fills the EXP bar to 30 of the 150 the level needs.
	[Fact]
	public void BarsFollowTheFightTextsRiseAndFadeAndTheLastHitFillsTheExpBar()
	{
		ClGame game = Game();
		Camera ui = Host.Find("UI Root/Camera").GetComponent<Camera>();
		Play.Do("wait 2");
		Hero.criticalRatio = 1f;
		Charactor red = game.listUnitTeamRed.First(u => u.unitType == EUnitType.UT_MINION);
		Transform bar = red.unitHpBarManager.transform;
		Play.Do(Tap(red.transform.position + new Vector3(0, 0.8f, 0)));
		UILabel text = null, first = null;
		float rise = 0f, alpha = 1f, faded = 1f;
		for (int i = 0; i < 600 && !red.IsDead(); i++)
		{
			Host.Step(1);
			Vector3 seen = Camera.main.WorldToViewportPoint(red.transform.position + new Vector3(0, red.unitHeight + 0.7f, 0));
			Vector3 shown = ui.WorldToViewportPoint(bar.position);
			Assert.True(Math.Abs(seen.x - shown.x) < 0.02f && Math.Abs(seen.y - shown.y) < 0.02f, seen + " " + shown);
			if (!red.IsDead())
			{
				Assert.Equal(red.HP / red.HPMax, bar.GetComponent<UISlider>().sliderValue, 3);
			}
			if (text)
			{
				Assert.Equal("Critical", text.text);
				Assert.True(text.transform.position.y - bar.position.y > rise && text.alpha <= alpha);
				Assert.True(ui.WorldToViewportPoint(text.transform.position).y < 1f);
			}
			else
			{
				text = Host.Find("HpPanel/Texts/InGameText(Clone)")?.GetComponent<UILabel>();
				first = first ?? text;
			}
			if (text)
			{
				rise = text.transform.position.y - bar.position.y;
				alpha = text.alpha;
				faded = Math.Min(faded, alpha);
			}
		}
		Assert.True(red.IsDead());
		Assert.True(faded < 0.1f);
		Play.Do("wait 1");
		Assert.NotNull(first);
		Assert.False(first);
		Assert.False(bar);
		Assert.Equal(0.2f, Play.Get<UISlider>(Hud + "EXPManager/EXP").sliderValue, 3);
	}

	// A hit on the hero drops the HUD bar at once with a white flash and the damaged material for a moment, while the
	// damage bar trails; a heal raises it back. Only a hit on the blue turret shows the red screen.
	[Fact]
	public void TheHeroBarDropsWithAFlashAndTheBlueTurretsHitShowsTheRedScreen()
	{
		ClGame game = Game();
		Play.Do("wait 2");
		UISlider hp = Play.Get<UISlider>(Hud + "HeroHpBar/HP"), damage = Play.Get<UISlider>(Hud + "HeroHpBar/Damage");
		SkinnedMeshRenderer body = Hero.GetComponentInChildren<SkinnedMeshRenderer>();
		Charactor red = game.listUnitTeamRed.First(u => u.unitType == EUnitType.UT_MINION);
		Assert.Equal(0.5f, hp.sliderValue, 3);

		Hero.TakePhysicalDamage(150f, red, true);
		Host.Step(1);
		float dropped = Hero.HP / Hero.HPMax;
		Assert.Equal(dropped, hp.sliderValue, 3);
		Assert.True(damage.sliderValue > dropped + 0.05f);
		Assert.True(Play.Shown(Hud + "HeroHpBar/whiteeffect"));
		Assert.Same(Hero._default_damaged, body.sharedMaterial);
		Play.Do("wait 0.5");
		Assert.False(Play.Shown(Hud + "HeroHpBar/whiteeffect"));
		Assert.Same(Hero._default_default, body.sharedMaterial);
		Assert.True(damage.sliderValue < 0.5f && damage.sliderValue > dropped);
		Assert.False(Play.Shown(Hud + "RedScreen"));

		Hero.RecoverHp(200f, true);
		Host.Step(1);
		float healed = Hero.HP / Hero.HPMax;
		Assert.Equal(healed, damage.sliderValue, 3);
		float low = hp.sliderValue;
		Assert.True(low < healed);
		Play.Do("wait 2");
		Assert.True(hp.sliderValue > (low + healed) / 2 && hp.sliderValue < healed);

		game.otherside_turret.TakePhysicalDamage(30f, Hero, true);
		Host.Step(1);
		Assert.False(Play.Shown(Hud + "RedScreen"));
		game.myside_turret.TakePhysicalDamage(30f, red, true);
		Host.Step(1);
		Assert.True(Play.Shown(Hud + "RedScreen"));
		Play.Do("wait 0.5");
		Assert.False(Play.Shown(Hud + "RedScreen"));
	}

	// Bars of minions under 200 HP max are narrowed in proportion; bigger ones keep the bar's width.
	[Fact]
	public void ASmallerHpMaxGivesAShorterMinionBar()
	{
		ClGame game = Game();
		((GameObject)Resources.Load("character/minion/wizard minion P")).GetComponent<Charactor>().HPMax = 100f;
		Play.Do("wait 2");
		Func<EUnitID, Vector3> scale = id => game.listUnitTeamRed.First(u => u.unitID == id).unitHpBarManager.transform.localScale;
		Vector3 full = scale(EUnitID.UIDM_Red_1);
		Assert.Equal(full.x, full.y);
		Assert.Equal(full, scale(EUnitID.UIDM_Red_3));
		Assert.Equal(new Vector3(full.x * 0.5f, full.y, full.z), scale(EUnitID.UIDM_Red_2));
	}

	// Each unit's icon sits where the unit stands on the 150 px map (blue turret low, red turret high); when the
	// camera turns 30 degrees the icons turn with it around the map, themselves upright.
	[Fact]
	public void MinimapIconsFollowTheirUnitsAndTurnWithTheCamera()
	{
		ClGame game = Game();
		Play.Do("wait 3");
		Transform pivot = Host.Find(Hud + "Minimap/MinimapPivot").transform;
		Transform[] icons = pivot.GetComponentsInChildren<PositionToMinimapPos>().Select(c => c.transform).ToArray();
		Func<Transform, Vector3> onMap = t => pivot.localPosition + pivot.localRotation * t.localPosition;
		Func<Charactor, Transform> iconOf = u => icons.FirstOrDefault(t => (onMap(t) - new Vector3(-76 + (u.transform.position.x / 24 - 0.5f) * 150, 76 + (u.transform.position.z / 80 - 0.5f) * 150, 0)).magnitude < 2f);
		Assert.Equal(game.dicUnits.Count, icons.Length);
		Assert.All(game.dicUnits.Values, u => Assert.NotNull(iconOf(u)));

		Transform blue = iconOf(game.myside_turret), red = iconOf(game.otherside_turret);
		Vector3 before = onMap(red) - onMap(blue);
		ClCamera.Instance().rotAngle = 30f;
		Play.Do("wait 0.2");
		Vector3 after = onMap(red) - onMap(blue);
		Assert.Equal(before.magnitude, after.magnitude, 2);
		Assert.Equal(30.0, Math.Abs(Math.Atan2(after.y, after.x) - Math.Atan2(before.y, before.x)) * 180 / Math.PI, 1);
		Assert.Equal(0f, (pivot.localRotation * blue.localRotation).eulerAngles.z, 1);
	}

	//==========================================================
	// Editor mode
	//==========================================================
	[Fact]
	public void InEditorModeShiftAndATapSwitchABlockingTileThatPathsGoAround()
	{
		ClGame game = Game(true);
		Play.Do("wait 2");
		Play.Do("shift", Tap(new Vector3(12.5f, 0, 18.5f)));
		Assert.True(game.IsBlockedAreaByObject(new Vector3(12.5f, 0, 18.5f)));
		Play.Do(Tap(new Vector3(12.5f, 0, 18.5f)));
		Assert.False(game.IsBlockedAreaByObject(new Vector3(12.5f, 0, 18.5f)));
		for (int x = 8; x <= 16; x++)
		{
			Play.Do(Tap(new Vector3(x + 0.5f, 0, 18.5f)));
		}
		Play.Do("shift up", Tap(new Vector3(12.5f, 0, 23.5f)));
		float farthest = 0f;
		for (int i = 0; i < 150; i++)
		{
			Host.Step(1);
			Vector3 p = Hero.transform.position;
			Assert.False(game.IsBlockedAreaByObject(p), "hero on a blocked tile at " + p);
			farthest = Math.Max(farthest, Math.Abs(p.x - 12.5f));
		}
		Assert.True(farthest > 4f);
		Assert.True((Hero.transform.position - new Vector3(12.5f, 0, 23.5f)).magnitude < 1.5f, "hero at " + Hero.transform.position);
	}

	// With shift held, a tap switches the tile under it unless it falls on a band the editor's panels cover: 170 px on
	// the right (255 while placing minions), 40 px at the top and bottom, and 150 px on the left in the ETC mode.
	[Fact]
	public void InEditorModeTapsOnTheEditorBandsAreIgnored()
	{
		ClGame game = Game(true);
		Play.Do("wait 2", "shift");
		Func<float, float, bool> switches = (x, y) =>
		{
			RaycastHit hit;
			Assert.True(Physics.Raycast(Camera.main.ScreenPointToRay(new Vector3(x, y, 0)), out hit, Mathf.Infinity, 1 << 20));
			bool before = game.IsBlockedAreaByObject(hit.point);
			Play.Do(FormattableString.Invariant($"tap {x} {y}"));
			return game.IsBlockedAreaByObject(hit.point) != before;
		};
		Assert.False(switches(791, 320));
		Assert.True(switches(789, 320));
		Assert.False(switches(480, 39));
		Assert.True(switches(480, 41));
		Assert.False(switches(480, 601));
		Assert.True(switches(480, 599));
		game.editorTBUnitType = UNIT_TYPE.MINION;
		Assert.False(switches(706, 320));
		Assert.True(switches(704, 320));
		Assert.True(switches(149, 320));
		game.editorTBMode = ClGame.EDITOR_MODE.ETC;
		Assert.False(switches(149, 200));
		Assert.True(switches(151, 200));
	}
}
