/// <summary>
/// Equipment identifiers in three numbered tiers per kind, plus equipment stat categories.
/// </summary>
public enum EquipmentID
{
	None = 0,
	Sword_1,
	Sword_2,
	Sword_3,
	Gloves_1,
	Gloves_2,
	Gloves_3,
	Armor_1,
	Armor_2,
	Armor_3,
	Boots_1,
	Boots_2,
	Boots_3,
	Potion,
}

public enum EquipmentType
{
	None = 0,
	Ad,
	AttackSpeed,
	Armor,
	MoveSpeed,
}
