/// <summary>
/// Trail event kinds and apply flags of AnimTrailEventInfo; no code names a member.
/// </summary>
public enum ETrailEventType
{
}

public enum ETrailApplyFlag
{
}
