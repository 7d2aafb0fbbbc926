/// <summary>
/// One small tile of the game's map: what blocks it and the unit standing on it.
/// </summary>
public class ClSmallTileInfo
{
	public EPathType pathType;
	public Charactor standingUnit;
}
