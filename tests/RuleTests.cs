using System.Collections.Generic;
using UnityEngine;
using Xunit;

// The rules the game's jobs rest on, in a running `last hit` scene entered from the menu.
public class RuleTests
{
	static ClAIBehavior Child(Charactor unit)
	{
		return unit.controller.currentBehavior.child;
	}

	[Fact]
	public void DamageIsCutByArmourAndResistRaisedBelowZeroDoubledByCritsAndStopsAtTheHpLeft()
	{
		ClGame game = GameTests.Enter("Melee", 9);
		ClChamp hero = (ClChamp)game.currentControlUnit;
		List<Charactor> knights = GameTests.Units(game, EUnitID.UIDM_Red_1);
		Charactor turret = game.otherside_turret;
		// armour 40: 100/140
		Assert.Equal(100f, turret.TakePhysicalDamage(140, hero, false), 3);
		// penetration 60 leaves -20: 2 - 100/120
		hero.curArmorPen = 60;
		Assert.Equal(120f * (2 - 100f / 120), turret.TakePhysicalDamage(120, hero, false), 3);
		// magic resist 50: 100/150
		turret.curMR = 50;
		Assert.Equal(100f, turret.TakeMagicalDamage(150, hero, false), 3);
		// a blow beyond the HP left (armour 10) counts only that HP
		Charactor knight = knights[0];
		hero.curArmorPen = 0;
		knight.HP = 30;
		Assert.Equal(50f, knight.TakePhysicalDamage(55, hero, false), 3);
		Assert.Equal(30, knight.lastHitPoint);
		Assert.Equal(0f, knight.HP);
		Assert.Equal(EUnitState.US_DEAD, knight.unitState);

		// a critical swing of the hero deals twice its AD (58) through the armour
		Charactor other = knights[1];
		other.transform.position = hero.transform.position + new Vector3(0, 0, 1.8f);
		hero.criticalRatio = 1;
		Play.Do(GameTests.TapAt(other.transform.position + new Vector3(0, 0.8f, 0)));
		for (int i = 0; i < 90 && other.HP == other.HPMax; i++)
		{
			Host.Step(1);
		}
		Assert.Equal(116f * 100 / 110, other.HPMax - other.HP, 3);
	}

	[Fact]
	public void OnlyTheHerosKillingBlowOnAnEnemyMinionIsRewarded()
	{
		ClGame game = GameTests.Enter("Melee", 9);
		ClChamp hero = (ClChamp)game.currentControlUnit;
		List<Charactor> red = GameTests.Units(game, EUnitID.UIDM_Red_1);
		List<Charactor> blue = GameTests.Units(game, EUnitID.UIDM_Blue_1);
		// hit by the hero, finished by a blue minion
		red[0].TakeTrueDamage(50, hero, false);
		red[0].TakeTrueDamage(1000, blue[0], false);
		// an ally minion killed by the hero
		blue[1].TakeTrueDamage(1000, hero, false);
		Assert.EndsWith("CS 0 gold 0 level 1 exp 0", Play.Do("units"));
	}

	[Fact]
	public void ADeadUnitStaysDeadThroughTapsAndHitsTillTheHeroComesBackOrTheMinionIsRemoved()
	{
		ClGame game = GameTests.Enter("Melee", 4);
		ClChamp hero = (ClChamp)game.currentControlUnit;
		Charactor knight = GameTests.Units(game, EUnitID.UIDM_Red_1)[0];
		Charactor blue = GameTests.Units(game, EUnitID.UIDM_Blue_1)[0];

		// the hero killed by a knight, then a tap and a hit while it lies there
		Vector3 died = hero.transform.position;
		hero.TakeTrueDamage(hero.HP, knight, false);
		Play.Do(GameTests.TapAt(died + new Vector3(0, 0, 4)), "wait 0.5");
		hero.TakeTrueDamage(10, knight, false);
		Play.Do("wait 1");
		Assert.Equal(EUnitState.US_DEAD, hero.unitState);
		Assert.Equal(died, hero.transform.position);
		Assert.Equal("oooo-", GameTests.Lives());
		Play.Do("wait 1.2");
		Assert.Equal(EUnitState.US_IDLE, hero.unitState);
		Assert.Equal(GameScenes.BlueSpawn, hero.transform.position);
		Assert.Equal("oooo-", GameTests.Lives());

		// a red knight killed by a blue one while walking is removed, and the hero's hit on it after pays nothing
		Assert.IsType<ClAIBehaviorMove>(Child(knight));
		knight.TakeTrueDamage(knight.HP, blue, false);
		Play.Do("wait 0.1");
		knight.TakeTrueDamage(1000, hero, false);
		Play.Do("wait 3");
		Assert.False(game.dicUnits.ContainsKey(knight.ID));
		Assert.EndsWith("CS 0 gold 0 level 1 exp 0", Play.Do("units"));
	}

