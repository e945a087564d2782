// Stand-in for Unity IAP's set-up and purchase flow (UnityEngine.Purchasing): the store sells the products it was
// set up with and answers at once. Every purchase fails as unpaid (PaymentDeclined), except the next purchase of a
// product that a test has marked paid, which gets a Google Play receipt and goes to ProcessPurchase. The store keeps
// the receipts it issued, for the receipt validator stand-in to check.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.Purchasing
{
    public interface IPurchasingModule
    {
    }

    public interface IExtensionProvider
    {
    }

    public class StandardPurchasingModule : IPurchasingModule
    {
        public static StandardPurchasingModule Instance()
        {
            return new StandardPurchasingModule();
        }
    }

    public class ConfigurationBuilder
    {
        internal readonly List<string> ProductIds = new List<string>();

        public static ConfigurationBuilder Instance(IPurchasingModule module)
        {
            return new ConfigurationBuilder();
        }

        /// <summary>
        /// The stand-in sells every type of product the same way.
        /// </summary>
        public ConfigurationBuilder AddProduct(string id, ProductType type)
        {
            ProductIds.Add(id);
            return this;
        }
    }

    /// <summary>
    /// The stand-in store always initializes, so it never reports one of these.
    /// </summary>
    public enum InitializationFailureReason
    {
    }

    public enum PurchaseFailureReason
    {
        PaymentDeclined
    }

    public enum PurchaseProcessingResult
    {
        Complete
    }

    public class PurchaseEventArgs
    {
        internal PurchaseEventArgs(Product purchasedProduct)
        {
            this.purchasedProduct = purchasedProduct;
        }

        public Product purchasedProduct { get; private set; }
    }

    public interface IStoreListener
    {
        void OnInitialized(IStoreController controller, IExtensionProvider extensions);
        void OnInitializeFailed(InitializationFailureReason error);
        PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e);
        void OnPurchaseFailed(Product i, PurchaseFailureReason p);
    }

    public interface IStoreController
    {
        ProductCollection products { get; }
        void InitiatePurchase(Product product);
    }

    public static class UnityPurchasing
    {
        private static readonly HashSet<string> _paid = new HashSet<string>();
        private static readonly HashSet<string> _issued = new HashSet<string>();

        public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
        {
            var products = builder.ProductIds.Select(id => new Product(id)).ToArray();
            listener.OnInitialized(new StoreController(listener, new ProductCollection(products)), null);
        }

        /// <summary>
        /// For a test: the next purchase of the product is paid.
        /// </summary>
        internal static void MarkPaid(string productId)
        {
            _paid.Add(productId);
        }

        /// <summary>
        /// Whether this store issued the receipt for the product.
        /// </summary>
        internal static bool Issued(string productId, string receipt)
        {
            return _issued.Contains(productId + "\n" + receipt);
        }

        private static string Json(params string[] namesAndValues)
        {
            var fields = new Dictionary<string, string>();
            for (var i = 0; i < namesAndValues.Length; i += 2)
            {
                fields[namesAndValues[i]] = namesAndValues[i + 1];
            }
            return System.Text.Json.JsonSerializer.Serialize(fields);
        }

        private class StoreController : IStoreController
        {
            private readonly IStoreListener _listener;

            public StoreController(IStoreListener listener, ProductCollection products)
            {
                _listener = listener;
                this.products = products;
            }

            public ProductCollection products { get; private set; }

            public void InitiatePurchase(Product product)
            {
                if (!_paid.Remove(product.definition.id))
                {
                    _listener.OnPurchaseFailed(product, PurchaseFailureReason.PaymentDeclined);
                    return;
                }
                // Unity's receipt; on Google Play its Payload holds the purchase's json and its signature.
                var transaction = Guid.NewGuid().ToString("N");
                var purchase = Json("orderId", transaction, "productId", product.definition.id);
                product.receipt = Json("Store", "GooglePlay", "TransactionID", transaction,
                    "Payload", Json("json", purchase, "signature", Guid.NewGuid().ToString("N")));
                _issued.Add(product.definition.id + "\n" + product.receipt);
                _listener.ProcessPurchase(new PurchaseEventArgs(product));
            }
        }
    }
}
