namespace DraviBex.SharedLogic
{
    /// <summary>
    /// The upgrade of an item to a level: its price, how long it runs (seconds), and the hard currency that finishes it
    /// at once.
    /// </summary>
    public class UpgradeDef
    {
        public string Id;
        public int Level;
        public CurrencyType Currency;
        public int Price;
        public int Time;
        public int ForcePrice;
    }
}
