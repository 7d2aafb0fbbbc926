/// <summary>
/// Bit flags; TT_ALL holds every team.
/// </summary>
[System.Flags]
public enum ETeamType
{
	TT_BLUE = 1,
	TT_RED = 2,
	TT_NEUTRAL = 4,
	TT_ALL = 7,
}
