/// <summary>
/// The command a unit is carrying out; UCS_NONE is 0.
/// </summary>
public enum EUnitCommandState
{
	UCS_NONE,
	UCS_MOVE_FORCE,
	UCS_ATTACK_TARGET,
	UCS_ATTACK_GROUND,
	UCS_ATTACK_GROUND_ATTACK_TARGET,
}
