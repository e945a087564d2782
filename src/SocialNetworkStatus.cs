/// <summary>
/// Progress of SocialNetwork's start-up.
/// </summary>
public enum SocialNetworkStatus
{
	NotInitialized,
	Initializing,
	Initialized,
	InitializationFailed
}
