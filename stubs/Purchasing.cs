// Stands in for Unity IAP: a store that answers unpaid; only UnityPurchasing.AllowNextPurchase() (a test's call) lets one purchase through.
using System;
using System.Collections.Generic;

namespace UnityEngine.Purchasing
{
    public enum ProductType { Consumable, NonConsumable, Subscription }
    public enum PurchaseProcessingResult { Complete, Pending }
    public enum PurchaseFailureReason { PurchasingUnavailable, ExistingPurchasePending, ProductUnavailable, SignatureInvalid, UserCancelled, PaymentDeclined, DuplicateTransaction, Unknown }
    public enum InitializationFailureReason { PurchasingUnavailable, NoProductsAvailable, AppNotKnown }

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

    public interface IStoreExtension { }

    public interface IExtensionProvider
    {
        T GetExtension<T>() where T : IStoreExtension;
    }

    public interface IAppleExtensions : IStoreExtension
    {
        void RestoreTransactions(Action<bool> callback);
    }

    public interface IPurchasingModule { }

    public class StandardPurchasingModule : IPurchasingModule
    {
        public static StandardPurchasingModule Instance() { return new StandardPurchasingModule(); }
    }

    public class ConfigurationBuilder
    {
        internal List<ProductDefinition> products = new List<ProductDefinition>();

        public static ConfigurationBuilder Instance(IPurchasingModule module) { return new ConfigurationBuilder(); }

        public ConfigurationBuilder AddProduct(string id, ProductType type)
        {
            products.Add(new ProductDefinition(id, type));
            return this;
        }
    }

    public class ProductDefinition
    {
        public string id { get; private set; }
        public ProductType type { get; private set; }

        public ProductDefinition(string id, ProductType type) { this.id = id; this.type = type; }
    }

    public class ProductMetadata
    {
        // The store sets prices; the stand-in has none.
        public string localizedPriceString = "";
    }

    public class Product
    {
        public ProductDefinition definition { get; private set; }
        public ProductMetadata metadata { get; private set; }
        public bool availableToPurchase { get; private set; }

        internal Product(ProductDefinition definition)
        {
            this.definition = definition;
            metadata = new ProductMetadata();
            availableToPurchase = true;
        }
    }

    public class ProductCollection
    {
        private List<Product> all = new List<Product>();

        internal void Add(Product p) { all.Add(p); }

        public Product WithID(string id) { return all.Find(p => p.definition.id == id); }
    }

    public class PurchaseEventArgs
    {
        public Product purchasedProduct { get; private set; }

        public PurchaseEventArgs(Product purchasedProduct) { this.purchasedProduct = purchasedProduct; }
    }

    public static class UnityPurchasing
    {
        internal static bool allowNext;

        // Test hook: the next InitiatePurchase goes through as paid.
        public static void AllowNextPurchase() { allowNext = true; }

        public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
        {
            Store store = new Store(listener);
            foreach (ProductDefinition d in builder.products)
                store.products.Add(new Product(d));
            // OnInitialized is called at once, before Initialize returns, and initialization never
            // fails here; Unity IAP reports either result later.
            listener.OnInitialized(store, store);
        }
    }

    class Store : IStoreController, IExtensionProvider, IAppleExtensions
    {
        IStoreListener listener;
        public ProductCollection products { get; private set; }

        public Store(IStoreListener listener) { this.listener = listener; products = new ProductCollection(); }

        public void InitiatePurchase(Product product)
        {
            if (UnityPurchasing.allowNext)
            {
                UnityPurchasing.allowNext = false;
                // The returned result is ignored, so a Pending purchase is never delivered again,
                // unlike Unity IAP, which repeats pending purchases.
                listener.ProcessPurchase(new PurchaseEventArgs(product));
                return;
            }
            Debug.Log("Purchase of '" + product.definition.id + "': payment declined");
            listener.OnPurchaseFailed(product, PurchaseFailureReason.PaymentDeclined);
        }

        public T GetExtension<T>() where T : IStoreExtension { return (T)(object)this; }

        /// <summary>
        /// Restoring always reports false at once, with no purchases restored.
        /// </summary>
        public void RestoreTransactions(Action<bool> callback) { callback(false); }
    }
}

namespace UnityEngine.Purchasing.Security
{
    // Receipt validation is not used by the callers; the namespace only has to exist.
    public class CrossPlatformValidator { }
}
