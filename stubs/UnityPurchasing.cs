// Stand-in for Unity Purchasing (UnityEngine.Purchasing): a store with the game's catalogue that answers unpaid;
// only a test's own call (UnityPurchasing.PaymentsAcceptedForTests = true) makes it pay.
using System.Collections.Generic;

namespace UnityEngine.Purchasing
{
    public enum ProductType { Consumable }
    public enum InitializationFailureReason { PurchasingUnavailable, AppNotKnown, NoProductsAvailable }
    public enum PurchaseFailureReason { PurchasingUnavailable, ExistingPurchasePending, ProductUnavailable, SignatureInvalid, UserCancelled, PaymentDeclined, Unknown }
    public enum PurchaseProcessingResult { Complete }

    public interface IStoreListener
    {
        void OnInitialized(IStoreController controller, IExtensionProvider extensions);
        void OnInitializeFailed(InitializationFailureReason error);
        void OnPurchaseFailed(Product product, PurchaseFailureReason reason);
        PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e);
    }

    public interface IStoreController
    {
        ProductCollection products { get; }
        void InitiatePurchase(Product product);
    }

    public interface IExtensionProvider { }

    public class ProductDefinition { public string id; }
    public class ProductMetadata { public string localizedPriceString; }

    public class Product
    {
        public ProductDefinition definition = new ProductDefinition();
        public ProductMetadata metadata = new ProductMetadata();
        public bool availableToPurchase;
    }

    public class ProductCollection
    {
        internal List<Product> All = new List<Product>();

        public Product WithID(string id)
        {
            return All.Find(p => p.definition.id == id);
        }
    }

    public class PurchaseEventArgs
    {
        public PurchaseEventArgs(Product product) { purchasedProduct = product; }
        public Product purchasedProduct { get; private set; }
    }

    public class StandardPurchasingModule
    {
        public static StandardPurchasingModule Instance() { return new StandardPurchasingModule(); }
    }

    public class ConfigurationBuilder
    {
        internal List<string> Ids = new List<string>();

        public static ConfigurationBuilder Instance(StandardPurchasingModule module) { return new ConfigurationBuilder(); }

        public ConfigurationBuilder AddProduct(string id, ProductType type)
        {
            Ids.Add(id);
            return this;
        }
    }

    public static class UnityPurchasing
    {
        public static bool PaymentsAcceptedForTests = false;

        static readonly Dictionary<string, string> Catalogue = new Dictionary<string, string>
        {
            { "com.talbetro.ig.dimes100", "$0.99" },
            { "com.talbetro.ig.dimes300", "$1.99" },
            { "com.talbetro.ig.dimes1000", "$3.99" },
            { "com.talbetro.ig.dimes5000", "$9.99" },
            { "com.talbetro.ig.dimes10000", "$14.99" }
        };

        public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
        {
            var store = new Store { Listener = listener };
            foreach (string id in builder.Ids)
            {
                if (Catalogue.TryGetValue(id, out string price))
                {
                    var product = new Product { availableToPurchase = true };
                    product.definition.id = id;
                    product.metadata.localizedPriceString = price;
                    store.products.All.Add(product);
                }
            }
            if (store.products.All.Count == 0)
                listener.OnInitializeFailed(InitializationFailureReason.NoProductsAvailable);
            else
                listener.OnInitialized(store, store);
        }

        class Store : IStoreController, IExtensionProvider
        {
            public IStoreListener Listener;
            public ProductCollection products { get; } = new ProductCollection();

            public void InitiatePurchase(Product product)
            {
                if (PaymentsAcceptedForTests)
                    Listener.ProcessPurchase(new PurchaseEventArgs(product));
                else
                    Listener.OnPurchaseFailed(product, PurchaseFailureReason.PaymentDeclined);
            }
        }
    }
}
