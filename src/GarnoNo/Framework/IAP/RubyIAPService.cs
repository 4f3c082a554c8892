/*
 * Wraps Unity Purchasing behind a small API. Init hands the product list to a StoreListener, which
 * registers the products and later calls this service's internal methods when initialization or a
 * purchase finishes. Those methods pass the results on to the public Action fields when they are
 * set. Price queries ask the StoreListener first and fall back to the configured USD price when
 * the store returns nothing.
 */
using System;
using UnityEngine.Purchasing;

namespace GarnoNo.Framework.IAP
{
    public class RubyIAPService
    {
        private const string TAG = "RubyIAP";

        public Action OnInitializeSuccess;
        public Action<InitializationFailureReason> OnInitializeFailure;
        public Action<string, bool> OnPurchaseComplete;
        public Action<string, PurchaseFailureReason> OnPurchaseFailure;

        private ProductDescriptor[] _products;
        private StoreListener storeListener;

        /// <summary>
        /// A null or empty list returns without creating the StoreListener or storing _products, so
        /// every later call that uses them needs an Init with at least one product first.
        /// </summary>
        public void Init(ProductDescriptor[] products)
        {
            if (products == null)
            {
                return;
            }

            if (products.Length == 0)
            {
                return;
            }

            _products = products;
            storeListener = new StoreListener();
            storeListener.Init(products);
        }

        public void BuyProduct(string productId)
        {
            storeListener.BuyProduct(productId);
        }

        public void RestorePurchases()
        {
            storeListener.RestorePurchases();
        }

        internal void OnInitializeFailed(InitializationFailureReason reason)
        {
            if (OnInitializeFailure != null)
            {
                OnInitializeFailure(reason);
            }
        }
        internal void InitializeSuccess() {
            if (OnInitializeSuccess != null) {
                OnInitializeSuccess();
            }
        }

        /// <summary>
        /// isPurchaseRestored is true when the purchase arrived while a restore was in progress.
        /// </summary>
        internal void ProcessPurchase(Product product, bool isPurchaseRestored)
        {
            DebugLog(String.Format("ProcessPurchase {0}", product.definition.id));
            if (OnPurchaseComplete != null)
            {
                OnPurchaseComplete(product.definition.id, isPurchaseRestored);
            }
        }

        internal void OnPurchaseFailed(String productId, PurchaseFailureReason reason)
        {
            DebugLog(String.Format("OnPurchaseFailed {0}", productId));
            if (OnPurchaseFailure != null)
            {
                OnPurchaseFailure(productId, reason);
            }
        }

        public float GetProductPriceInUSD(string productId) {
            for (int i = 0; i < _products.Length; i++) {
                ProductDescriptor product = _products[i];
                if (product.ProductId.Equals(productId))
                    return product.PriceInUSD;
            }
            // Unknown IDs throw instead of returning a default, so the fallbacks below also throw
            // for IDs missing from the configured list.
            throw new Exception("Unknown product : " + productId);
        }

        public string GetLocalizedProductPriceString(string productId) {
            var productPrice = storeListener.GetLocalizedProductPriceString(productId);
            // StoreListener returns null before initialization or for an unknown product; in that
            // case a product configured at 2.99 USD gives $2.99.
            if (string.IsNullOrEmpty(productPrice)) //backup in case not retrieved correctly
            {
                return string.Format("${0}", GetProductPriceInUSD(productId));
            }
            else return productPrice;
        }

        public float GetLocalizedProductPrice(string productId) {
            var productPrice = storeListener.GetLocalizedProductPrice(productId);
            // StoreListener returns 0 in the same cases, so any price under 0.01 is replaced by
            // the configured USD price.
            if (productPrice < 0.01f) //backup in case not retrieved correctly
            {
                return GetProductPriceInUSD(productId);
            }
            else return productPrice;
        }

        public string GetLocalizedCurrencyCode(string productId) {
            var currencyCode = storeListener.GetLocalizedCurrencyCode(productId);
            // An empty code from StoreListener, for example before initialization, becomes USD.
            return string.IsNullOrEmpty(currencyCode) ? "USD" : currencyCode;
        }

        public Product GetProductWithId(string productId) {
            return storeListener.GetProductWithId(productId);
        }

        protected void DebugLog(string message) {
            RubyLog.Log(TAG, message);
        }
    }
}
