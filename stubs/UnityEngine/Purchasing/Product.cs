// Stand-in for Unity IAP's products and results (UnityEngine.Purchasing).
using System.Collections.Generic;

namespace UnityEngine.Purchasing
{
    public enum ProductType
    {
        Consumable,
        NonConsumable
    }

    public enum PurchaseProcessingResult
    {
        Complete
    }

    public enum PurchaseFailureReason
    {
        PaymentDeclined
    }

    public enum InitializationFailureReason
    {
        NoProductsAvailable
    }

    public class ProductDefinition
    {
        public string id { get; private set; }
        public string storeSpecificId { get; private set; }

        public ProductDefinition(string id, ProductType type)
        {
            // The type is not kept, so unlike Unity IAP's ProductDefinition there is no type
            // property, and storeSpecificId simply repeats the id.
            this.id = storeSpecificId = id;
        }
    }

    public class Product
    {
        public ProductDefinition definition { get; private set; }
        public bool hasReceipt { get; internal set; }

        internal Product(ProductDefinition definition)
        {
            this.definition = definition;
        }

        // Every product the store was given is on sale.
        public bool availableToPurchase
        {
            get { return true; }
        }
    }

    public class ProductCollection
    {
        private readonly List<Product> all;

        internal ProductCollection(List<Product> all)
        {
            this.all = all;
        }

        public Product WithID(string id)
        {
            return all.Find(p => p.definition.id == id);
        }
    }

    public class PurchaseEventArgs
    {
        public Product purchasedProduct { get; private set; }

        internal PurchaseEventArgs(Product product)
        {
            purchasedProduct = product;
        }
    }
}
