using System;
using UnityEngine;

/// <summary>
/// Base of the AI behaviours: an owner, a type (the row the parent's table uses while this is its
/// child), a parent and at most one child. Events go to the top behaviour; each looks up
/// Transitions[row of its child's type, event] and calls the handler found, or passes the event
/// down to its child. A child raises its results (arrived, failed, done) to its parent through the
/// same table.
/// </summary>
public abstract class ClAIBehavior
{
	public Charactor owner;
	public EBehaviorType type = EBehaviorType.BT_NONE;
	public ClAIBehavior parent;
	public ClAIBehavior child;

	// Set by End; a behaviour can be ended while its own begin or update is still running
	// (e.g. it arrives at once and its parent moves on), so it must stop then.
	protected bool isEnded;

	protected ClAIBehavior(Charactor owner)
	{
		this.owner = owner;
	}

	protected virtual Action<ClAIBehavior, EventArgs>[,] Transitions
	{
		get { return null; }
	}

	public virtual string GetDescription()
	{
		return GetType().Name;
	}

	protected virtual void RegisterEventListeners()
	{
	}

	protected virtual void DeregisterEventListeners()
	{
	}

	protected virtual void OnBeginBehavior()
	{
	}

	protected virtual void OnEndBehavior()
	{
	}

	protected virtual void OnUpdate(float deltaTime)
	{
	}

	public void Begin()
	{
		RegisterEventListeners();
		OnBeginBehavior();
	}

	public void End()
	{
		if (isEnded)
			return;
		isEnded = true;
		EndChild();
		DeregisterEventListeners();
		OnEndBehavior();
	}

	public void Update(float deltaTime)
	{
		if (isEnded)
			return;
		OnUpdate(deltaTime);
		ClAIBehavior c = child;
		if (!isEnded && c != null)
			c.Update(deltaTime);
	}

	public void HandleEvent(EEventType evt, EventArgs args)
	{
		if (isEnded)
			return;
		Action<ClAIBehavior, EventArgs> handler = FindTransition(child != null ? child.type : EBehaviorType.BT_NONE, evt);
		if (handler != null)
			handler(this, args);
		else if (child != null)
			child.HandleEvent(evt, args);
	}

	private Action<ClAIBehavior, EventArgs> FindTransition(EBehaviorType row, EEventType evt)
	{
		Action<ClAIBehavior, EventArgs>[,] t = Transitions;
		if (t == null || (int)row >= t.GetLength(0) || (int)evt >= t.GetLength(1))
			return null;
		return t[(int)row, (int)evt];
	}

	/// <summary>
	/// Tells the parent (row = this behaviour's type); ignored when the parent has no handler.
	/// </summary>
	protected void RaiseEvent(EEventType evt, EventArgs args)
	{
		ClAIBehavior p = parent;
		if (isEnded || p == null || p.child != this)
			return;
		Action<ClAIBehavior, EventArgs> handler = p.FindTransition(type, evt);
		if (handler != null)
			handler(p, args);
	}

	/// <summary>
	/// Ends the child and begins next as the new child. The child is set before its begin, so it
	/// may raise to this behaviour (or be replaced or dropped) while it begins.
	/// </summary>
	protected void DoTransition(ClAIBehavior next)
	{
		if (isEnded)
			return;
		EndChild();
		if (next == null)
			return;
		child = next;
		next.parent = this;
		next.Begin();
	}

	private void EndChild()
	{
		ClAIBehavior c = child;
		child = null;
		if (c != null)
			c.End();
	}

	/// <summary>
	/// b is done: its child is ended and dropped, and its parent gets EVT_DONE from it (row =
	/// b.type); a parent with no handler for that drops b.
	/// </summary>
	protected static void TDone(ClAIBehavior b, EventArgs args)
	{
		b.EndChild();
		ClAIBehavior p = b.parent;
		if (p == null || p.child != b)
			return;
		Action<ClAIBehavior, EventArgs> handler = p.FindTransition(b.type, EEventType.EVT_DONE);
		if (handler != null)
			handler(p, args);
		else if (p.child == b)
			p.EndChild();
	}
}
