/// <summary>
/// US_INVALID (0) means no state queued.
/// </summary>
public enum EUnitState
{
	US_INVALID,
	US_IDLE,
	US_MOVE,
	US_BASE_ATTACK,
	US_DEAD,
	US_DONT,
}
