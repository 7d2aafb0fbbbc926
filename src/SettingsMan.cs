/// <summary>
/// Sound settings of the units: effects on and full volume.
/// </summary>
public class SettingsMan
{
	public static readonly SettingsMan Instance = new SettingsMan();

	public bool bPlayHeroEffects = true;
	public bool bPlayMinionEffects = true;
	public float fHeroVolumeScale = 1f;
	public float fMinionVolumeScale = 1f;
}
