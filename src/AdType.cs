/// <summary>
/// The kind of ad an ad partnership shows: an interstitial or a rewarded one (each from its own zone).
/// </summary>
public enum AdType
{
    INTERSTITIAL,
    REWARDED
}
