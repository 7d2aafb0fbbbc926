/// <summary>
/// Kinds of scripted story sequence, from opening and boss level to endings.
/// </summary>
public enum SCRIPTTYPE
{
	_Opening_,
	_BossLevel_,
	_Ending_,

	_MiddleEvent_,
	_MiddleEnding_,
}
