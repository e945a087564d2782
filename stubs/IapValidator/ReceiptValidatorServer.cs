// Stands in for the receipt validator server, in process at the address that the start gives it (Url). A receipt is
// valid when the billing stand-in (UnityPurchasing) issued it for that product; none is a test purchase.
namespace ReceiptValidator
{
    public static class ReceiptValidatorServer
    {
        /// <summary>
        /// The validator's address; no request is answered while it is not set.
        /// </summary>
        public static string Url;

        /// <summary>
        /// The answer (JSON with IsValid and IsTest) to a receipt sent to url; null when no validator is there.
        /// </summary>
        public static string Handle(string url, string productId, string receipt)
        {
            if (string.IsNullOrEmpty(Url) || url != Url)
            {
                return null;
            }
            var valid = UnityEngine.Purchasing.UnityPurchasing.Issued(productId, receipt);
            UnityEngine.Debug.Log("[ReceiptValidator] " + productId + ": receipt " + (valid ? "valid" : "not valid"));
            return "{\"IsValid\":" + (valid ? "true" : "false") + ",\"IsTest\":false}";
        }
    }
}
