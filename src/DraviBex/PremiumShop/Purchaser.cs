using System;
using System.Collections.Generic;
using DraviBex.SharedLogic;
using DraviBex.SharedLogic.Modules;
using DraviBex.SharedLogicClient;
using DraviBex.UI;
using I2.Loc;
using UnityDI;
using UnityEngine;
using UnityEngine.Purchasing;

namespace DraviBex.PremiumShop
{
    /// <summary>
    /// In-app purchases: sells the premium shop's products through the store, shows the payment overlay while a
    /// purchase is open, and claims each paid product through the shared logic.
    /// </summary>
    public class Purchaser : MonoBehaviour, IStoreListener
    {
        /// <summary>
        /// Resources path of the overlay shown while a payment is being processed.
        /// </summary>
        public static string ProcessingPaymentPrefab;

        [Dependency]
        private Definitions _definitions;

        private IStoreController _storeController;
        private GameObject _processingPayment;

        /// <summary>
        /// Raised for each paid product once it has been claimed.
        /// </summary>
        public event Action<Product> OnProductPurchased;

        /// <summary>
        /// The store's products; none until the store is initialized.
        /// </summary>
        public Product[] Products
        {
            get { return IsInitialized() ? _storeController.products.all : new Product[0]; }
        }

        private void Start()
        {
            // Every premium shop definition is a store product under its definition id.
            var builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());
            foreach (var id in _definitions.WarplanesPremiumShopItemDefDict.Keys)
            {
                builder.AddProduct(id, ProductType.Consumable);
            }

            UnityPurchasing.Initialize(this, builder);
        }

        public bool IsInitialized()
        {
            return _storeController != null;
        }

        /// <summary>
        /// The store's localized price; empty while the store is not ready or for a product it does not sell.
        /// </summary>
        public string GetPriceString(string id)
        {
            var product = GetProduct(id);
            return product != null ? product.metadata.localizedPriceString : string.Empty;
        }

        public void BuyProductID(string id)
        {
            var product = GetProduct(id);
            if (product == null)
            {
                Debug.LogError("[Purchaser] Can't buy " + id + ": the store is not ready or does not sell it");
                return;
            }

            _processingPayment = Instantiate(Resources.Load<GameObject>(ProcessingPaymentPrefab));
            _storeController.InitiatePurchase(product);
        }

        public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
        {
            _storeController = controller;
        }

        public void OnInitializeFailed(InitializationFailureReason error)
        {
            Debug.LogError("[Purchaser] Store initialization failed: " + error);
        }

        /// <summary>
        /// The product is claimed with its receipt; the shared logic grants it.
        /// </summary>
        public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e)
        {
            HideProcessingPayment();

            var product = e.purchasedProduct;
            Claim(product);

            if (OnProductPurchased != null)
            {
                OnProductPurchased(product);
            }

            return PurchaseProcessingResult.Complete;
        }

        /// <summary>
        /// Claims a product that holds its receipt: the shared logic gives the product when the receipt names a store and a
        /// transaction id not claimed before.
        /// </summary>
        public void Claim(Product product)
        {
            var receipt = (Dictionary<string, object>)MiniJson.JsonDecode(product.receipt);
            SharedLogicCommand.PremiumShopModule.ClaimItem(product.definition.id, new UnityPurchaseReceipt
            {
                Store = (string)receipt["Store"],
                TransactionID = (string)receipt["TransactionID"],
                Payload = (string)receipt["Payload"]
            });
        }

        /// <summary>
        /// Nothing is given; the player is told that the purchase was not made.
        /// </summary>
        public void OnPurchaseFailed(Product product, PurchaseFailureReason reason)
        {
            HideProcessingPayment();
            Debug.LogWarning("[Purchaser] Purchase of " + product.definition.id + " failed: " + reason);
            GenericMessageBoxScreen.Show(new GenericMessageBoxDef
            {
                Caption = ScriptLocalization.Get("PurchaseFailedCaption"),
                Description = ScriptLocalization.Get("PurchaseFailed"),
                ButtonALabel = ScriptLocalization.Get("OK"),
                ButtonAAction = () => { }
            });
        }

        private Product GetProduct(string id)
        {
            return IsInitialized() ? _storeController.products.WithID(id) : null;
        }

        private void HideProcessingPayment()
        {
            if (_processingPayment != null)
            {
                Destroy(_processingPayment);
                _processingPayment = null;
            }
        }
    }
}
