/*
 * Wraps one native MoPub banner ad unit on Android in the framework's BannerAd base and places it
 * at the bottom center when shown. The constructor subscribes to MoPubManager's banner events.
 * Every handler passes on to the base callbacks only the events whose ad unit matches its own.
 */
using GarnoNo.Framework.Ads;

namespace GarnoNo.Framework.Ads.Mopub
{
    public class MopubBanner : BannerAd
    {
        public MopubBanner(string adUnit) : base("Mopub", adUnit)
        {
            RegisterEvents();
        }

        public override void Show()
        {
            base.Show();

            // Each Show creates the native banner again before making it visible. Hide only
            // toggles visibility, and only Destroy removes the native banner.
            MoPubAndroid.CreateBanner(_adUnit, MoPubBase.AdPosition.BottomCenter);
            MoPubAndroid.ShowBanner(_adUnit, true);
        }

        public override void Hide()
        {
            if (_isShowing)
            {
                MoPubAndroid.ShowBanner(_adUnit, false);
            }

            base.Hide();
        }

        public override void Destroy()
        {
            // The native banner, shown or hidden, is destroyed before the base class unregisters
            // events.
            MoPubAndroid.DestroyBanner(_adUnit);

            base.Destroy();
        }

        protected override void RegisterEvents()
        {
            base.RegisterEvents();

            MoPubManager.OnAdLoadedEvent += OnMoPubAdLoaded;
            MoPubManager.OnAdFailedEvent += OnMoPubAdFailed;
            MoPubManager.OnAdClickedEvent += OnMoPubAdClicked;
        }

        protected override void UnregisterEvents()
        {
            base.UnregisterEvents();

            MoPubManager.OnAdLoadedEvent -= OnMoPubAdLoaded;
            MoPubManager.OnAdFailedEvent -= OnMoPubAdFailed;
            MoPubManager.OnAdClickedEvent -= OnMoPubAdClicked;
        }

        private void OnMoPubAdFailed(string adUnit, string errorMsg)
        {
            // MoPubManager's events are static and are raised for every ad unit, so events for
            // other units are ignored here.
            if (adUnit != _adUnit) return;
            OnAdFailedCallback(errorMsg);
        }

        private void OnMoPubAdLoaded(string adUnit, float height)
        {
            if (adUnit != _adUnit) return;
            OnAdLoadedCallback(height);
        }

        private void OnMoPubAdClicked(string adUnit)
        {
            if (adUnit != _adUnit) return;
            OnAdClickedCallback();
        }
    }
}
