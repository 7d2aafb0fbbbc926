/*
 * Sends a unit against one chosen target, choosing between closing in and striking. The
 * constructor widens the attack range by both units' radii. OnBeginBehavior compares the squared
 * distance against that range and checks for a wall or door on the straight line to the target's
 * tile. If the target is too far or the line is blocked, control goes to
 * ClAIBehaviorApproachTarget; otherwise it goes to ClAIStateAttack. Static handlers in the shared
 * transition table send later events back to Approach, Attack or the base TDone.
 */
using System;
using UnityEngine;

public class ClAIBehaviorAttackTarget : ClAIBehavior
{
    private Charactor target;
    private float range;
	
    protected bool ignoredTurret;

    private static Action<ClAIBehavior, EventArgs>[,] transitions;

    public ClAIBehaviorAttackTarget(Charactor owner, Charactor target, float range)
        : base(owner)
    {
        type = EBehaviorType.BT_ATTACKTARGET;
        this.target = target;
        // The range is widened so it measures center to center. Example: attack range 2 and radii
        // 0.5 and 0.5 give 3, so OnBeginBehavior compares against 9. target must be non-null here.
        this.range = range + owner.unitRadius + target.unitRadius;
		ignoredTurret = false;
    }

    protected override void OnBeginBehavior()
    {
        owner.unitCommandState = EUnitCommandState.UCS_ATTACK_TARGET;

        // Squared values avoid a square root. Either being out of range or having a blocked
        // straight line means the unit approaches first.
        if ((owner.transform.position - target.transform.position).sqrMagnitude > range * range ||
            owner.IsStraightLineToTileBlockedByWallOrDoor(owner.transform.position.x, owner.transform.position.z, target.smallTileIndexX, target.smallTileIndexZ))
        {
            Approach(new AttackEventArgs(target));
        }
        else
        {
            Attack(new AttackEventArgs(target));
        }
    }

    private void Approach(EventArgs args)
    {
        // Passes the already widened range, so the approach behavior gets the distance that
        // includes both radii.
        DoTransition(new ClAIBehaviorApproachTarget(owner, target, range));
    }

    private void Attack(EventArgs args)
    {
        DoTransition(new ClAIStateAttack(owner, target));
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
                if (attacker.unitType != EUnitType.UT_CHAMP)
                {
                    SwitchTarget(attacker);
                    AttackTarget();
                }
            }
        }
    }
	
    protected void SwitchTarget(Charactor newTarget)
    {
		if (target != null)
		{
			ignoredTurret = (target.unitType == EUnitType.UT_TURRET);
		}
        target = newTarget;
        owner.targetID = target ? target.ID : 0;
        owner.SetTarget(newTarget);
    }

    protected virtual void AttackTarget()
    {
        DoTransition(new ClAIBehaviorAttackTarget(owner, target, owner.curAttackRange));
    }

    static ClAIBehaviorAttackTarget()
    {
        // Handlers are keyed by two integer indices, and any cell not assigned stays null.
        Action<ClAIBehavior, EventArgs>[,] t = new Action<ClAIBehavior, EventArgs>[13, 25];

        t[0, 4] = TDone;
		
		t[0, 5] = TDone;
        t[0, 6] = TApproach;
		
		t[3, 1] = TDone;
        t[3, 2] = TDone;
        t[3, 3] = TAttack;
		t[3, 4] = TDone;
        t[3, 5] = TApproach;
		
        transitions = t;
    }

    protected override Action<ClAIBehavior, EventArgs>[,] Transitions
    {
        get { return transitions; }
    }

    public override string GetDescription()
    {
        return "AttackTarget";
    }

    private static void TApproach(ClAIBehavior b, EventArgs args)
    {
        (b as ClAIBehaviorAttackTarget).Approach(args);
    }

    private static void TAttack(ClAIBehavior b, EventArgs args)
    {
        (b as ClAIBehaviorAttackTarget).Attack(args);
    }

    private static void TAttacked(ClAIBehavior b, EventArgs args)
    {
        (b as ClAIBehaviorAttackTarget).Attacked(args);
    }

    protected override void RegisterEventListeners()
    {
        // The flag is raised only while this behavior is registered and lowered on deregistration.
        owner.checkTargetRange = true;
    }

    protected override void DeregisterEventListeners()
    {
        owner.checkTargetRange = false;
    }
}
