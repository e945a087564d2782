/// <summary>
/// How a premium shop item is paid for: by watching an ad, or at its full store price.
/// </summary>
public enum PremiumRewardPrice
{
    ByAds,
    Full
}
