// Stand-in for Unity IAP (UnityEngine.Purchasing; billing is not here): the store initialises with the products asked for, a made-up price each, and answers every purchase unpaid unless a test calls StandInStore.PayNextPurchase.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Newtonsoft.Json;

namespace UnityEngine.Purchasing
{
    public enum ProductType
    {
        Consumable,
        NonConsumable,
        Subscription
    }

    public enum PurchaseProcessingResult
    {
        Complete,
        Pending
    }

    public enum InitializationFailureReason
    {
        PurchasingUnavailable,
        NoProductsAvailable,
        AppNotKnown
    }

    public enum PurchaseFailureReason
    {
        PurchasingUnavailable,
        ExistingPurchasePending,
        ProductUnavailable,
        SignatureInvalid,
        UserCancelled,
        PaymentDeclined,
        DuplicateTransaction,
        Unknown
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

    public interface IExtensionProvider
    {
        T GetExtension<T>() where T : IStoreExtension;
    }

    public interface IAppleExtensions : IStoreExtension
    {
        void RestoreTransactions(Action<bool> callback);
    }

    public interface IPurchasingModule
    {
    }

    public class StandardPurchasingModule : IPurchasingModule
    {
        private static readonly StandardPurchasingModule instance = new StandardPurchasingModule();

        public static StandardPurchasingModule Instance()
        {
            return instance;
        }
    }

    public class ConfigurationBuilder
    {
        internal readonly List<ProductDefinition> Definitions = new List<ProductDefinition>();

        /// <summary>
        /// The modules are ignored in this stub. In Unity IAP, the module decides which store the
        /// builder configures.
        /// </summary>
        public static ConfigurationBuilder Instance(IPurchasingModule first, params IPurchasingModule[] rest)
        {
            return new ConfigurationBuilder();
        }

        public ConfigurationBuilder AddProduct(string id, ProductType type)
        {
            Definitions.Add(new ProductDefinition(id, type));
            return this;
        }
    }

    public class ProductDefinition
    {
        public ProductDefinition(string id, ProductType type)
        {
            this.id = id;
            this.type = type;
        }

        public string id { get; }
        /// <summary>
        /// The store ID is always the product ID here, while Unity IAP can map a product to a
        /// different ID for each store.
        /// </summary>
        public string storeSpecificId => id;
        public ProductType type { get; }
    }

    public class ProductMetadata
    {
        /// <summary>
        /// The price string, the USD currency and the empty title and description are fixed in this
        /// stub. In Unity IAP, this metadata comes from the store.
        /// </summary>
        internal ProductMetadata(decimal price)
        {
            localizedPrice = price;
            localizedPriceString = price.ToString("0.00", CultureInfo.InvariantCulture) + " $";
        }

        public decimal localizedPrice { get; }
        public string localizedPriceString { get; }
        public string isoCurrencyCode => "USD";
        public string localizedTitle => string.Empty;
        public string localizedDescription => string.Empty;
    }

    public class Product
    {
        internal Product(ProductDefinition definition, ProductMetadata metadata)
        {
            this.definition = definition;
            this.metadata = metadata;
        }

        public ProductDefinition definition { get; }
        public ProductMetadata metadata { get; }
        /// <summary>
        /// Always true in this stub, while Unity IAP takes availability from the store's answer.
        /// </summary>
        public bool availableToPurchase => true;
        public string transactionID { get; internal set; }
        public string receipt { get; internal set; }
        public bool hasReceipt => !string.IsNullOrEmpty(receipt);
    }

    public class ProductCollection
    {
        internal ProductCollection(Product[] all)
        {
            this.all = all;
        }

        public Product[] all { get; }

        public Product WithID(string id)
        {
            return all.FirstOrDefault(p => p.definition.id == id);
        }
    }

    public class PurchaseEventArgs
    {
        internal PurchaseEventArgs(Product purchasedProduct)
        {
            this.purchasedProduct = purchasedProduct;
        }

        public Product purchasedProduct { get; }
    }

    public static class UnityPurchasing
    {
        /// <summary>Answers at once: OnInitialized with the products asked for (prices 0.99 $, 1.99 $, … in the order added), or OnInitializeFailed when none were.</summary>
        public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
        {
            if (builder.Definitions.Count == 0)
            {
                listener.OnInitializeFailed(InitializationFailureReason.NoProductsAvailable);
                return;
            }
            var products = builder.Definitions.Select((d, i) => new Product(d, new ProductMetadata(i + 0.99m))).ToArray();
            var store = new StandInStore(listener, new ProductCollection(products));
            listener.OnInitialized(store, store);
        }
    }

    /// <summary>
    /// The store behind the stand-in. Purchases answer at once: unpaid (OnPurchaseFailed with PaymentDeclined),
    /// unless a test has called <see cref="PayNextPurchase"/>. Not part of Unity IAP.
    /// </summary>
    public sealed class StandInStore : IStoreController, IExtensionProvider, IAppleExtensions
    {
        private static bool payNext;
        private static int lastTransaction;

        private readonly IStoreListener listener;
        private readonly HashSet<Product> pending = new HashSet<Product>();

        internal StandInStore(IStoreListener listener, ProductCollection products)
        {
            this.listener = listener;
            this.products = products;
        }

        /// <summary>
        /// Stand-in only, for tests: the next purchase (one) answers paid, through ProcessPurchase with a made-up
        /// receipt; the switch then resets. Nothing in the program calls it.
        /// </summary>
        public static void PayNextPurchase()
        {
            payNext = true;
        }

        public ProductCollection products { get; }

        public void InitiatePurchase(string productId)
        {
            InitiatePurchase(products.WithID(productId));
        }

        public void InitiatePurchase(Product product)
        {
            if (product == null || !products.all.Contains(product))
            {
                listener.OnPurchaseFailed(product, PurchaseFailureReason.ProductUnavailable);
            }
            else if (pending.Contains(product))
            {
                listener.OnPurchaseFailed(product, PurchaseFailureReason.ExistingPurchasePending);
            }
            else if (!payNext)
            {
                listener.OnPurchaseFailed(product, PurchaseFailureReason.PaymentDeclined);
            }
            else
            {
                payNext = false;
                product.transactionID = "stand-in-" + ++lastTransaction;
                product.receipt = JsonConvert.SerializeObject(new
                {
                    Store = "StandInStore",
                    TransactionID = product.transactionID,
                    Payload = "stand-in receipt for " + product.definition.id
                });
                if (listener.ProcessPurchase(new PurchaseEventArgs(product)) == PurchaseProcessingResult.Pending)
                {
                    pending.Add(product);
                }
            }
        }

        public void ConfirmPendingPurchase(Product product)
        {
            pending.Remove(product);
        }

        public T GetExtension<T>() where T : IStoreExtension
        {
            return this is T extension ? extension : default;
        }

        /// <summary>Nothing was ever paid for, so there is nothing to restore.</summary>
        public void RestoreTransactions(Action<bool> callback)
        {
            callback?.Invoke(true);
        }
    }
}

namespace UnityEngine.Purchasing.Security
{
    // Imported by the shop's code, which uses nothing from it: the namespace only has to exist.
    internal static class NamespaceAnchor
    {
    }
}
