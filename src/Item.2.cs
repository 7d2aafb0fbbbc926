/// <summary>
/// Item enumerations: item box slots, enchantments, item identifiers and item categories.
/// </summary>
public enum ITEMBOX_ITEM : int
{
	HEALTHPOTION,
	MANAPOTION,
	REJUVENATIONPOTION,
	MIRACLEITEM_1,
	MIRACLEITEM_2,

	/// <summary>
	/// MAX_ITEMBOX comes after the five slots, so its value is 5, the slot count, not an item.
	/// </summary>
	MAX_ITEMBOX
}

public enum ItemEnchantment
{
	/// <summary>
	/// None is -1 so the real enchantments start at index 0.
	/// </summary>
	None = -1,

	Destruction = 0,
	Gravity,
	Vengeance,
	Enchantment,
	Frost,
	Sorcery,
	Weaken,
	Piercing,
	Curse,
	MagicPenetration,
	Protection,
	Assasin,
	Archmage,
	Silence,
	Titan,
	Fortune,
	Saint,
	Commander,
	Thunder,
	Purification,
	Savage,
	Phoenix,
	Talent,
	Witchcraft,
	Wisdom,
	Ravage,
	Apocalypse,
	Adamant,
	Divinity,
	Flash,
};

public enum ItemID
{
	None,

	Cash,
	Resurrection,
	Potion,
	Strength,
	coin,
};

public enum ItemType
{
	HeroItem,
	Potion,
	Spell,
	TurretUpgradeParts,
	PowerScroll,
	Etc,
	CELPack,
	GoldPack,
	ItemPack,
	Strategy,
	Quest,
	Hero,
};
