/*
 * Handles a unit under direct command, turning ground clicks into forced moves and unit clicks
 * into attacks. Events reach the instance methods through static handlers in a shared transition
 * table, and each handler casts the behavior back to this class. Every change of target goes
 * through SwitchTarget, which keeps target, destination, owner.targetID and owner.SetTarget in
 * step. DoTransition then hands control to a move, attack-target or ClAIBehaviorNone child. When
 * the previous target is no longer valid, AttackPreviousTarget searches for a nearby enemy and
 * goes idle if none is found.
 */
using System;
using UnityEngine;

public class ClAIBehaviorControlled : ClAIBehavior
{
    public bool enableAutoAttack;

    private Charactor target;
    private Vector3 destination;

    private static Action<ClAIBehavior, EventArgs>[,] transitions;

    public ClAIBehaviorControlled(Charactor owner)
        : base(owner)
    {
        type = EBehaviorType.BT_CONTROLLED;
    }

    protected override void OnBeginBehavior()
    {
        // The unit starts in ClAIBehaviorNone and does nothing until an event arrives.
        DoTransition(new ClAIBehaviorNone(owner, true));
    }

    private void Move(EventArgs args)
    {
        // The forced-move command state is set before retargeting. args must be a
        // PositionEventArgs.
        owner.unitCommandState = EUnitCommandState.UCS_MOVE_FORCE;

        // Clearing the target also sets owner.targetID to 0.
        SwitchTarget(null);
        destination = (args as PositionEventArgs).position;
        DoTransition(new ClAIBehaviorMove(owner, destination, 0));
    }
	
    private void Attack(EventArgs args)
    {
        Charactor attacker = (args as AttackEventArgs).attacker;
        // Only null is filtered out here, and the team is not checked.
        if (attacker != null)
        {
            SwitchTarget(attacker);
            DoTransition(new ClAIBehaviorAttackTarget(owner, target, owner.curAttackRange));
        }
    }

    private void ClickedUnit(EventArgs args)
    {
        Charactor clickedUnit = (args as AttackEventArgs).attacker;
        // Rejects null or destroyed objects through the bool test, and also dead units and units
        // in US_DONT.
        if (clickedUnit && clickedUnit.unitState != EUnitState.US_DEAD && clickedUnit.unitState != EUnitState.US_DONT)
        {
            Attack(args);
        }
    }

    private void ClickedGround(EventArgs args)
    {
        Vector3 clickedPoint = (args as PositionEventArgs).position;
        Move(args);
    }

    private void SelectedSkill(EventArgs args)
    {
    }
	
	private void AttackPreviousTarget(EventArgs args)
	{
		// Resumes the old target only if it still exists, is not dead or US_DONT, and is on
		// another team.
		if (target != null && target.unitState != EUnitState.US_DEAD && target.unitState != EUnitState.US_DONT && target.teamType != owner.teamType)
		{
			DoTransition(new ClAIBehaviorAttackTarget(owner, target, owner.curAttackRange));
		}
		else
		{
			AttackNearbyTargetOrIdle(args);
		}
	}
	
	private void AttackNearbyTargetOrIdle(EventArgs args)
	{
		// If the search yields no unit, the old target is still cleared before the unit goes idle.
		SwitchTarget(owner.game.FindAttackableEnemyUnit(owner, EUnitType.UT_LIFE));
		if (target != null)
		{
			DoTransition(new ClAIBehaviorAttackTarget(owner, target, owner.curAttackRange));
		}
		else
		{
        	DoTransition(new ClAIBehaviorNone(owner, true));
		}
	}

    private void Attacked(EventArgs args)
    {
        Charactor attacker = (args as AttackEventArgs).attacker;
    }

    private void AutoAttack(EventArgs args)
    {
        if (enableAutoAttack)
        {
            Attack(args);
        }
    }

    private void SwitchTarget(Charactor newTarget)
    {
        target = newTarget;
        if (target)
        {
            // destination takes the target's position at the moment of the switch and is not
            // followed afterwards.
            destination = target.transform.position; 
            owner.targetID = target.ID;
        }
        else
        {
            owner.targetID = 0;
        }
        owner.SetTarget(newTarget);
    }

    static ClAIBehaviorControlled()
    {
        // Handlers are keyed by two integer indices, and any cell not assigned stays null.
        Action<ClAIBehavior, EventArgs>[,] t = new Action<ClAIBehavior, EventArgs>[13, 25];

        t[0, 4] = TDone;
		
        t[0, 5] = TDone;
        t[0, 7] = TAttacked;
        t[0, 11] = TClickedGround;
        t[0, 12] = TClickedUnit;
        t[0, 13] = TSelectedSkill;

        t[1, 3] = TDone;

        t[1, 7] = TAttacked;
        t[1, 11] = TClickedGround;
        t[1, 12] = TClickedUnit;
        t[1, 13] = TSelectedSkill;

        t[4, 7] = TAttacked;
        t[4, 11] = TClickedGround;
        t[4, 12] = TClickedUnit;
        t[4, 13] = TSelectedSkill;
		
		t[5, 4] = TDone;
		
		t[5, 5] = TDone;
        t[5, 7] = TAttacked;
        t[5, 11] = TClickedGround;
        t[5, 12] = TClickedUnit;
        t[5, 13] = TSelectedSkill;
        // Only row 5 has a handler at column 14, which resumes the previous target.
        t[5, 14] = TAttackPreviousTarget;

        transitions = t;
    }

    static void TAttacked(ClAIBehavior b, EventArgs args)
    {
        (b as ClAIBehaviorControlled).Attacked(args);
    }

    static void TAutoAttack(ClAIBehavior b, EventArgs args)
    {
        (b as ClAIBehaviorControlled).AutoAttack(args);
    }

    static void TClickedGround(ClAIBehavior b, EventArgs args)
    {
        (b as ClAIBehaviorControlled).ClickedGround(args);
    }

    static void TClickedUnit(ClAIBehavior b, EventArgs args)
    {
        (b as ClAIBehaviorControlled).ClickedUnit(args);
    }

    static void TSelectedSkill(ClAIBehavior b, EventArgs args)
    {
        (b as ClAIBehaviorControlled).SelectedSkill(args);
    }
	
	static void TAttackNearbyTargetOrIdle(ClAIBehavior b, EventArgs args)
    {
        (b as ClAIBehaviorControlled).AttackNearbyTargetOrIdle(args);
    }
	
	static void TAttackPreviousTarget(ClAIBehavior b, EventArgs args)
    {
        (b as ClAIBehaviorControlled).AttackPreviousTarget(args);
    }

    protected override Action<ClAIBehavior, EventArgs>[,] Transitions
    {
        get { return transitions; }
    }

    public override string GetDescription()
    {
        return "Controlled";
    }

    protected override void RegisterEventListeners()
    {
        owner.checkSight = true;
    }

    protected override void DeregisterEventListeners()
    {
        owner.checkSight = false;
    }
}
