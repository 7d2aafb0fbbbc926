/*
 * Moves a unit toward a point, or toward the unit held in targetTurret, and reacts to hostile
 * units on the way. Each reaction is a static handler in a shared two-dimensional transition table
 * that casts the behavior back to this class and calls one instance method. Those methods hand
 * control to a child behavior through DoTransition: either a move or an attack on the current
 * target. SwitchTarget keeps target, owner.targetID and owner.SetTarget in step. It also records
 * whether the target being dropped was a turret, and SeeTurret reads that flag to skip later
 * turret events.
 */
using System;
using UnityEngine;

public class ClAIBehaviorAttackMove : ClAIBehavior
{
    /// <summary>
    /// This is the point given to the move behavior when targetTurret is null. The second
    /// constructor fills it from that unit's position once, at construction.
    /// </summary>
    protected Vector3 destination;
    protected Charactor target;
    public Charactor targetTurret;
	
	public int index;
	
	protected bool ignoredTurret;

    /// <summary>
    /// All instances share this table. The static constructor fills it once as 13 by 25, and any
    /// cell it does not assign stays null.
    /// </summary>
    private static Action<ClAIBehavior, EventArgs>[,] transitions;
	
    public ClAIBehaviorAttackMove(Charactor owner, Vector3 destination, int index)
        : base(owner)
    {
        type = EBehaviorType.BT_ATTACKMOVE;
        this.destination = destination;
        this.target = null;
		targetTurret = null;
		ignoredTurret = false;
		
		this.index = index;
    }
	/// <summary>
	/// tT must be non-null, because its transform is read right away.
	/// </summary>
	public ClAIBehaviorAttackMove(Charactor owner, Charactor tT, int index)
        : base(owner)
    {
        type = EBehaviorType.BT_ATTACKMOVE;
        destination = tT.transform.position;
        this.target = null;
		targetTurret = tT;
		ignoredTurret = false;
		
		this.index = index;
    }

    protected override void OnBeginBehavior()
    {
        owner.unitCommandState = EUnitCommandState.UCS_ATTACK_GROUND;
        Move(EventArgs.none);
    }

    protected virtual void Move(EventArgs args)
    {
        // Clearing the target first lets SwitchTarget note whether the dropped target was a
        // turret.
        SwitchTarget(null);
		if(targetTurret != null)
		{
			// With targetTurret set, the move tracks that unit and passes index through. Otherwise
			// the unit goes to the fixed destination with 0.
			DoTransition(new ClAIBehaviorMove(owner, targetTurret, index));
		}
		else
		{
        	DoTransition(new ClAIBehaviorMove(owner, destination, 0));
		}
    }

    protected virtual void AttackTarget()
    {
        DoTransition(new ClAIBehaviorAttackTarget(owner, target, owner.curAttackRange));
    }

    protected virtual void Attack(EventArgs args)
    {
        // args must be an AttackEventArgs. Any other type makes the as-cast null, and reading
        // attacker then throws.
        Charactor attacker = (args as AttackEventArgs).attacker;
        if (attacker != null && attacker.teamType != owner.teamType)
        {
            SwitchTarget(attacker);
            AttackTarget();
        }
    }

    protected virtual void Attacked(EventArgs args)
    {
        Charactor attacker = (args as AttackEventArgs).attacker;
        if (attacker != null && attacker.teamType != owner.teamType)
        {
            // Retargets only in three cases: there is no target, a champion attacks while the
            // target is not a champion, or a non-turret attacks while the target is a turret.
            // Example: the target is a turret and the attacker is neither champion nor turret, so
            // the third clause holds.
            if (target == null ||
                (attacker.unitType == EUnitType.UT_CHAMP && target.unitType != EUnitType.UT_CHAMP) ||
                (attacker.unitType != EUnitType.UT_TURRET && target.unitType == EUnitType.UT_TURRET))
            {
                // A champion attacker can pass the outer test but is never taken as the new target
                // here.
                if (attacker.unitType != EUnitType.UT_CHAMP)
                {
                    SwitchTarget(attacker);
                    AttackTarget();
                }
            }
        }
    }

    protected virtual void SeeTurret(EventArgs args)
    {
        if (args is PositionEventArgs)
        {
            // kickDir points from the given position to the owner, and the goal lies |kickDir|+1
            // further along it. Example: the position is at the origin and the owner is at
            // (3,0,0), so the goal is (7,0,0).
            Vector3 kickDir = owner.transform.position - (args as PositionEventArgs).position;
            DoTransition(new ClAIBehaviorMove(owner, owner.transform.position + kickDir.normalized * (kickDir.magnitude + 1), 0));
        }
        else if (args is AttackEventArgs)
        {
            // After a turret has been dropped as a target, these events are skipped until a
            // non-turret target is dropped.
            if (ignoredTurret)
            {
                return;
            }

            Charactor attacker = (args as AttackEventArgs).attacker;
            if (attacker != target && attacker.teamType != owner.teamType)
            {
                // Replaces only an empty or champion target, and only when the owner itself is not
                // a champion.
                if (target == null || target.unitType == EUnitType.UT_CHAMP)
                {
                    if (owner.unitType != EUnitType.UT_CHAMP)
                    {
                        SwitchTarget(attacker);
                        AttackTarget();
                    }
                }
            }
        }
    }

    protected void SwitchTarget(Charactor newTarget)
    {
        if (target != null)
        {
            // Records whether the outgoing target was a turret. The flag is left unchanged when
            // there was no target.
            ignoredTurret = (target.unitType == EUnitType.UT_TURRET);
        }
        target = newTarget;
        // This uses Unity's object-to-bool test, so a null or destroyed target gives ID 0.
        owner.targetID = target ? target.ID : 0;
        owner.SetTarget(newTarget);
    }
	
	public virtual void ForceOutOfIdle()
	{
		Move(EventArgs.none);
	}
	
	private void Repath(EventArgs args)
	{
		if (!owner.game.listSearchRequestUnits.Contains(owner))
		{
			OnBeginBehavior();
		}
	}

    static ClAIBehaviorAttackMove()
    {
        // Handlers are keyed by two integer indices.
        Action<ClAIBehavior, EventArgs>[,] t = new Action<ClAIBehavior, EventArgs>[13, 25];

        t[1, 7] = TAttacked;
        t[1, 8] = TAttack;
        t[1, 9] = TSeeTurret;

        t[4, 1] = TMove;
        t[4, 2] = TMove;
        t[4, 4] = TMove;
        t[4, 5] = TMove;
        t[4, 9] = TSeeTurret;

        transitions = t;
    }

    protected override Action<ClAIBehavior, EventArgs>[,] Transitions
    {
        get { return transitions; }
    }

    public override string GetDescription()
    {
        return "AttackMove";
    }

    private static void TAttack(ClAIBehavior b, EventArgs args)
    {
        (b as ClAIBehaviorAttackMove).Attack(args);
    }

    private static void TSeeTurret(ClAIBehavior b, EventArgs args)
    {
        (b as ClAIBehaviorAttackMove).SeeTurret(args);
    }

    private static void TMove(ClAIBehavior b, EventArgs args)
    {
        (b as ClAIBehaviorAttackMove).Move(args);
    }

    private static void TAttacked(ClAIBehavior b, EventArgs args)
    {
        (b as ClAIBehaviorAttackMove).Attacked(args);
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
