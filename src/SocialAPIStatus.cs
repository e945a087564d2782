/// <summary>
/// Progress of a portal API's start-up; SocialNetwork picks the first one that reaches Initialized.
/// </summary>
public enum SocialAPIStatus
{
	NotInitialized,
	Initializing,
	Initialized,
	InitializationFailed
}
