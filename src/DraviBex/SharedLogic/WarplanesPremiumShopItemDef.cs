using System.Collections.Generic;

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

        /// <summary>
        /// The currency that Amount counts.
        /// </summary>
        public CurrencyType Currency;
        public int Amount;
        public int EventCurrency;
        public bool AvailableByAds;

        /// <summary>
        /// What a package gives besides Amount: currencies, and items (ids of the item table) that become the player's.
        /// </summary>
        public List<CurrencyCost> Currencies = new List<CurrencyCost>();
        public List<string> Items = new List<string>();
    }
}
