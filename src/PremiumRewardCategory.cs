/// <summary>
/// What a premium shop item gives: currency, a ship, or the premium subscription.
/// </summary>
public enum PremiumRewardCategory
{
    Currency,
    Ships,
    PremiumSubscription
}
