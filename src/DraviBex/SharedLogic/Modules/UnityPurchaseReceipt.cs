namespace DraviBex.SharedLogic.Modules
{
    /// <summary>
    /// The store's receipt of an in-app purchase, sent with the claim of the bought item.
    /// </summary>
    public class UnityPurchaseReceipt
    {
        public string Store;
        public string TransactionID;
        public string Payload;
    }
}
