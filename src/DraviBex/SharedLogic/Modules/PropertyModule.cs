using DraviBex.SharedLogicBase;

namespace DraviBex.SharedLogic.Modules
{
    /// <summary>
    /// The properties the player owns. Each is bought once, at its price in the definitions.
    /// </summary>
    public class PropertyModule : SharedLogicModule
    {
        /// <summary>
        /// Buys the property if the player does not own it yet and can pay for it; otherwise nothing happens.
        /// </summary>
        public void BuyProperty(string propertyId)
        {
            var property = Definitions.PropertyDefs.Find(x => x.Id == propertyId);
            if (property == null || Profile.Properties.Contains(propertyId))
            {
                return;
            }
            if (Logic.GetModule<MoneyModule>().Pay(property.PriceCurrency, property.Price))
            {
                Profile.Properties.Add(propertyId);
            }
        }
    }
}
