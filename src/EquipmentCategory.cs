/// <summary>
/// The slot an equipment item belongs to; None is 0.
/// </summary>
public enum EquipmentCategory
{
	None,
	Sword,
	Gloves,
	Armor,
	Boots,
}
