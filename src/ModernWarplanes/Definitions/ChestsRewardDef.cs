namespace ModernWarplanes.Definitions
{
    /// <summary>
    /// One reward that a chest or a day of the daily rewards gives: an amount of one currency.
    /// </summary>
    public class ChestsRewardDef
    {
        public CurrencyType Type;
        public int Amount;
    }
}
