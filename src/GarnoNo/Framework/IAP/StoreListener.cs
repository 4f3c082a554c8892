/*
 * Implements Unity Purchasing's IStoreListener. Init registers every ProductDescriptor with a
 * configuration builder and starts UnityPurchasing, which later calls OnInitialized or
 * OnInitializeFailed. Purchases requested before initialization are queued and replayed once the
 * controller arrives. Each purchase receipt is checked with CrossPlatformValidator, and every
 * outcome is forwarded to the RubyIAPService obtained from RubyServices. Restores run only on
 * iPhone and set a flag so that purchases processed in the meantime are reported as restored.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.Purchasing.Security;

namespace GarnoNo.Framework.IAP
{
    class StoreListener : IStoreListener
    {
        private const string TAG = "StoreListener";

        /// <summary>
        /// Null until OnInitialized; the price and currency lookups check it before use.
        /// </summary>
        private IStoreController storeController;
        private IExtensionProvider storeExtensionProvider;
        private bool isInitialized;
        /// <summary>
        /// Product IDs requested before initialization, kept in request order; duplicates are kept,
        /// so a product requested twice is purchased twice on replay.
        /// </summary>
        private readonly List<string> pendingPurchases;
        /// <summary>
        /// True from the start of a restore until the Apple restore callback runs; ProcessPurchase
        /// passes it on as the restored flag.
        /// </summary>
        private bool isRestoringPurchases;

        public StoreListener() {
            pendingPurchases = new List<string>();
        }

        internal void Init(ProductDescriptor[] products)
        {
            var builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());
            foreach (var product in products)
            {
                builder.AddProduct(product.ProductId, product.Type);
            }

            UnityPurchasing.Initialize(this, builder);
        }

        public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
        {
            RubyLog.Log(TAG, "Purchase manager initialized succesfully.");
            storeController = controller;
            storeExtensionProvider = extensions;
            // Set before the replay below so BuyProduct takes the purchase path instead of
            // enqueuing again, which would add to the list while it is being enumerated.
            isInitialized = true;

            if (pendingPurchases.Count > 0)
            {
                RubyLog.Log(TAG, "Processing " + pendingPurchases.Count + " pending purchase requests ...");
                foreach (var pendingPurchase in pendingPurchases)
                {
                    BuyProduct(pendingPurchase);
                }
            }

            // Cleared after the replay and before success is reported, so no queued ID is bought a
            // second time.
            pendingPurchases.Clear();
            RubyServices.GetService<RubyIAPService>().InitializeSuccess();
        }

        public void OnInitializeFailed(InitializationFailureReason reason)
        {
            RubyLog.Log(TAG, "Purchase manager failed to initialize : " + reason);
            RubyServices.GetService<RubyIAPService>().OnInitializeFailed(reason);
        }

        internal void BuyProduct(string productId)
        {
            if (!isInitialized)
            {
                RubyLog.Log(TAG, "Purchase manager is not yet initialized, enqueuing purchase ...");
                pendingPurchases.Add(productId);
                return;
            }

            RubyLog.Log(TAG, "Purchasing product with ID " + productId + ". Searching for product ...");

            Product product = storeController.products.WithID((productId));
            // An ID that was not registered in Init throws here instead of being reported as a
            // purchase failure.
            if (product == null)
            {
                throw new Exception("No product with ID " + productId);
            }

            // Unavailable products are reported through OnPurchaseFailed with ProductUnavailable,
            // the same path that store failures take.
            if (!product.availableToPurchase)
            {
                RubyLog.Log(TAG, "The product is not available!");
                OnPurchaseFailed(product, PurchaseFailureReason.ProductUnavailable);
                return;
            }

            RubyLog.Log(TAG, "Product found, purchasing ...");
            storeController.InitiatePurchase(product);
        }

        public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs purchase)
        {
            var validPurchase = true;

            // Built for each purchase from the Google Play and Apple tangle data and the app
            // identifier; Validate throws IAPSecurityException when the receipt does not check
            // out.
            var validator = new CrossPlatformValidator(GooglePlayTangle.Data(),
                                                            AppleTangle.Data(),
                                                            Application.identifier);

            try
            {
                validator.Validate(purchase.purchasedProduct.receipt);
            }
            catch (IAPSecurityException e)
            {
                RubyLog.Log(TAG, "Invalid receipt, not unlocking content, msg: '" + e.Message + "'");
                validPurchase = false;
            }
            if (validPurchase)
            {
                RubyLog.Log(TAG, "Purchase complete for product with ID " + purchase.purchasedProduct.definition.id);
                RubyServices.GetService<RubyIAPService>().ProcessPurchase(purchase.purchasedProduct, isRestoringPurchases);
            }
            else
            {
                RubyLog.Log(TAG, "Invalid purchase signature, aborting.");
                RubyServices.GetService<RubyIAPService>().OnPurchaseFailed(purchase.purchasedProduct.definition.id, PurchaseFailureReason.SignatureInvalid);
            }
            // Complete is returned for valid and invalid receipts alike, so the store treats the
            // transaction as finished either way; only valid receipts reach
            // RubyIAPService.ProcessPurchase.
            return PurchaseProcessingResult.Complete;
        }

        public void OnPurchaseFailed(Product product, PurchaseFailureReason reason)
        {
            RubyLog.Log(TAG, "Purchasing product with ID " + product.definition.id + " failed : " + reason);
            RubyServices.GetService<RubyIAPService>().OnPurchaseFailed(product.definition.id, reason);
        }

        internal void RestorePurchases()
        {
            // On other platforms this returns at once and no callback runs.
            if (Application.platform != RuntimePlatform.IPhonePlayer)
            {
                RubyLog.Log(TAG, "Restore purchases is not supported on this platform.");
                return;
            }

            if (!isInitialized || storeExtensionProvider == null)
            {
                RubyLog.Log(TAG, "Store has not been initialized yet. Skipping restore purchases.");
                return;
            }

            var appleExtensions = storeExtensionProvider.GetExtension<IAppleExtensions>();
            // Set before RestoreTransactions so that ProcessPurchase calls made during the restore
            // see it; the callback clears it whether the restore succeeded or failed.
            isRestoringPurchases = true;
            appleExtensions.RestoreTransactions((result) =>
            {
                if (!result)
                {
                    RubyLog.Log(TAG, "Restoration process failed.");
                }
                else
                {
                    RubyLog.Log(TAG, "Restoration process succeeded. It may succeed multiple times, don't worry.");
                }

                isRestoringPurchases = false;
            });
        }

        public string GetLocalizedProductPriceString(string productId) {
            if (storeController == null) {
                RubyLog.LogW(TAG, "Store Controller has not been initialized. Don't call this method before the IPurchaseDelegate.OnInitializeSuccess callback.");
                return null;
            }
            var product = storeController.products.WithID(productId);
            // An unknown product gives null, which RubyIAPService replaces with the configured USD
            // price.
            return product == null ? null : product.metadata.localizedPriceString;
        }

        public float GetLocalizedProductPrice(string productId) {
            if (storeController == null) {
                RubyLog.LogW(TAG, "Store Controller has not been initialized. Don't call this method before the IPurchaseDelegate.OnInitializeSuccess callback.");
                return 0;
            }
            var product = storeController.products.WithID(productId);
            return product == null ? 0 : (float) product.metadata.localizedPrice;
        }

        public string GetLocalizedCurrencyCode(string productId) {
            if (storeController == null) {
                RubyLog.LogW(TAG, "Store Controller has not been initialized. Don't call this method before the IPurchaseDelegate.OnInitializeSuccess callback.");
                return String.Empty;
            }
            var product = storeController.products.WithID(productId);
            return product == null ? String.Empty : product.metadata.isoCurrencyCode;
        }

        public Product GetProductWithId(string productId) {
            return storeController.products.WithID(productId);
        }
    }
}
