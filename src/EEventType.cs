/// <summary>
/// AI events. The transition tables index their columns by these numbers, so the values are fixed
/// and stay below 25.
/// </summary>
public enum EEventType
{
	EVT_DONE = 1,
	EVT_FAILED = 2,
	EVT_ARRIVED = 3,
	EVT_TARGET_DIED = 4,
	EVT_TARGET_LOST = 5,
	EVT_TARGET_OUT_OF_RANGE = 6,
	EVT_ATTACKED = 7,
	EVT_SEE_TARGET = 8,
	EVT_DIED = 10,
	EVT_CLICKED_GROUND = 11,
	EVT_CLICKED_UNIT = 12,
	EVT_FRONT_LINE = 15,
	EVT_HEALED = 16,
	EVT_LEVEL_UP = 17,
	EVT_ALLY_NEEDS_HELP = 19,
}
