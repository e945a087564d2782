// Stand-in for Unity IAP's products (UnityEngine.Purchasing): each has its id, the price that Unity's fake store
// gives every product, and a receipt once it has been paid.
namespace UnityEngine.Purchasing
{
    public enum ProductType
    {
        Consumable
    }

    public class ProductDefinition
    {
        internal ProductDefinition(string id)
        {
            this.id = id;
        }

        public string id { get; private set; }
    }

    public class ProductMetadata
    {
        public string localizedPriceString
        {
            get { return "$0.01"; }
        }

        public decimal localizedPrice
        {
            get { return 0.01m; }
        }

        public string isoCurrencyCode
        {
            get { return "USD"; }
        }
    }

    public class Product
    {
        internal Product(string id)
        {
            definition = new ProductDefinition(id);
            metadata = new ProductMetadata();
        }

        public ProductDefinition definition { get; private set; }

        public ProductMetadata metadata { get; private set; }

        /// <summary>
        /// Unity's unified receipt (JSON with Store, TransactionID and Payload); null until the product is paid.
        /// </summary>
        public string receipt { get; internal set; }

        public bool hasReceipt
        {
            get { return !string.IsNullOrEmpty(receipt); }
        }
    }

    public class ProductCollection
    {
        internal ProductCollection(Product[] products)
        {
            all = products;
        }

        public Product[] all { get; private set; }

        public Product WithID(string id)
        {
            foreach (var product in all)
            {
                if (product.definition.id == id)
                {
                    return product;
                }
            }
            return null;
        }
    }
}
