namespace DraviBex.PremiumShop
{
    /// <summary>
    /// Settings of the purchaser; the game sets none, so the container only holds the one instance.
    /// </summary>
    public class PurchaserSettings
    {
    }
}
