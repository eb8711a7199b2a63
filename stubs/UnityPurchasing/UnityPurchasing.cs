// Stand-in for Unity IAP (UnityEngine.Purchasing): a local store that initialises on the next
// frame with the products the game adds, each at a placeholder price, and answers every purchase
// as unpaid (OnPurchaseFailed). Only a test's own call may make it pay (LocalStore.PayForTests).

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

    /// <summary>The local store always initialises, so it never gives a reason.</summary>
    public enum InitializationFailureReason
    {
    }

    public interface IStoreListener
    {
        void OnInitializeFailed(InitializationFailureReason error);

        PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs args);

        void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason);

        void OnInitialized(IStoreController controller, IExtensionProvider extensions);
    }

    public interface IStoreController
    {
        ProductCollection products { get; }

        void InitiatePurchase(Product product);
    }

    public interface IStoreExtension
    {
    }

    public interface IExtensionProvider
    {
        T GetExtension<T>() where T : IStoreExtension;
    }

    public interface IAppleExtensions : IStoreExtension
    {
        void RestoreTransactions(Action<bool> callback);
    }

    public class ProductDefinition
    {
        internal ProductDefinition(string id)
        {
            this.id = id;
        }

        public string id { get; }

        /// <summary>No store-specific ids are configured, so it is the id, as in Unity IAP.</summary>
        public string storeSpecificId
        {
            get { return id; }
        }
    }

    public class ProductMetadata
    {
        internal ProductMetadata(string localizedPriceString)
        {
            this.localizedPriceString = localizedPriceString;
        }

        public string localizedPriceString { get; }
    }

    public class Product
    {
        internal Product(string id, string price)
        {
            definition = new ProductDefinition(id);
            metadata = new ProductMetadata(price);
        }

        public ProductDefinition definition { get; }

        public ProductMetadata metadata { get; }

        public bool availableToPurchase
        {
            get { return true; }
        }
    }

    public class ProductCollection
    {
        private readonly List<Product> _products;

        internal ProductCollection(List<Product> products)
        {
            _products = products;
        }

        /// <summary>The product with that id, or null.</summary>
        public Product WithID(string id)
        {
            return _products.Find(p => p.definition.id == id);
        }
    }

    public class PurchaseEventArgs
    {
        public PurchaseEventArgs(Product purchasedProduct)
        {
            this.purchasedProduct = purchasedProduct;
        }

        public Product purchasedProduct { get; }
    }

    public class StandardPurchasingModule
    {
        private static readonly StandardPurchasingModule _instance = new StandardPurchasingModule();

        public static StandardPurchasingModule Instance()
        {
            return _instance;
        }
    }

    public class ConfigurationBuilder
    {
        internal readonly List<string> ProductIds = new List<string>();

        public static ConfigurationBuilder Instance(StandardPurchasingModule module)
        {
            return new ConfigurationBuilder();
        }

        /// <summary>The type matters only to a real store's bookkeeping.</summary>
        public ConfigurationBuilder AddProduct(string id, ProductType type)
        {
            if (!ProductIds.Contains(id))
            {
                ProductIds.Add(id);
            }
            return this;
        }
    }

    public static class UnityPurchasing
    {
        /// <summary>Hands the listener the local store on the next frame, as the real one answers later.</summary>
        public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
        {
            var store = new LocalStore(listener, builder.ProductIds);
            Action deliver = null;
            deliver = () =>
            {
                Engine.Updated -= deliver;
                Debug.Log("[store] initialised with " + builder.ProductIds.Count + " products");
                listener.OnInitialized(store, store);
            };
            Engine.Updated += deliver;
        }
    }

    /// <summary>The store that UnityPurchasing.Initialize hands out: every purchase is unpaid.</summary>
    public class LocalStore : IStoreController, IExtensionProvider, IAppleExtensions
    {
        /// <summary>The placeholder price of every product (no real catalogue is here).</summary>
        private const string PlaceholderPrice = "$0.99";

        /// <summary>Tests only; nothing in the game or host sets it. When true, a purchase is paid
        /// (ProcessPurchase) instead of declined.</summary>
        public static bool PayForTests;

        private readonly IStoreListener _listener;

        internal LocalStore(IStoreListener listener, List<string> productIds)
        {
            _listener = listener;
            products = new ProductCollection(productIds.ConvertAll(id => new Product(id, PlaceholderPrice)));
        }

        public ProductCollection products { get; }

        public void InitiatePurchase(Product product)
        {
            if (PayForTests)
            {
                Debug.Log("[store] " + product.definition.id + " paid (test)");
                _listener.ProcessPurchase(new PurchaseEventArgs(product));
                return;
            }
            Debug.Log("[store] " + product.definition.id + " not paid");
            _listener.OnPurchaseFailed(product, PurchaseFailureReason.PaymentDeclined);
        }

        public T GetExtension<T>() where T : IStoreExtension
        {
            return this is T extension ? extension : default;
        }

        /// <summary>Nothing was ever paid, so there is nothing to restore.</summary>
        public void RestoreTransactions(Action<bool> callback)
        {
            Debug.Log("[store] restore: nothing to restore");
            callback(true);
        }
    }
}
