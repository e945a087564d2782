// Stand-in for Unity IAP's set-up and purchase flow (UnityEngine.Purchasing): the store sells the products it was
// set up with and answers at once. Every purchase fails as unpaid (PaymentDeclined), except the next purchase of a
// product that a test has marked paid, which gets a fake-store receipt and goes to ProcessPurchase.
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
                product.receipt = "{\"Store\":\"fake\",\"TransactionID\":\"" + Guid.NewGuid().ToString("N")
                    + "\",\"Payload\":\"ThisIsFakeReceiptData\"}";
                _listener.ProcessPurchase(new PurchaseEventArgs(product));
            }
        }
    }
}
