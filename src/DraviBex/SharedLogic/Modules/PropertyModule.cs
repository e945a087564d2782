using System.Collections.Generic;
using DraviBex.SharedLogicBase;

namespace DraviBex.SharedLogic.Modules
{
    /// <summary>
    /// The properties the player owns: the items of the item table. Each is bought once, at its price in the definitions;
    /// a real-money item only comes with its store purchase.
    /// </summary>
    public class PropertyModule : SharedLogicModule
    {
        /// <summary>
        /// Buys the item if the player does not own it yet and can pay all of its price; otherwise nothing
        /// happens.
        /// </summary>
        public void BuyProperty(string propertyId)
        {
            var price = GetPrice(propertyId);
            if (price == null || Profile.Properties.Contains(propertyId))
            {
                return;
            }
            if (Logic.GetModule<MoneyModule>().Pay(price))
            {
                Profile.Properties.Add(propertyId);
            }
        }

        /// <summary>
        /// Whether the player owns the property or item; an item that asks for no currency is the player's from the start.
        /// </summary>
        public bool HaveProperty(string propertyId)
        {
            var item = Definitions.itemsData.Find(x => x.Id == propertyId);
            return Profile.Properties.Contains(propertyId)
                || (item != null && item.PackageId == null && item.Costs.TrueForAll(x => x.Type == CurrencyType.LEVEL || x.Cost == 0));
        }

        /// <summary>
        /// The item's costs; null for an id that the item table doesn't hold and for a real-money item.
        /// </summary>
        private List<CurrencyCost> GetPrice(string propertyId)
        {
            var item = Definitions.itemsData.Find(x => x.Id == propertyId);
            return item != null && item.PackageId == null ? item.Costs : null;
        }
    }
}
