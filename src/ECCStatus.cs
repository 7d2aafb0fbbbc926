/// <summary>
/// Crowd-control bit flags; CC_NONE is 0.
/// </summary>
[System.Flags]
public enum ECCStatus
{
	CC_NONE = 0,
	CC_STUN = 1,
	CC_PARALYYZED = 2,
	CC_SELFMISS = 4,
	CC_SELFSILENCE = 8,
}
