/// <summary>
/// A portal user; id carries the prefix of the portal's API.
/// </summary>
public class SocialNetworkUser
{
	public string id;
	public string firstName;
	public string lastName;
	/// <summary>True when the user plays the game too.</summary>
	public bool isAppUser;
}
