/// <summary>
/// A minion prefab field that no code reads.
/// </summary>
public enum EMinionType
{
}
