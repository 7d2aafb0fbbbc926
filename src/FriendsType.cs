/// <summary>
/// Categories of friends, with None as the zero default value.
/// </summary>
public enum FriendsType
{
	None = 0,
	Friends,
	Facebook,
	Phonebook,
	Search,
}
