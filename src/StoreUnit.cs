/// <summary>
/// Price currencies for the store: US dollars is zero and Korean won is one.
/// </summary>
public enum StoreUnit
{
	US_Dollar,
	KR_Won,
}
