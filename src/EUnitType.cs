/// <summary>
/// Bit flags, so a mask can hold several kinds; UT_LIFE is every living kind.
/// </summary>
[System.Flags]
public enum EUnitType
{
	None = 0,
	UT_CHAMP = 1,
	UT_MINION = 2,
	UT_MINION_RANGE = 4,
	UT_TURRET = 8,
	UT_NEXUS = 16,
	UT_LIFE = UT_CHAMP | UT_MINION | UT_MINION_RANGE,
	UT_ALL = 31,
}
