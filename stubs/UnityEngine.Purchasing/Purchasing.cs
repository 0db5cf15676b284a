// Plain stand-in for Unity IAP (UnityEngine.Purchasing): no store is reached and no one pays. Initialize builds
// the products asked for, with no receipt and an unknown price (0, empty text); a purchase that the game starts
// stays pending, as if the player never finished paying. Only a test's own call settles it:
// PurchasingStandIn.ConfirmPurchase(id) marks the product paid and hands it to the game's listener
// (ProcessPurchase), PurchasingStandIn.CancelPurchase(id) fails it. No start, setting or default marks anything
// bought. No real service behind it.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.Purchasing
{
    public enum ProductType
    {
        Consumable,
        NonConsumable,
        Subscription,
    }

    public enum PurchaseProcessingResult
    {
        Complete,
        Pending,
    }

    public enum PurchaseFailureReason
    {
        PurchasingUnavailable,
        ExistingPurchasePending,
        ProductUnavailable,
        UserCancelled,
        Unknown,
    }

    public enum InitializationFailureReason
    {
        PurchasingUnavailable,
        NoProductsAvailable,
        AppNotKnown,
    }

    public class ProductDefinition
    {
        public ProductDefinition(string id, ProductType type)
        {
            this.id = id;
            this.type = type;
        }

        public string id { get; }
        public ProductType type { get; }
    }

    public class ProductMetadata
    {
        public decimal localizedPrice { get; internal set; }
        public string localizedPriceString { get; internal set; } = string.Empty;
    }

    public class Product
    {
        internal Product(ProductDefinition definition)
        {
            this.definition = definition;
        }

        public ProductDefinition definition { get; }
        public ProductMetadata metadata { get; } = new ProductMetadata();
        /// <summary>True once the product is paid (a non-consumable stays paid).</summary>
        public bool hasReceipt { get; internal set; }
    }

    public class ProductCollection
    {
        internal ProductCollection(Product[] all)
        {
            this.all = all;
        }

        public Product[] all { get; }

        public Product WithID(string id) { return all.FirstOrDefault(p => p.definition.id == id); }
    }

    public class PurchaseEventArgs
    {
        internal PurchaseEventArgs(Product purchasedProduct)
        {
            this.purchasedProduct = purchasedProduct;
        }

        public Product purchasedProduct { get; }
    }

    public interface IStoreListener
    {
        void OnInitialized(IStoreController controller, IExtensionProvider extensions);
        void OnInitializeFailed(InitializationFailureReason error);
        PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e);
        void OnPurchaseFailed(Product product, PurchaseFailureReason reason);
    }

    public interface IStoreController
    {
        ProductCollection products { get; }
        void InitiatePurchase(Product product);
        void InitiatePurchase(string productId);
        void ConfirmPendingPurchase(Product product);
    }

    public interface IStoreExtension
    {
    }

    public interface IAppleExtensions : IStoreExtension
    {
        /// <summary>Hands every paid non-consumable to the listener again, then calls back.</summary>
        void RestoreTransactions(Action<bool> callback);
    }

    public interface IExtensionProvider
    {
        T GetExtension<T>() where T : IStoreExtension;
    }

    public interface IPurchasingModule
    {
    }

    public class StandardPurchasingModule : IPurchasingModule
    {
        private static readonly StandardPurchasingModule _instance = new StandardPurchasingModule();

        public static StandardPurchasingModule Instance() { return _instance; }
    }

    public class ConfigurationBuilder
    {
        internal readonly List<ProductDefinition> definitions = new List<ProductDefinition>();

        private ConfigurationBuilder() { }

        public static ConfigurationBuilder Instance(IPurchasingModule first, params IPurchasingModule[] rest) { return new ConfigurationBuilder(); }

        public ConfigurationBuilder AddProduct(string id, ProductType type)
        {
            definitions.RemoveAll(d => d.id == id);
            definitions.Add(new ProductDefinition(id, type));
            return this;
        }
    }

    public static class UnityPurchasing
    {
        /// <summary>Builds the products and tells the listener at once (the stand-in store answers at once).</summary>
        public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
        {
            if (builder.definitions.Count == 0)
            {
                listener.OnInitializeFailed(InitializationFailureReason.NoProductsAvailable);
                return;
            }
            var store = new PurchasingStandIn.Store(listener, builder.definitions);
            PurchasingStandIn.current = store;
            listener.OnInitialized(store, store);
        }
    }

    /// <summary>The store of the stand-in, and the calls with which a test settles a pending purchase. Paid
    /// non-consumables are kept for the process (the store's account outlives a game restart).</summary>
    public static class PurchasingStandIn
    {
        private static readonly HashSet<string> _paidNonConsumables = new HashSet<string>();
        private static readonly Dictionary<string, (decimal price, string text)> _prices = new Dictionary<string, (decimal, string)>();
        internal static Store current;

        /// <summary>Test only: the store confirms the payment of the product (pending or not) and hands it to the
        /// game's listener. False if the store does not know the product.</summary>
        public static bool ConfirmPurchase(string productId)
        {
            var product = current?.products.WithID(productId);
            if (product == null) return false;
            current.pending.Remove(productId);
            product.hasReceipt = true;
            if (product.definition.type == ProductType.NonConsumable) _paidNonConsumables.Add(productId);
            current.listener.ProcessPurchase(new PurchaseEventArgs(product));
            return true;
        }

        /// <summary>Test only: the player gives up paying the pending purchase.</summary>
        public static bool CancelPurchase(string productId)
        {
            if (current == null || !current.pending.Remove(productId)) return false;
            current.listener.OnPurchaseFailed(current.products.WithID(productId), PurchaseFailureReason.UserCancelled);
            return true;
        }

        /// <summary>Test only: the price the store shows for the product from the next Initialize on.</summary>
        public static void SetPrice(string productId, decimal price, string priceText)
        {
            _prices[productId] = (price, priceText);
        }

        /// <summary>Forgets the store: no product paid, no price, no store initialized.</summary>
        public static void Reset()
        {
            _paidNonConsumables.Clear();
            _prices.Clear();
            current = null;
        }

        internal sealed class Store : IStoreController, IExtensionProvider, IAppleExtensions
        {
            internal readonly IStoreListener listener;
            internal readonly HashSet<string> pending = new HashSet<string>();

            internal Store(IStoreListener listener, IEnumerable<ProductDefinition> definitions)
            {
                this.listener = listener;
                products = new ProductCollection(definitions.Select(d =>
                {
                    var product = new Product(d);
                    product.hasReceipt = d.type == ProductType.NonConsumable && _paidNonConsumables.Contains(d.id);
                    if (_prices.TryGetValue(d.id, out var price))
                    {
                        product.metadata.localizedPrice = price.price;
                        product.metadata.localizedPriceString = price.text;
                    }
                    return product;
                }).ToArray());
            }

            public ProductCollection products { get; }

            public void InitiatePurchase(Product product) { InitiatePurchase(product?.definition.id); }

            public void InitiatePurchase(string productId)
            {
                var product = products.WithID(productId);
                if (product == null)
                {
                    listener.OnPurchaseFailed(null, PurchaseFailureReason.ProductUnavailable);
                    return;
                }
                if (!pending.Add(productId))
                {
                    listener.OnPurchaseFailed(product, PurchaseFailureReason.ExistingPurchasePending);
                }
            }

            public void ConfirmPendingPurchase(Product product) { }

            public T GetExtension<T>() where T : IStoreExtension { return this is T extension ? extension : default(T); }

            public void RestoreTransactions(Action<bool> callback)
            {
                foreach (var product in products.all.Where(p => p.hasReceipt && p.definition.type == ProductType.NonConsumable))
                {
                    listener.ProcessPurchase(new PurchaseEventArgs(product));
                }
                callback?.Invoke(true);
            }
        }
    }
}
