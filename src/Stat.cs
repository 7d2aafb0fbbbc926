/// <summary>
/// Unit statistics, numbered implicitly from zero in declaration order.
/// </summary>
public enum Stat
{
	HP,
	Mana,
	AttackDamage,
	AbilityPower,
	Armor,
	MagicResist,
	AttackRange,
	CriticalDamage,
	AttackSpeed,
	DrainHP,
	RegenMana,
	CoolDown,
	RegenHP,
	MoveSpeed,
}
