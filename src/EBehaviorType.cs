/// <summary>
/// AI behaviour kinds. The transition tables index their rows by the type of the current child,
/// so the values are fixed and stay below 13.
/// </summary>
public enum EBehaviorType
{
	BT_NONE = 0,
	BT_MOVE = 1,
	BT_APPROACHTARGET = 3,
	BT_ATTACKTARGET = 4,
	BT_ATTACKMOVE = 5,
	BT_CONTROLLED = 6,
	BT_DEFEND = 7,
	BT_FOLLOW = 8,
}
