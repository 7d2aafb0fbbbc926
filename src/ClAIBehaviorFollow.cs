/*
 * Makes a unit trail another unit, fight attackers and call allies for help. The constructor
 * stores the followed unit's transform in owner.defendUnit. OnBeginBehavior starts a repeating
 * CheckFollowDistance call on the owner, once per second after a one-second delay. Move clears the
 * target and sends the unit toward the followed unit's current position, passing 0.7 times
 * followDistance. Attacked uses the same retarget rule as the other behaviors and then alerts
 * every ally.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class ClAIBehaviorFollow : ClAIBehavior
{
    protected Charactor unitToFollow;
    protected float followDistance;
    protected Charactor target;
	protected List<Charactor> allies;

    private static Action<ClAIBehavior, EventArgs>[,] transitions;

    public ClAIBehaviorFollow(Charactor owner, Charactor unitToFollow, float followDistance, List<Charactor> allies)
        : base(owner)
    {
        type = EBehaviorType.BT_FOLLOW;
        this.unitToFollow = unitToFollow;
        this.followDistance = followDistance;
        this.target = null;
		this.allies = allies;
		
		// unitToFollow must be non-null, because its transform is read here.
		owner.defendUnit = unitToFollow.transform;
    }

    protected override void OnBeginBehavior()
    {
        owner.unitCommandState = EUnitCommandState.UCS_NONE;
        Move(EventArgs.none);
		
		// Unity's InvokeRepeating finds the method by name, so the string must match a method on
		// the owner's component.
		owner.InvokeRepeating("CheckFollowDistance", 1.0f, 1.0f);
    }

    protected virtual void Move(EventArgs args)
    {
        SwitchTarget(null);
        // The goal is the followed unit's position at this moment. Example: followDistance 5
        // passes 3.5 as the third argument.
        DoTransition(new ClAIBehaviorMove(owner, unitToFollow.transform.position, followDistance * 0.7f));
		AddMoveSpeedBuff();
    }
	
    protected virtual void AttackTarget()
    {
		RemoveMoveSpeedBuff();
        DoTransition(new ClAIBehaviorAttackTarget(owner, target, owner.curAttackRange));
    }

    protected virtual void Attacked(EventArgs args)
    {
		RemoveMoveSpeedBuff();
        Charactor attacker = (args as AttackEventArgs).attacker;
        if (attacker != null && attacker.teamType != owner.teamType)
        {
            if (target == null ||
                (attacker.unitType == EUnitType.UT_CHAMP && target.unitType != EUnitType.UT_CHAMP) ||
                (attacker.unitType != EUnitType.UT_TURRET && target.unitType == EUnitType.UT_TURRET))
            {
                if (attacker.unitType != EUnitType.UT_CHAMP)
                {
                    SwitchTarget(attacker);
                    AttackTarget();
                }
                // The alert sits inside the retarget test but outside the champion check, so a
                // champion attacker still triggers the call for help.
                foreach (Charactor a in allies)
                {
                    a.controller.SendEvent(EEventType.EVT_ALLY_NEEDS_HELP, new AttackEventArgs(attacker));
                }
            }
        }
    }
	
    protected void SwitchTarget(Charactor newTarget)
    {
        target = newTarget;
        owner.targetID = target ? target.ID : 0;
        owner.SetTarget(newTarget);
    }
	
	private void AddMoveSpeedBuff()
	{
	}
	
	private void RemoveMoveSpeedBuff()
	{
	}

    static ClAIBehaviorFollow()
    {
        // Handlers are keyed by two integer indices, and any cell not assigned stays null. Rows 0
        // and 1 register the same handlers at columns 6, 7, 8 and 19.
        Action<ClAIBehavior, EventArgs>[,] t = new Action<ClAIBehavior, EventArgs>[13, 25];

		t[0, 6] = TMove;
        t[0, 7] = TAttacked;
        t[0, 8] = TAttacked;
        t[0, 19] = TAttacked;
		
		t[1, 3] = TDone;
		
		t[1, 6] = TMove;
        t[1, 7] = TAttacked;
        t[1, 8] = TAttacked;
        t[1, 19] = TAttacked;
		
        t[4, 1] = TMove;
        t[4, 4] = TMove;
        t[4, 5] = TMove;
        t[4, 7] = TAttacked;

        transitions = t;
    }

    protected override Action<ClAIBehavior, EventArgs>[,] Transitions
    {
        get { return transitions; }
    }

    public override string GetDescription()
    {
        return "Follow";
    }

    private static void TMove(ClAIBehavior b, EventArgs args)
    {
        (b as ClAIBehaviorFollow).Move(args);
    }

    private static void TAttacked(ClAIBehavior b, EventArgs args)
    {
        (b as ClAIBehaviorFollow).Attacked(args);
    }

    protected override void RegisterEventListeners()
    {
        // Both flags are raised together here and cleared together in DeregisterEventListeners.
        owner.checkSight = true;
		owner.checkTargetRange = true;
    }

    protected override void DeregisterEventListeners()
    {
		owner.checkSight = false;
        owner.checkTargetRange = false;
    }
}
