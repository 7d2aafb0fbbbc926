using UnityEngine;

/// <summary>
/// Arguments of an AI event; none is shared by events that carry nothing.
/// </summary>
public class EventArgs
{
	public static readonly EventArgs none = new EventArgs();
}

/// <summary>
/// An event about a unit: the attacker, or the unit that was clicked or needs to be fought.
/// </summary>
public class AttackEventArgs : EventArgs
{
	public Charactor attacker;

	public AttackEventArgs(Charactor attacker)
	{
		this.attacker = attacker;
	}
}

/// <summary>
/// An event about a point on the ground.
/// </summary>
public class PositionEventArgs : EventArgs
{
	public Vector3 position;

	public PositionEventArgs(Vector3 position)
	{
		this.position = position;
	}
}
