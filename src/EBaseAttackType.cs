/// <summary>
/// Which damage a base attack deals.
/// </summary>
public enum EBaseAttackType
{
	BAT_PHYSICAL,
	BAT_MAGICAL,
}
