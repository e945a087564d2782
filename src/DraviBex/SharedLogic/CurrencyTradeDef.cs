namespace DraviBex.SharedLogic
{
    /// <summary>
    /// One currency trade: PayAmount of PayCurrency buys ReceiveAmount of ReceiveCurrency.
    /// </summary>
    public class CurrencyTradeDef
    {
        public string Id;
        public CurrencyType PayCurrency;
        public int PayAmount;
        public CurrencyType ReceiveCurrency;
        public int ReceiveAmount;
    }
}
