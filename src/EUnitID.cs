/// <summary>
/// Unit ids: heroes match HeroID, minions MinionID (1000 up) and turrets TurretID (2000 up).
/// </summary>
public enum EUnitID
{
	None = 0,
	UIDC_NONE = 0,
	UIDC_DragonKnight = 1,
	UIDC_Melee = 2,
	UIDC_Range = 3,

	UIDM_Nemesis_2 = 1000,
	UIDM_Taara_1 = 1001,
	UIDM_Blue_1 = 1002,
	UIDM_Blue_2 = 1003,
	UIDM_Blue_3 = 1004,
	UIDM_Red_1 = 1006,
	UIDM_Red_2 = 1007,
	UIDM_Red_3 = 1008,

	UIDT_StandardTurret_Blue = 2001,
	UIDT_StandardTurret_Red = 2002,
}
