/*
 * Routes analytics calls to the Adjust SDK on top of the Facebook logging done by RubyAnalytics.
 * Init starts Adjust before any event is sent. Ad callbacks call the base Facebook logging and
 * then send a fixed Adjust event token. Purchases go through Adjust receipt verification, and a
 * revenue event is sent only from the verification callback. Every Adjust event passes the same
 * analytics-consent check as the base class.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.Purchasing.Security;

namespace GarnoNo.Framework.Analytics
{
    using GarnoNo.Framework.Analytics;

    class AdjustAnalytics : RubyAnalytics
    {
        internal override void Init(bool consent)
        {
            // Runs the base setup, which initializes Facebook; the consent argument is not
            // otherwise used here.
            base.Init(consent);

            var apptoken = "YOUR_ADJUST_APP_TOKEN";
            var environment = com.adjust.sdk.AdjustEnvironment.Production;
            var config = new com.adjust.sdk.AdjustConfig(apptoken, environment, true);

            // Adjust must be started before TrackAdjustEvent is called, and the startup event
            // below is still dropped when analytics consent is missing.
            com.adjust.sdk.Adjust.start(config);
            TrackAdjustEvent("ykh2f3");
        }

        internal override void TrackCustomEvent(string eventName, Dictionary<string, object> eventProperties)
        {
            // The base is not called, so custom events reach Adjust only, eventName is used as the
            // Adjust event token, and eventProperties are dropped.
            TrackAdjustEvent(eventName);
        }

        internal override void OnInterstitialShown()
        {
            base.OnInterstitialShown();
            TrackAdjustEvent("7bkact");
        }

        internal override void OnRewardedComplete()
        {
            base.OnRewardedComplete();
            TrackAdjustEvent("dxh6q2");
        }

        internal override void OnRewardedShown()
        {
            base.OnRewardedShown();
            TrackAdjustEvent("os8smf");
        }

        internal override void TrackPurchase(string eventName, Product product, float productPriceInUSD)
        {
            if (!RubyFramework.HasAnalyticsConsent())
            {
                return;
            }

            base.TrackPurchase(eventName, product, productPriceInUSD);
            // Revenue is not tracked here: the product ID and receipt are sent for verification,
            // and the event is raised from the callback in VerificationInfoDelegate.
            com.adjust.sdk.purchase.AdjustPurchase.VerifyPurchaseAndroid(product.definition.id, product.receipt,
                "pixel-iap",
                (verificationInfo) => VerificationInfoDelegate(eventName, product, productPriceInUSD, verificationInfo),
                "AdjustPurchase");
        }

        private void VerificationInfoDelegate(string eventName, Product product, float productPriceInUSD, com.adjust.sdk.purchase.ADJPVerificationInfo verificationInfo)
        {
            // Any state other than passed sends nothing, so a purchase that fails verification
            // records no revenue.
            if (verificationInfo.VerificationState == com.adjust.sdk.purchase.ADJPVerificationState.ADJPVerificationStatePassed)
            {
                com.adjust.sdk.AdjustEvent eventTracker = new com.adjust.sdk.AdjustEvent(eventName);
                eventTracker.setRevenue(productPriceInUSD, "USD");
                eventTracker.setTransactionId(product.transactionID);
                com.adjust.sdk.Adjust.trackEvent(eventTracker);
            }
        }

        private void TrackAdjustEvent(string eventName)
        {
            if (!RubyFramework.HasAnalyticsConsent())
            {
                return;
            }

            com.adjust.sdk.AdjustEvent eventTracker = new com.adjust.sdk.AdjustEvent(eventName);
            com.adjust.sdk.Adjust.trackEvent(eventTracker);
        }
    }
}
