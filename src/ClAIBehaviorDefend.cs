/*
 * Holds a unit at an anchor point and lets it fight attackers that come near a defended location,
 * calling allies for help. The constructor writes the defend location and the squared maximum
 * distance onto owner fields. OnBeginBehavior and the move handler send the unit back to the
 * anchor with the target cleared. The attacked handler uses the same retarget rule as the other
 * behaviors and adds a range check around the defend location. It then sends EVT_ALLY_NEEDS_HELP
 * to every ally.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class ClAIBehaviorDefend : ClAIBehavior
{
    protected Vector3 anchor;
    protected Charactor target;
	protected List<Charactor> allies;

    private static Action<ClAIBehavior, EventArgs>[,] transitions;

    public ClAIBehaviorDefend(Charactor owner, Vector3 anchor, Vector3 defendLocation, float maxDistance, List<Charactor> allies)
        : base(owner)
    {
        type = EBehaviorType.BT_DEFEND;
        this.anchor = anchor;
        this.target = null;
		this.allies = allies;
		
		owner.defendLocation = defendLocation;
		// The distance is stored squared to match the sqrMagnitude test in Attacked. Example:
		// maxDistance 10 stores 100, so an attacker 9 away (81) counts and one 11 away (121) does
		// not.
		owner.defendMaxRangeSquared = maxDistance * maxDistance;
    }

    protected override void OnBeginBehavior()
    {
        owner.unitCommandState = EUnitCommandState.UCS_NONE;
        Move(EventArgs.none);
    }

    protected virtual void Move(EventArgs args)
    {
        SwitchTarget(null);
        DoTransition(new ClAIBehaviorMove(owner, anchor, 0));
    }
	
    protected virtual void AttackTarget()
    {
        DoTransition(new ClAIBehaviorAttackTarget(owner, target, owner.curAttackRange));
    }

    protected virtual void Attacked(EventArgs args)
    {
		Charactor attacker = (args as AttackEventArgs).attacker;
        if (attacker != null && attacker.teamType != owner.teamType)
        {
            if (target == null ||
                (attacker.unitType == EUnitType.UT_CHAMP && target.unitType != EUnitType.UT_CHAMP) ||
                (attacker.unitType != EUnitType.UT_TURRET && target.unitType == EUnitType.UT_TURRET))
            {
                // The test is strictly less-than, so an attacker exactly at the limit is ignored.
                if ((attacker.transform.position - owner.defendLocation).sqrMagnitude < owner.defendMaxRangeSquared)
                {
                    if (attacker.unitType != EUnitType.UT_CHAMP)
                    {
                        SwitchTarget(attacker);
                        AttackTarget();
                    }
                    // Allies are alerted even when a champion attacker is not taken as the target.
                    // allies must be non-null for the foreach.
                    foreach (Charactor a in allies)
                    {
                        a.controller.SendEvent(EEventType.EVT_ALLY_NEEDS_HELP, new AttackEventArgs(attacker));
                    }
                }
            }
        }
    }
	
    /// <summary>
    /// Unlike the AttackMove version, this keeps no turret flag.
    /// </summary>
    protected void SwitchTarget(Charactor newTarget)
    {
        target = newTarget;
        owner.targetID = target ? target.ID : 0;
        owner.SetTarget(newTarget);
    }

    static ClAIBehaviorDefend()
    {
        // Handlers are keyed by two integer indices, and any cell not assigned stays null.
        Action<ClAIBehavior, EventArgs>[,] t = new Action<ClAIBehavior, EventArgs>[13, 25];

        t[0, 7] = TAttacked;
        t[0, 19] = TAttacked;
		
		t[1, 3] = TDone;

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
        return "Defend";
    }

    private static void TAttacked(ClAIBehavior b, EventArgs args)
    {
        (b as ClAIBehaviorDefend).Attacked(args);
    }

    private static void TMove(ClAIBehavior b, EventArgs args)
    {
        (b as ClAIBehaviorDefend).Move(args);
    }

    protected override void RegisterEventListeners()
    {
    }

    protected override void DeregisterEventListeners()
    {
    }
}
