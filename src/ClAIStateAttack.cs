using UnityEngine;

/// <summary>
/// Attacking a target. A state, not a behaviour: its type stays BT_NONE, so row 0 of the parent's
/// table says what happens while attacking. The unit's animation events hit and repeat the attack.
/// </summary>
public class ClAIStateAttack : ClAIBehavior
{
	private Charactor target;

	public ClAIStateAttack(Charactor owner, Charactor target)
		: base(owner)
	{
		type = EBehaviorType.BT_NONE;
		this.target = target;
	}

	protected override void OnBeginBehavior()
	{
		owner.targetID = target ? target.ID : 0;
		owner.isAttackTarget = true;
		owner.ChangeUnitState(EUnitState.US_BASE_ATTACK, false);
	}

	protected override void OnEndBehavior()
	{
		owner.isAttackTarget = false;
		// a dead unit stays dead (its chain is ended when the game stops everyone)
		if (owner.unitState != EUnitState.US_DEAD)
			owner.ChangeUnitState(EUnitState.US_IDLE, false);
	}

	public override string GetDescription()
	{
		return "Attack";
	}
}
