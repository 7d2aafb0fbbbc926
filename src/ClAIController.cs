using UnityEngine;

/// <summary>
/// A unit's AI: holds the top behaviour, updates its chain and hands events to it.
/// </summary>
public class ClAIController
{
	public Charactor owner;
	public ClAIBehavior currentBehavior;

	public ClAIController(Charactor owner)
	{
		this.owner = owner;
	}

	/// <summary>
	/// Ends the current behaviour (and its children), then begins b.
	/// </summary>
	public void SetBehavior(ClAIBehavior b)
	{
		ClAIBehavior old = currentBehavior;
		currentBehavior = null;
		if (old != null)
			old.End();
		currentBehavior = b;
		if (b != null)
			b.Begin();
	}

	public void Update(float deltaTime)
	{
		ClAIBehavior b = currentBehavior;
		if (b != null)
			b.Update(deltaTime);
	}

	public void SendEvent(EEventType evt)
	{
		SendEvent(evt, EventArgs.none);
	}

	public void SendEvent(EEventType evt, EventArgs args)
	{
		ClAIBehavior b = currentBehavior;
		// a dead unit stays dead: no click or hit starts a behaviour until the game brings it back or removes it
		if (b != null && owner.unitState != EUnitState.US_DEAD)
			b.HandleEvent(evt, args ?? EventArgs.none);
	}
}
