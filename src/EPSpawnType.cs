/// <summary>
/// Where a particle event puts its effect; the Once kinds fire once per animation run.
/// </summary>
public enum EPSpawnType
{
	Parent,
	ParentOnce,
	World,
	WorldOnce,
	Ground,
	GroundOnce,
	ParentOnce_Destroy,
}