	[Fact]
	public void RocksTurretsAndUnitsBlockTilesAndOnlyABlockedStraightLineIsQueuedForAPathSearch()
	{
		ClGame game = GameTests.Enter("Melee", 1);
		Charactor hero = game.currentControlUnit;
		Assert.True(game.IsTileBlocked(4, 30, EPathType.PT_BLOCK_STRUCTURE));
		Assert.False(game.IsTileBlocked(12, 30, EPathType.PT_BLOCK_STRUCTURE));
		Assert.True(game.IsTileBlocked(12, 8, EPathType.PT_BLOCK_STRUCTURE));
		Assert.True(game.IsTileBlocked(-1, 30, EPathType.PT_BLOCK_STRUCTURE));
		Assert.True(game.IsTileBlocked(12, 14, EPathType.PT_BLOCK_UNIT));
		Assert.False(game.IsTileBlocked(12, 14, hero, EPathType.PT_BLOCK_UNIT));

		Assert.Equal(REQUEST_PATH_RESULT.RPR_STRAIGHT_PATH_IS_CLEAR, hero.RequestPathToPosition(new Vector3(12, 0, 24)));
		// behind the rock: queued for the search
		Assert.Equal(REQUEST_PATH_RESULT.RPR_REGISTERED, hero.RequestPathToPosition(new Vector3(4.5f, 0, 34.5f)));
		Assert.Contains(hero, game.listSearchRequestUnits);

		// a stunned knight pushed aside takes its block along
		Play.Do("wait 2.5");
		Charactor knight = GameTests.Units(game, EUnitID.UIDM_Red_1)[0];
		knight.CCState = ECCStatus.CC_STUN;
		int x = knight.smallTileIndexX, z = knight.smallTileIndexZ;
		knight.transform.position += new Vector3(6, 0, 0);
		Play.Do("wait 0.1");
		Assert.False(game.IsTileBlocked(x, z, EPathType.PT_BLOCK_UNIT));
		Assert.Equal(knight, game.smallTileInfo[z, x + 6].standingUnit);
	}

