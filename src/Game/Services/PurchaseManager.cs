using System;
using System.Collections.Generic;
using System.Linq;

using Commons.Unity.Logging;

using Game.Model.Shared;

using UnityEngine;
using UnityEngine.Purchasing;

namespace Game.Services
{
    /// <summary>
    /// The in-app store's listener. The first instance becomes the app-wide one and lives across
    /// scene loads. A bought product is handed to the game server (GameManager.StoreProductBought)
    /// and stays pending in the store until the server confirms it; one purchase at a time.
    /// </summary>
    public class PurchaseManager : MonoBehaviour, IStoreListener
    {
        private const string TAG = "Purchases";

        /// <summary>
        /// Field initializers run on construction, so Services.Current must already exist when this
        /// component is created.
        /// </summary>
        private readonly UnityDebugLogger logger = Services.Current.UnityDebugLogger;

        private readonly HashSet<string> catalogue = new HashSet<string>();

        /// <summary>
        /// Paid for in the store but not yet confirmed by the server.
        /// </summary>
        private readonly List<Product> unconfirmed = new List<Product>();

        private IStoreController store;
        private IExtensionProvider extensions;

        /// <summary>
        /// The product being bought or handed to the server, until the server answers.
        /// </summary>
        private Product current;
        private Action<bool> currentDone;

        /// <summary>
        /// (iapId, purchase type, data) once the server has delivered a purchase.
        /// </summary>
        public event Action<string, string, string> OnPurchaseCompleted;

        private void Awake()
        {
            // A later copy skips registration but is not destroyed.
            if (Services.Current.PurchaseManager == null)
            {
                DontDestroyOnLoad(gameObject);
                Services.Current.PurchaseManager = this;
            }
        }

        /// <summary>
        /// Null until the store knows the product (the shop's gem packs and offers).
        /// </summary>
        public Product GetProduct(string iapId)
        {
            InitializeStore();
            return store?.products.WithID(iapId);
        }

        /// <summary>
        /// done (may be null) tells whether the product was delivered.
        /// </summary>
        public void BuyProductID(string iapId, Action<bool> done)
        {
            if (current != null)
            {
                Services.Current.GameManager.PurchaseAlreadyInProgress();
                return;
            }
            Product product = GetProduct(iapId);
            if (product == null || !product.availableToPurchase)
            {
                logger.WarnT(TAG, "Unknown product " + iapId);
                ShowFailure();
                done?.Invoke(false);
                return;
            }
            current = product;
            currentDone = done;
            store.InitiatePurchase(product);
        }

        /// <summary>
        /// Hands the first paid but unconfirmed purchase to the server again.
        /// </summary>
        public void ProcessPendingPurchases()
        {
            InitializeStore();
            if (current == null && unconfirmed.Count > 0)
            {
                Deliver(unconfirmed[0]);
            }
        }

        public void RestorePurchases()
        {
            extensions?.GetExtension<IAppleExtensions>().RestoreTransactions(restored => logger.InfoT(TAG, "Restored: " + restored));
        }

        public void OnInitialized(IStoreController controller, IExtensionProvider extensionProvider)
        {
            store = controller;
            extensions = extensionProvider;
        }

        public void OnInitializeFailed(InitializationFailureReason error)
        {
            logger.WarnT(TAG, "Store not initialized: " + error);
        }

        /// <summary>
        /// The store's purchase stays pending until the server confirms it.
        /// </summary>
        public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e)
        {
            Product product = e.purchasedProduct;
            if (!unconfirmed.Contains(product))
            {
                unconfirmed.Add(product);
            }
            if (current == null || current == product)
            {
                Deliver(product);
            }
            return PurchaseProcessingResult.Pending;
        }

        public void OnPurchaseFailed(Product product, PurchaseFailureReason reason)
        {
            logger.WarnT(TAG, "Purchase failed: " + reason);
            if (reason == PurchaseFailureReason.ExistingPurchasePending)
            {
                Services.Current.GameManager.PurchaseAlreadyInProgress();
            }
            else if (reason != PurchaseFailureReason.UserCancelled)
            {
                ShowFailure();
            }
            var done = currentDone;
            current = null;
            currentDone = null;
            done?.Invoke(false);
        }

        private void Deliver(Product product)
        {
            current = product;
            var done = currentDone;
            currentDone = null;
            string iapId = product.definition.id;
            var gameManager = Services.Current.GameManager;
            gameManager.LastReceipt = product.receipt;
            gameManager.StoreProductBought(iapId, product.receipt,
                () => current = null,
                repurchase =>
                {
                    // Delivered (2xx) or already delivered earlier (410): the store may finish it.
                    store?.ConfirmPendingPurchase(product);
                    unconfirmed.Remove(product);
                },
                (purchaseType, data) =>
                {
                    done?.Invoke(true);
                    OnPurchaseCompleted?.Invoke(iapId, purchaseType, data);
                },
                (purchaseType, reason) =>
                {
                    logger.WarnT(TAG, "Not delivered: " + reason);
                    ShowFailure();
                    done?.Invoke(false);
                });
        }

        private static void ShowFailure()
        {
            var unityServices = Services.Current.UnityServices;
            if (unityServices != null)
            {
                unityServices.MessageToast.Show("PURCHASE FAILED", 3f);
            }
        }

        /// <summary>
        /// (Re)initializes the store when the shop names products it does not know yet.
        /// </summary>
        private void InitializeStore()
        {
            var shop = Services.Current.GameModel.ShopSpec.Value;
            var gems = shop?.Gems;
            var ids = (gems == null ? new ShopGems[0] : new[] { gems.Gems1, gems.Gems2, gems.Gems3, gems.Gems4, gems.Gems5, gems.Gems6 })
                .Where(g => g != null).Select(g => g.IapId)
                .Concat((shop?.Offers ?? new OfferSpec[0]).Concat(Services.Current.GameModel.Offers.Value ?? new OfferSpec[0]).Select(o => o.IapId))
                .Where(id => !string.IsNullOrEmpty(id) && !catalogue.Contains(id))
                .ToList();
            if (ids.Count == 0 || current != null)
            {
                return;
            }
            catalogue.UnionWith(ids);
            var builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());
            foreach (string id in catalogue)
            {
                builder.AddProduct(id, ProductType.Consumable);
            }
            UnityPurchasing.Initialize(this, builder);
        }
    }
}
