/// <summary>
/// Skill casting styles with fixed numeric codes, and target filters defined as combinable bit
/// flags.
/// </summary>
public enum SkillType
{
	ST_TARGET = 0,
	ST_SELF_BUFF = 1,
	ST_GROUND = 2,
	ST_DIRECTION = 3,
	ST_PASSIVE = 4,
	ST_TOGGLE = 5,
	ST_DIRECTION_SECTOR = 6,
	ST_GROUND_BOX = 7,
	ST_TARGET_SECTOR = 8,
	ST_GROUND_SECTOR = 9,
	ST_SELF_OFFENSIVE = 10,
};

public enum SkillTargetFilter
{
	/// <summary>
	/// Each base filter is one bit, so combined filters are ORed together; for example, opposite
	/// team plus neutral is 1 | 4 = 5.
	/// </summary>
	STF_OPPOSITE_TEAM = (0x1 << 0),
	STF_ALLIES = (0x1 << 1),
	STF_NEUTRAL = (0x1 << 2),
	STF_HEROES_ONLY = (0x1 << 3),

	STF_OPPOSITE_TEAM_AND_NEUTRAL = STF_OPPOSITE_TEAM | STF_NEUTRAL,
	STF_ALLIES_AND_NEUTRAL = STF_ALLIES | STF_NEUTRAL,
	STF_OPPOSITE_TEAM_HEROES_ONLY = STF_OPPOSITE_TEAM | STF_HEROES_ONLY,
	STF_ALLIES_HEROES_ONLY = STF_ALLIES | STF_HEROES_ONLY
};
