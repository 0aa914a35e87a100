// Stand-in for Unity IAP (UnityEngine.Purchasing): a store that initializes on a later frame with
// the products asked for and declines every payment; only a test may switch it to pay.
using System.Collections;
using System.Collections.Generic;
using Plugins;

namespace UnityEngine.Purchasing
{
    public enum ProductType
    {
        NonConsumable,
    }

    public enum PurchaseProcessingResult
    {
        Complete,
    }

    public enum PurchaseFailureReason
    {
        PaymentDeclined,
    }

    public enum InitializationFailureReason
    {
        NoProductsAvailable,
    }

    public static class AppleAppStore
    {
        public const string Name = "AppleAppStore";
    }

    public static class GooglePlay
    {
        public const string Name = "GooglePlay";
    }

    /// <summary> A product's id in each store. </summary>
    public class IDs : IEnumerable
    {
        private readonly Dictionary<string, string> ids = new Dictionary<string, string>();

        public void Add(string id, params string[] stores)
        {
            foreach (string store in stores)
            {
                ids[store] = id;
            }
        }

        internal string For(string store)
        {
            return ids.GetValueOrDefault(store);
        }

        public IEnumerator GetEnumerator()
        {
            return ids.GetEnumerator();
        }
    }

    public class StandardPurchasingModule
    {
        private static readonly StandardPurchasingModule instance = new StandardPurchasingModule();

        public static StandardPurchasingModule Instance()
        {
            return instance;
        }
    }

    public class ConfigurationBuilder
    {
        internal readonly List<Product> products = new List<Product>();

        /// <summary>
        /// The module argument is ignored and each call returns a new, empty builder, whereas Unity
        /// IAP sets up the builder's stores from the modules passed in.
        /// </summary>
        public static ConfigurationBuilder Instance(StandardPurchasingModule module)
        {
            return new ConfigurationBuilder();
        }

        public ConfigurationBuilder AddProduct(string id, ProductType type, IDs storeIDs)
        {
            // The product type is dropped, and the store-specific id is always the Google Play
            // one, or the plain id when no Google Play id was given. Unity IAP keeps the type and
            // uses the id of whichever store is active.
            products.Add(new Product(new ProductDefinition(id, storeIDs.For(GooglePlay.Name) ?? id)));
            return this;
        }
    }

    public class ProductDefinition
    {
        public string id { get; }
        internal readonly string storeSpecificId;

        internal ProductDefinition(string id, string storeSpecificId)
        {
            this.id = id;
            this.storeSpecificId = storeSpecificId;
        }
    }

    public class Product
    {
        public ProductDefinition definition { get; }
        public bool availableToPurchase { get; }

        internal Product(ProductDefinition definition)
        {
            this.definition = definition;
            availableToPurchase = true;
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
        public Product purchasedProduct { get; }

        internal PurchaseEventArgs(Product product)
        {
            purchasedProduct = product;
        }
    }

    public interface IExtensionProvider
    {
    }

    public interface IStoreController
    {
        ProductCollection products { get; }
        void InitiatePurchase(Product product);
    }

    public interface IStoreListener
    {
        void OnInitialized(IStoreController controller, IExtensionProvider extensions);
        void OnInitializeFailed(InitializationFailureReason error);
        PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e);
        void OnPurchaseFailed(Product i, PurchaseFailureReason p);
    }

    public static class UnityPurchasing
    {
        public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
        {
            StandInStore store = new StandInStore(listener, builder.products);
            Runner.Later(() =>
            {
                if (0 == builder.products.Count)
                {
                    listener.OnInitializeFailed(InitializationFailureReason.NoProductsAvailable);
                }
                else
                {
                    listener.OnInitialized(store, store);
                }
            });
        }
    }

    /// <summary> The Google Play store behind Unity IAP here: it declines every payment. </summary>
    public class StandInStore : IStoreController, IExtensionProvider
    {
        /// <summary> Test hook, false unless a test sets it: purchases are then paid (ProcessPurchase). </summary>
        public static bool PayForTests;

        private readonly IStoreListener listener;

        public ProductCollection products { get; }

        internal StandInStore(IStoreListener listener, List<Product> all)
        {
            this.listener = listener;
            products = new ProductCollection(all);
        }

        /// <summary>
        /// There is no store dialog and no availability check: the value of PayForTests at the
        /// moment of the call decides the outcome, which arrives on a later frame. The result that
        /// ProcessPurchase returns is ignored, whereas Unity IAP holds a Pending purchase until it
        /// is confirmed.
        /// </summary>
        public void InitiatePurchase(Product product)
        {
            bool paid = PayForTests;
            Debug.Log("store: purchase of " + product.definition.storeSpecificId + (paid ? ": paid" : ": payment declined"));
            Runner.Later(() =>
            {
                if (paid)
                {
                    listener.ProcessPurchase(new PurchaseEventArgs(product));
                }
                else
                {
                    listener.OnPurchaseFailed(product, PurchaseFailureReason.PaymentDeclined);
                }
            });
        }
    }
}
