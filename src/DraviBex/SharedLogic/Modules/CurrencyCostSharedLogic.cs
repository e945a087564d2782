namespace DraviBex.SharedLogic.Modules
{
    /// <summary>
    /// An amount of one currency, as the shared logic takes it.
    /// </summary>
    public class CurrencyCostSharedLogic
    {
        public CurrencyType Type;
        public int Cost;
    }
}
