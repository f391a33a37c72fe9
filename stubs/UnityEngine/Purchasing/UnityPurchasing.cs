// Stand-in for Unity IAP's store (UnityEngine.Purchasing): it sells the products it is given, but every purchase answers "not paid".
using System;
using System.Collections.Generic;

namespace UnityEngine.Purchasing
{
    public interface IStoreListener
    {
        void OnInitializeFailed(InitializationFailureReason error);
        void OnInitialized(IStoreController controller, IExtensionProvider extensions);
        PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs args);
        void OnPurchaseFailed(Product product, PurchaseFailureReason reason);
    }

    public interface IStoreController
    {
        ProductCollection products { get; }
        void InitiatePurchase(Product product);
    }

    public interface IExtensionProvider
    {
        T GetExtension<T>();
    }

    public interface IAppleExtensions
    {
        void RestoreTransactions(Action<bool> callback);
    }

    public class StandardPurchasingModule
    {
        public static StandardPurchasingModule Instance()
        {
            return new StandardPurchasingModule();
        }
    }

    public class ConfigurationBuilder
    {
        internal readonly List<ProductDefinition> definitions = new List<ProductDefinition>();

        public static ConfigurationBuilder Instance(StandardPurchasingModule module)
        {
            return new ConfigurationBuilder();
        }

        public void AddProducts(IEnumerable<ProductDefinition> products)
        {
            definitions.AddRange(products);
        }
    }

    public static class UnityPurchasing
    {
        // Only a test sets this, to have purchases answered as paid.
        internal static bool answersPaid;

        public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
        {
            if (builder.definitions.Count == 0)
            {
                listener.OnInitializeFailed(InitializationFailureReason.NoProductsAvailable);
                return;
            }
            Debug.Log("Purchasing: initialized with " + builder.definitions.Count + " products");
            Store store = new Store(listener, builder.definitions);
            // The listener is called before Initialize returns, whereas Unity IAP calls it later,
            // once the store has answered.
            listener.OnInitialized(store, store);
        }

        private class Store : IStoreController, IExtensionProvider, IAppleExtensions
        {
            private readonly IStoreListener listener;

            public ProductCollection products { get; private set; }

            public Store(IStoreListener listener, List<ProductDefinition> definitions)
            {
                this.listener = listener;
                products = new ProductCollection(definitions.ConvertAll(d => new Product(d)));
            }

            public void InitiatePurchase(Product product)
            {
                if (answersPaid)
                {
                    Debug.Log("Purchasing: " + product.definition.id + " paid");
                    product.hasReceipt = true;
                    // The returned result is dropped, while Unity IAP uses it to decide whether
                    // the purchase is finished.
                    listener.ProcessPurchase(new PurchaseEventArgs(product));
                }
                else
                {
                    Debug.Log("Purchasing: " + product.definition.id + " not paid");
                    listener.OnPurchaseFailed(product, PurchaseFailureReason.PaymentDeclined);
                }
            }

            public T GetExtension<T>()
            {
                return this is T ? (T)(object)this : default(T);
            }

            public void RestoreTransactions(Action<bool> callback)
            {
                Debug.Log("Purchasing: no transactions to restore");
                // Reports success at once without replaying any earlier purchase through
                // ProcessPurchase, as Apple's restore would.
                callback(true);
            }
        }
    }
}
