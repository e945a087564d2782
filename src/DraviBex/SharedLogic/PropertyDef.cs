namespace DraviBex.SharedLogic
{
    /// <summary>
    /// A property the player can own once, and its price.
    /// </summary>
    public class PropertyDef
    {
        public string Id;
        public CurrencyType PriceCurrency;
        public int Price;
    }
}
