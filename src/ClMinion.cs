/*
 * Melee-style minion base: it starts at full HP, takes the minion type and a team layer and tag in
 * Start, and picks between two attack clips at random. It gets its attack-move behavior toward the
 * enemy turrets a couple of frames after SetMinionAIAtNextFrame is called.
 */
using UnityEngine;
using System.Collections;

public class ClMinion : Charactor
{
	public EMinionType minionType;
	
	public float attackSpeedWeightAdd;
	public float giveGold;
	public int giveExp;
	public float giveHP;
	
	public int target_turretindex;
	
	public ClMinion()
	{
		HP = HPMax;
		SP = SPMax;
		
		this.drawHpBarXOffset = 1.0f;
		this.drawHpBarYOffset = 1.0f;		
		
		this.hpBarPrefabBaseName = "MinionHpBar_"	;
	}

	// Use this for initialization
	public override void Start ()
	{
		base.Start();
		
		this.unitType = EUnitType.UT_MINION;
		
		// The layer and tag come from the team; a team other than blue or red keeps the defaults.
		if (teamType == ETeamType.TT_BLUE)
		{
			this.gameObject.layer = 14;
			this.tag = "BlueMinion";
		}
		else if (teamType == ETeamType.TT_RED)
		{
			this.gameObject.layer = 15;
			this.tag = "RedMinion";
		}
	}
	
	public override void UpdateUnitStat ()
	{
		// Example: an attackSpeedWeightAdd of 0.3 gives a multiplier of 1.3.
		this.attackSpeedRatioMultiply = 1.0f + this.attackSpeedWeightAdd;
	}

	
	public override void CrossFadeAttackAnim()
	{
		// knight
		if(Random.value>0.2f)
		{
			// About four in five attacks use "attack". Rewind restarts the clip, so back-to-back
			// attacks replay from the start.
			animation.Rewind("attack");
			CrossFadeAnim("attack");
		}
		else
		{
			animation.Rewind("attack2");
			CrossFadeAnim("attack2");
			OnAttack2AnimBegin();
		}
	}
	
	public override void SetMinionAIAtNextFrame (Transform _transform)
	{
		StartCoroutine(SetMinionAiAtNextFrameProcess(_transform));
	}
	
	private IEnumerator SetMinionAiAtNextFrameProcess(Transform _transform)
	{
		// Waits through two end-of-frame points before assigning the behavior. Blue minions head
		// for game.otherside_turret with 1, and red ones for game.myside_turret with 0.
		yield return new WaitForEndOfFrame();
		yield return new WaitForEndOfFrame();
		
		if(this.teamType==ETeamType.TT_BLUE)
		{
			controller.SetBehavior(new ClAIBehaviorAttackMove(this, game.otherside_turret, 1));
		}
		else if(this.teamType==ETeamType.TT_RED)
		{
			controller.SetBehavior(new ClAIBehaviorAttackMove(this, game.myside_turret, 0));
		}
	}
	
}
