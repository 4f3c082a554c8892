/*
 * Adapts a MoPub interstitial ad unit on Android to RubyInterstitialAd by turning MoPubManager's
 * static interstitial events for its own unit into base callbacks. Loading state is read from the
 * SDK, not from the base flag. Because the caller's completion depends on a close event, Show
 * starts a timer that completes the ad itself if the SDK never reports it as shown.
 */
using System;
using GarnoNo.Framework.Ads;

namespace GarnoNo.Framework.Ads.Mopub
{
    public class MopubInterstitial : RubyInterstitialAd
    {
        bool shown;

        public MopubInterstitial(string adUnit, bool autofetch) : base("Mopub", adUnit, autofetch)
        {
            // Events are hooked before AutoFetch so the load result of the first request is not
            // missed.
            RegisterEvents();

            AutoFetch();
        }

        protected override void Fetch()
        {
            base.Fetch();
            MoPubAndroid.RequestInterstitialAd(this.adUnit, String.Empty, String.Empty);
        }

        public override bool IsLoaded()
        {
            return MoPubAndroid.IsInterstitialReady(adUnit);
        }

        public override void Show()
        {
            // shown is reset for each show and set by the shown event; ShowTimeout reads it when
            // the delayed call passed to RubyFramework.InvokeAfter runs.
            shown = false;
            base.Show();
            MoPubAndroid.ShowInterstitialAd(this.adUnit);
            RubyFramework.InvokeAfter(ShowTimeout, 6);
        }

        private void ShowTimeout()
        {
            DebugLog("Interstitial show timeout: " + !shown);
            // Forcing Complete runs and clears OnComplete and starts the next fetch, so callers
            // such as the handler's ShowInterstitial still get their callback when the ad never
            // appears.
            if (!shown)
            {
                DebugLog("Interstitial forced to complete after timeout");
                Complete();
            }
        }

        protected override void RegisterEvents()
        {
            MoPubManager.OnInterstitialShownEvent += OnMoPubShownEvent;
            MoPubManager.OnInterstitialLoadedEvent += OnMoPubLoadedEvent;
            MoPubManager.OnInterstitialClickedEvent += OnMoPubClickedEvent;
            MoPubManager.OnInterstitialDismissedEvent += OnMoPubClosedEvent;
            MoPubManager.OnInterstitialExpiredEvent += OnMoPubExpiredEvent;
            MoPubManager.OnInterstitialFailedEvent += OnMoPubFailedEvent;
        }

        protected override void UnregisterEvents()
        {
            base.UnregisterEvents();

            MoPubManager.OnInterstitialShownEvent -= OnMoPubShownEvent;
            MoPubManager.OnInterstitialLoadedEvent -= OnMoPubLoadedEvent;
            MoPubManager.OnInterstitialClickedEvent -= OnMoPubClickedEvent;
            MoPubManager.OnInterstitialDismissedEvent -= OnMoPubClosedEvent;
            MoPubManager.OnInterstitialExpiredEvent -= OnMoPubExpiredEvent;
            MoPubManager.OnInterstitialFailedEvent -= OnMoPubFailedEvent;
        }

        private void OnMoPubShownEvent(string adUnit)
        {
            if (adUnit != this.adUnit) return;
            shown = true;
            DebugLog("OnMoPubShownEvent");
            OnShowCallback();
        }

        private void OnMoPubLoadedEvent(string adUnit)
        {
            if (adUnit != this.adUnit) return;
            OnAdLoadedCallback();
        }

        private void OnMoPubClickedEvent(string adUnit)
        {
            if (adUnit != this.adUnit) return;
            OnAdClickedCallback();
        }

        private void OnMoPubClosedEvent(string adUnit)
        {
            if (adUnit != this.adUnit) return;
            OnAdClosedCallback();
        }

        private void OnMoPubExpiredEvent(string adUnit)
        {
            if (adUnit != this.adUnit) return;
            OnAdExpiredCallback();
        }

        /// <summary>
        /// The SDK's error message is dropped because the base failure callback takes no argument;
        /// the base class starts a retry when autofetch is on.
        /// </summary>
        private void OnMoPubFailedEvent(string adUnit, string errorMsg)
        {
            if (adUnit != this.adUnit) return;
            OnAdFailedCallback();
        }
    }
}
