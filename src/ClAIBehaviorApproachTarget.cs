using UnityEngine;

/// <summary>
/// Walks towards a target, re-aiming as it moves, until the centres are within range with no wall
/// or door between; then raises EVT_ARRIVED. A dead or missing target, or no way to it, raises
/// EVT_FAILED.
/// </summary>
public class ClAIBehaviorApproachTarget : ClAIBehaviorMove
{
	private Charactor target;
	private float range;
	private bool straight;
	private float repathDelay;

	// range is between centres.
	public ClAIBehaviorApproachTarget(Charactor owner, Charactor target, float range)
		: base(owner, target.transform.position, 0f)
	{
		type = EBehaviorType.BT_APPROACHTARGET;
		this.target = target;
		this.range = range;
	}

	protected override void OnBeginBehavior()
	{
		if (!IsTargetAlive())
		{
			Fail();
			return;
		}
		base.OnBeginBehavior();
	}

	protected override void OnUpdate(float deltaTime)
	{
		if (finished)
			return;

		if (!IsTargetAlive())
		{
			Fail();
			return;
		}

		// Re-aims (at most twice a second) once the target has left the spot it was aimed at; on a
		// clear line the last point follows the target every frame.
		Vector3 targetPos = target.transform.position;
		repathDelay -= deltaTime;
		if (!waitingForPath && repathDelay <= 0f && (targetPos - destination).sqrMagnitude > owner.game.smallTileSize * owner.game.smallTileSize)
		{
			RequestPath(targetPos);
			if (finished)
				return;
		}
		else if (straight && path.Count > 0)
		{
			path[path.Count - 1] = targetPos;
		}

		base.OnUpdate(deltaTime);
	}

	private bool IsTargetAlive()
	{
		return target != null && target.unitState != EUnitState.US_DEAD && target.unitState != EUnitState.US_DONT;
	}

	protected override bool IsArrived()
	{
		if (!IsTargetAlive())
			return false;
		Vector3 pos = owner.transform.position;
		return (pos - target.transform.position).sqrMagnitude <= range * range &&
			!owner.IsStraightLineToTileBlockedByWallOrDoor(pos.x, pos.z, target.smallTileIndexX, target.smallTileIndexZ);
	}

	// The parent goes on to attack, so the unit's state is left to it.
	protected override void Arrive()
	{
		finished = true;
		RaiseEvent(EEventType.EVT_ARRIVED, EventArgs.none);
	}

	protected override void RequestPath(Vector3 goal)
	{
		destination = goal;
		repathDelay = 0.5f;
		base.RequestPath(goal);
		straight = !finished && !waitingForPath;
	}

	// On the target's tile, or no step nearer on the path: walk straight at it.
	protected override void OnAtDestination(Vector3 goal)
	{
		path.Add(goal);
	}

	// A chase that is begun again every frame never sees its search end: step straight at the
	// target meanwhile.
	protected override void OnWaitForPath(float deltaTime)
	{
		if (owner.unitState != EUnitState.US_MOVE)
			return;
		path.Add(target.transform.position);
		Walk(deltaTime);
		path.Clear();
	}

	protected override void OnNoPath()
	{
		straight = true;
		path.Add(target.transform.position);
	}

	protected override void OnPathEnd()
	{
		if (straight)
			Fail();
		else
			RequestPath(target.transform.position);
	}

	public override string GetDescription()
	{
		return "ApproachTarget";
	}
}
