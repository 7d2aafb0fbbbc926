using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Walks the owner to a point: a straight line when it is clear, else the path the game's search
/// queue works out. Arriving (within stopDistance, or for the turret variant with the turret in
/// attack range) sets idle and raises EVT_ARRIVED; no way there raises EVT_FAILED.
/// </summary>
public class ClAIBehaviorMove : ClAIBehavior
{
	protected Vector3 destination;
	protected float stopDistance;
	protected Charactor turret;

	// Points still to walk to, in order.
	protected List<Vector3> path = new List<Vector3>();
	protected bool waitingForPath;
	protected bool finished;

	// Distance left when the last path ran out; a new path that gets no closer gives up.
	private float lastPathEndDistance = float.MaxValue;

	public ClAIBehaviorMove(Charactor owner, Vector3 destination, float stopDistance)
		: base(owner)
	{
		type = EBehaviorType.BT_MOVE;
		this.destination = destination;
		this.stopDistance = stopDistance;
	}

	/// <summary>
	/// Marches on a turret: the destination is its position, and the move ends once it is within
	/// the owner's attack range.
	/// </summary>
	public ClAIBehaviorMove(Charactor owner, Charactor turret, int index)
		: this(owner, turret.transform.position, 0f)
	{
		this.turret = turret;
	}

	protected override void OnBeginBehavior()
	{
		if (IsArrived())
		{
			Arrive();
			return;
		}
		owner.ChangeUnitState(EUnitState.US_MOVE, false);
		RequestPath(destination);
	}

	protected override void OnUpdate(float deltaTime)
	{
		if (finished)
			return;

		if (IsArrived())
		{
			Arrive();
			return;
		}

		if (waitingForPath)
		{
			if (owner.game.listSearchRequestUnits.Contains(owner))
			{
				OnWaitForPath(deltaTime);
				return;
			}
			TakeCalcedPath();
			if (finished || isEnded)
				return;
		}

		// A move asked for during an attack swing waits in the unit's queue until the swing ends.
		if (owner.unitState == EUnitState.US_IDLE)
			owner.ChangeUnitState(EUnitState.US_MOVE, false);
		if (owner.unitState != EUnitState.US_MOVE)
			return;

		if (path.Count == 0)
		{
			OnPathEnd();
			return;
		}

		Walk(deltaTime);
	}

	protected virtual bool IsArrived()
	{
		Vector3 diff = destination - owner.transform.position;
		diff.y = 0f;
		if (turret != null)
			return diff.magnitude - owner.unitRadius - turret.unitRadius <= owner.curAttackRange;
		return diff.magnitude <= stopDistance + 0.01f;
	}

	protected virtual void Arrive()
	{
		finished = true;
		owner.moveTarget = owner.transform.position;
		owner.ChangeUnitState(EUnitState.US_IDLE, false);
		RaiseEvent(EEventType.EVT_ARRIVED, EventArgs.none);
	}

	protected void Fail()
	{
		finished = true;
		owner.moveTarget = owner.transform.position;
		owner.ChangeUnitState(EUnitState.US_IDLE, false);
		RaiseEvent(EEventType.EVT_FAILED, EventArgs.none);
	}

	protected virtual void RequestPath(Vector3 goal)
	{
		path.Clear();
		waitingForPath = false;

		switch (owner.RequestPathToPosition(goal))
		{
		case REQUEST_PATH_RESULT.RPR_FAILED:
			Fail();
			break;
		case REQUEST_PATH_RESULT.RPR_AT_DESTINATION:
			OnAtDestination(goal);
			break;
		case REQUEST_PATH_RESULT.RPR_STRAIGHT_PATH_IS_CLEAR:
			path.Add(goal);
			break;
		case REQUEST_PATH_RESULT.RPR_REGISTERED:
			waitingForPath = true;
			break;
		}
	}

	/// <summary>
	/// The owner already stands on the goal's tile.
	/// </summary>
	protected virtual void OnAtDestination(Vector3 goal)
	{
		Arrive();
	}

	/// <summary>
	/// The search is over: walk the path it found. When it reached the goal's tile the last point is
	/// the goal itself; a search that found no step from where the owner stands fails.
	/// </summary>
	private void TakeCalcedPath()
	{
		waitingForPath = false;
		ClNode best = owner.bestNode;
		if (best == null || (best.x == owner.smallTileIndexX && best.z == owner.smallTileIndexZ))
		{
			OnNoPath();
			return;
		}

		List<ClPathNode> nodes = owner.GetCalcedPath();
		foreach (ClPathNode node in nodes)
			path.Add(node.moveTarget);

		if (path.Count > 0 && best.x == owner.moveEndX && best.z == owner.moveEndZ)
			path[path.Count - 1] = owner.moveEnd;
	}

	protected virtual void OnWaitForPath(float deltaTime)
	{
	}

	protected virtual void OnNoPath()
	{
		Fail();
	}

	/// <summary>
	/// The path ran out before arriving (a search cut short, or a goal that moved): search again
	/// from here, unless the last path brought the owner no closer.
	/// </summary>
	protected virtual void OnPathEnd()
	{
		Vector3 diff = destination - owner.transform.position;
		diff.y = 0f;
		float distance = diff.magnitude;
		if (distance >= lastPathEndDistance - 0.1f)
		{
			Fail();
			return;
		}
		lastPathEndDistance = distance;
		RequestPath(destination);
	}

	/// <summary>
	/// Moves the owner at curMoveSpeed towards the next point (moveTarget, which the unit turns to).
	/// </summary>
	protected void Walk(float deltaTime)
	{
		Vector3 pos = owner.transform.position;
		Vector3 next = path[0];
		owner.moveTarget = next;

		Vector3 diff = next - pos;
		diff.y = 0f;
		float distance = diff.magnitude;
		float step = owner.curMoveSpeed * deltaTime;

		if (distance <= step)
		{
			owner.transform.position = next;
			path.RemoveAt(0);
		}
		else
		{
			owner.transform.position = pos + (next - pos) * (step / distance);
		}
	}

	public override string GetDescription()
	{
		return "Move";
	}
}