	[Fact]
	public void AttackersMoveOnWhenTheTargetDiesApproachAgainWhenItLeavesAndFollowAClick()
	{
		ClGame game = GameTests.Enter("Melee", 9);
		ClChamp hero = (ClChamp)game.currentControlUnit;
		Charactor knight = GameTests.Units(game, EUnitID.UIDM_Red_1)[0];

		// a blue and a red knight alone behind the blue turret fight; the red one dies and the blue one marches on
		Charactor blue = GameTests.Units(game, EUnitID.UIDM_Blue_1)[0];
		Charactor red = GameTests.Units(game, EUnitID.UIDM_Red_1)[1];
		blue.transform.position = new Vector3(22, 0, 4);
		red.transform.position = new Vector3(22, 0, 5.5f);
		Play.Do("wait 0.5");
		Assert.IsType<ClAIBehaviorAttackTarget>(Child(blue));
		Assert.Equal(EUnitState.US_BASE_ATTACK, blue.unitState);
		red.TakeTrueDamage(red.HP, null, false);
		Play.Do("wait 1.1");
		Assert.IsType<ClAIBehaviorMove>(Child(blue));
		Assert.Equal(EUnitState.US_MOVE, blue.unitState);

		// the hero attacks a knight set at its side (marching anew), walks after it when it is set away, and attacks again
		knight.transform.position = hero.transform.position + new Vector3(0, 0, 1.8f);
		knight.SetMinionAIAtNextFrame(game.SpawnRed_Pos);
		Play.Do(GameTests.TapAt(knight.transform.position + new Vector3(0, 0.8f, 0)), "wait 0.2");
		Assert.IsType<ClAIStateAttack>(Child(hero).child);
		knight.transform.position = hero.transform.position + new Vector3(5, 0, 1.8f);
		Play.Do("wait 0.1");
		Assert.IsType<ClAIBehaviorApproachTarget>(Child(hero).child);
		Play.Do("wait 1.5");
		Assert.IsType<ClAIStateAttack>(Child(hero).child);
		Assert.Equal(EUnitState.US_BASE_ATTACK, hero.unitState);

		// a tap on the ground while attacking walks there
		Vector3 spot = hero.transform.position + new Vector3(0, 0, -3);
		Play.Do(GameTests.TapAt(spot));
		Assert.IsType<ClAIBehaviorMove>(Child(hero));
		Play.Do("wait 1.5");
		Assert.True((hero.transform.position - spot).magnitude < 0.1f, hero.transform.position.ToString());

		// a swing cut short after its hit leaves the rest of it as a delay, which a new attack waits out
		knight.transform.position = hero.transform.position + new Vector3(0, 0, 1.8f);
		Play.Do(GameTests.TapAt(knight.transform.position + new Vector3(0, 0.8f, 0)));
		float hp = knight.HP;
		for (int i = 0; i < 90 && knight.HP == hp; i++)
		{
			Host.Step(1);
		}
		Play.Do(GameTests.TapAt(hero.transform.position + new Vector3(0, 0, -3)), GameTests.TapAt(knight.transform.position + new Vector3(0, 0.8f, 0)));
		float delay = hero.delta_attackDelay;
		int frames = 0;
		for (; frames < 90 && !hero.canAttack; frames++)
		{
			Host.Step(1);
		}
		Assert.Equal(delay / hero.attackSpeedRatio, frames / 30f, 1);
	}

	[Fact]
	public void OneBigExpGainRaisesSeveralLevelsAndTheirStats()
	{
		ClGame game = GameTests.Enter("Melee", 1);
		ClChamp hero = (ClChamp)game.currentControlUnit;
		hero.GetEXP(400);
		Assert.EndsWith("level 3 exp 400", Play.Do("units"));
		Assert.Equal(740f, hero.HPMax);
		Assert.Equal(430f, hero.HP);
		Assert.Equal(64f, hero.curAD);
		Assert.Equal(29f, hero.curArmor);
	}

	[Fact]
	public void VibrateSwitchedOnInTheOptionsIsKeptForTheNextGame()
	{
		GameTests.Enter("Melee", 1);
		Play.Do("click UI Root/HUD/OptionButton", "click UI Root/HUD/Option/Vibrate", "click UI Root/HUD/Option/Resume");
		Play.Do("click UI Root/HUD/OptionButton", "click UI Root/HUD/Option/Quit");
		GameTests.Reach("UIMain");
		GameTests.Enter("Melee", 1, false);
		Assert.Equal("ON", Play.Text("UI Root/HUD/Option/VibrateVal"));
	}

	// resist 50 with 100 magic penetration is -50, so 2 - 100/150, not 100/50
	[Fact]
	public void MagicPenetrationBelowZeroResistRaisesTheDamageAsArmourPenetrationDoes()
	{
		ClGame game = GameTests.Enter("Melee", 1);
		ClChamp hero = (ClChamp)game.currentControlUnit;
		Charactor turret = game.otherside_turret;
		turret.curMR = 50;
		hero.curMRPen = 100;
		Assert.Equal(150f * (2 - 100f / 150), turret.TakeMagicalDamage(150, hero, false), 3);
	}
}
