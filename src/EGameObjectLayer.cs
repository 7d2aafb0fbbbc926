/// <summary>
/// Layer numbers. The units sit on 12 to 23 (blue on 12, 14, 17 and 22, red on 13, 15, 18 and 23,
/// as the picking masks of ClGameControl take them); taps are cast at the terrain (20) and the
/// option layer (21). Projectiles keep below them.
/// </summary>
public enum EGameObjectLayer
{
	GOL_Default = 0,
	GOL_BlueProjectile = 10,
	GOL_RedProjectile = 11,
	GOL_Terrain = 20,
}
