using UnityEngine;

/// <summary>
/// Does nothing; with idle, puts the owner in its idle state first.
/// </summary>
public class ClAIBehaviorNone : ClAIBehavior
{
	private bool idle;

	public ClAIBehaviorNone(Charactor owner, bool idle)
		: base(owner)
	{
		type = EBehaviorType.BT_NONE;
		this.idle = idle;
	}

	protected override void OnBeginBehavior()
	{
		if (idle)
			owner.ChangeUnitState(EUnitState.US_IDLE, false);
	}

	public override string GetDescription()
	{
		return "None";
	}
}
