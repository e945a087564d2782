/// <summary>
/// The page of the premium shop that lists an item.
/// </summary>
public enum PremiumShopType
{
    GOLD,
    SILVER,
    PREMIUM,
    PLANES,
    WEAPONS,
    MATERIALS,
    OTHER
}
