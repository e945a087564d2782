// Stands in for the receipt validator server, in process at the address that the start gives it (Url). It holds no
// store's keys and so can prove no receipt paid: every receipt is answered as not valid.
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
            UnityEngine.Debug.Log("[ReceiptValidator] " + productId + ": receipt not valid");
            return "{\"IsValid\":false,\"IsTest\":false}";
        }
    }
}
