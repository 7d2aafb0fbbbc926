/// <summary>
/// Minion identifiers with explicit values from 1000 to 1009, whatever their declaration order.
/// </summary>
public enum MinionID
{
	Paladin = 1001,
	AuraEnchanter = 1000,

	Blue1 = 1002,
	Blue2 = 1003,
	Blue3 = 1004,
	Blue4 = 1005,
	Red1 = 1006,
	Red2 = 1007,
	Red3 = 1008,
	Red4 = 1009,
};
