namespace DraviBex.SharedLogic
{
    /// <summary>
    /// One premium shop item, sold in the store under its key in Definitions.WarplanesPremiumShopItemDefDict.
    /// </summary>
    public class WarplanesPremiumShopItemDef
    {
        /// <summary>
        /// The item's group, as reported to analytics.
        /// </summary>
        public string Type;

        public int Amount;
        public int EventCurrency;
        public bool AvailableByAds;
    }
}
