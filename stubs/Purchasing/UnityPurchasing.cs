// Stand-in for Unity IAP's entry points (UnityEngine.Purchasing): a store that answers every purchase unpaid.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Purchasing.Security;

namespace UnityEngine.Purchasing
{
    /// <summary>
    /// The purchasing module. ApproveNextPurchase is not in Unity's API: only a test calls it, to
    /// have the store approve (and pay for) the next purchase instead of cancelling it. The
    /// approval lapses on Engine.Reset.
    /// </summary>
    public class StandardPurchasingModule
    {
        private static readonly StandardPurchasingModule _instance = new StandardPurchasingModule();
        private static bool _approveNextPurchase;

        static StandardPurchasingModule()
        {
            Engine.Resetting += () => _approveNextPurchase = false;
        }

        private StandardPurchasingModule()
        {
        }

        public static StandardPurchasingModule Instance()
        {
            return _instance;
        }

        public static void ApproveNextPurchase()
        {
            _approveNextPurchase = true;
        }

        internal static bool TakeApproval()
        {
            var approved = _approveNextPurchase;
            _approveNextPurchase = false;
            return approved;
        }
    }

    public class ConfigurationBuilder
    {
        internal readonly List<ProductDefinition> Products = new List<ProductDefinition>();

        private ConfigurationBuilder()
        {
        }

        public static ConfigurationBuilder Instance(StandardPurchasingModule module)
        {
            return new ConfigurationBuilder();
        }

        public ConfigurationBuilder AddProduct(string id, ProductType type)
        {
            if (Products.All(p => p.id != id))
            {
                Products.Add(new ProductDefinition(id, type));
            }
            return this;
        }
    }

    public static class UnityPurchasing
    {
        /// <summary>
        /// Answers at once: OnInitialized with a store holding the builder's products, or
        /// OnInitializeFailed(NoProductsAvailable) when there are none.
        /// </summary>
        public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
        {
            if (builder.Products.Count == 0)
            {
                Console.WriteLine("[UnityIAP] No products configured");
                listener.OnInitializeFailed(InitializationFailureReason.NoProductsAvailable);
                return;
            }

            var store = new StandInStore(listener, builder.Products);
            Console.WriteLine("[UnityIAP] Store initialized with " + string.Join(", ", builder.Products.Select(p => p.id)));
            listener.OnInitialized(store, store);
        }
    }

    /// <summary>
    /// The store, its controller and its Apple extension in one. Every purchase is cancelled by
    /// the user unless StandardPurchasingModule.ApproveNextPurchase was called; an approved one
    /// gets a signed receipt and goes to the listener's ProcessPurchase.
    /// </summary>
    class StandInStore : IStoreController, IExtensionProvider, IAppleExtensions
    {
        private static int _lastTransaction;

        private readonly IStoreListener _listener;
        private readonly List<Product> _owned = new List<Product>();

        public ProductCollection products { get; private set; }

        internal StandInStore(IStoreListener listener, List<ProductDefinition> definitions)
        {
            _listener = listener;
            // No local price is quoted: the game falls back to its own USD prices.
            products = new ProductCollection(definitions
                .Select(d => new Product(d, new ProductMetadata(string.Empty, 0m, string.Empty)))
                .ToArray());
        }

        public void InitiatePurchase(Product product)
        {
            if (product == null || products.WithID(product.definition.id) != product)
            {
                Console.WriteLine("[UnityIAP] Purchase of an unknown product");
                _listener.OnPurchaseFailed(product, PurchaseFailureReason.ProductUnavailable);
                return;
            }

            if (!StandardPurchasingModule.TakeApproval())
            {
                Console.WriteLine("[UnityIAP] Purchase of " + product.definition.id + " not paid: " + PurchaseFailureReason.UserCancelled);
                _listener.OnPurchaseFailed(product, PurchaseFailureReason.UserCancelled);
                return;
            }

            _lastTransaction++;
            product.transactionID = string.Format("GPA.0000-0000-0000-{0:D5}", _lastTransaction);
            product.receipt = CrossPlatformValidator.IssueGooglePlayReceipt(product.definition.id, product.transactionID, Application.identifier);
            if (product.definition.type == ProductType.NonConsumable && !_owned.Contains(product))
            {
                _owned.Add(product);
            }

            Console.WriteLine("[UnityIAP] Purchase of " + product.definition.id + " approved, transaction " + product.transactionID);
            var result = _listener.ProcessPurchase(new PurchaseEventArgs(product));
            Console.WriteLine("[UnityIAP] ProcessPurchase answered " + result);
        }

        public T GetExtension<T>() where T : IStoreExtension
        {
            return this is T extension ? extension : default(T);
        }

        /// <summary>
        /// Delivers each owned non-consumable to ProcessPurchase again, then reports success.
        /// </summary>
        public void RestoreTransactions(Action<bool> callback)
        {
            Console.WriteLine("[UnityIAP] Restoring " + _owned.Count + " transaction(s)");
            foreach (var product in _owned.ToArray())
            {
                _listener.ProcessPurchase(new PurchaseEventArgs(product));
            }
            callback?.Invoke(true);
        }
    }
}
