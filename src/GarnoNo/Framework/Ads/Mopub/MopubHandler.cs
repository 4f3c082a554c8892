/*
 * Drives MoPub ads on Android for one rewarded, one banner and one interstitial ad unit through
 * the AdService base. Init stores the units and starts the SDK. Only after the SDK reports
 * initialization are the plugins loaded and the ad wrappers created, and only for units that are
 * not empty. Banner requests made before then are remembered and replayed. Interstitial and
 * rewarded shows attach InterstitialAdDisplayConditions handlers to the ad's one-shot OnComplete,
 * so successful shows update the timing state that gates later interstitials, while every refused
 * request gets its callback at once.
 */
using System;
using GarnoNo.Framework.IAP;

namespace GarnoNo.Framework.Ads.Mopub
{
	public class MopubHandler : AdService
	{
		private const string TAG = "MopubHandler";

		private string[] testDeviceIds;

		public MopubHandler(string[] testDeviceId)
		{
			this.testDeviceIds = testDeviceId;
		}

		/// <summary>
		/// Premium destroys and drops the banner and interstitial wrappers, which unhooks their
		/// events; the rewarded ad is left in place.
		/// </summary>
		public override void EnablePremium()
		{
			bannerAd?.Destroy();
			bannerAd = null;

			interstitialAd?.Destroy();
			interstitialAd = null;
		}

		public override bool HasInterstitial()
		{
			return (interstitialAd != null && interstitialAd.IsLoaded());
		}

		public override bool HasRewardedVideo()
		{
			return (rewardedVideoAd != null && rewardedVideoAd.IsLoaded ());
		}

		public override void Init(AdUnitDetails adUnitDetails)
		{
			// The conditions object is created only on the first Init, so a repeated Init keeps
			// its game counter and timestamps.
			if (interstitialAdDisplayConditions == null)
			// Create the interstitials display conditions used to know how to display the InterstitialAd
			{
				interstitialAdDisplayConditions = new InterstitialAdDisplayConditions ();
			}

			rewardedVideoAdUnit = adUnitDetails.RewardedVideoAdUnit;
			bannerAdUnit = adUnitDetails.BannerAdUnit;
			interstitialAdUnit = adUnitDetails.InterstitialAdUnit;


			// Removing the handler before adding it keeps a repeated Init from subscribing twice
			// and running OnInitialized twice per SDK callback.
			MoPubManager.OnSdkInitializedEvent -= OnMopubInitialized;
			MoPubManager.OnSdkInitializedEvent += OnMopubInitialized;
			MoPubAndroid.InitializeSdk(new MoPubBase.SdkConfiguration
			{
				AdUnitId = adUnitDetails.BannerAdUnit,
				MediatedNetworks = new MoPubBase.MediatedNetwork[]
				{
					new MoPubBase.SupportedNetwork.Chartboost(),
					new MoPubBase.SupportedNetwork.Facebook(),
					new MoPubBase.SupportedNetwork.AdMob(),
					new MoPubBase.SupportedNetwork.AdColony(),
					new MoPubBase.SupportedNetwork.Unity(),
					new MoPubBase.SupportedNetwork.Vungle(),
					new MoPubBase.SupportedNetwork.Tapjoy(),
					new MoPubBase.SupportedNetwork.AppLovin(),
					new MoPubBase.SupportedNetwork.IronSource(),
				},
			});
		}

		protected void OnMopubInitialized(string adUnit)
		{
			OnInitialized ();
		}

		protected override void OnInitialized()
		{
			isSdkInitialized = true;
			
			MoPubAndroid.LoadRewardedVideoPluginsForAdUnits(new string[]{rewardedVideoAdUnit});
			MoPubAndroid.LoadInterstitialPluginsForAdUnits(new string[]{interstitialAdUnit});
			MoPubAndroid.LoadBannerPluginsForAdUnits(new string[]{bannerAdUnit});


			if (!string.IsNullOrEmpty (rewardedVideoAdUnit))
			{
				// A wrapper is built only for a configured unit; the others stay null, which
				// ShowBanner, ShowInterstitial and ShowRewarded check.
				rewardedVideoAd = new MopubRewarded(rewardedVideoAdUnit, true);
				rewardedVideoAd.OnAvailabilityChanged += OnRewardedAvailabilityChanged;
			}
			if(!string.IsNullOrEmpty(bannerAdUnit))
			{
				bannerAd = new MopubBanner(bannerAdUnit);
				bannerAd.OnAdShown += OnBannerLoaded;
			}
			
			if(!string.IsNullOrEmpty(interstitialAdUnit))
			{
				interstitialAd = new MopubInterstitial(interstitialAdUnit, true);
				interstitialAd.OnAvailabilityChanged += OnInterstitialAvailabilityChanged;
			}

			// Replays a ShowBanner call that arrived before the SDK was ready, unless HideBanner
			// cancelled it in the meantime.
			if (bannerShouldShow)
			{
				DebugLog("Showing banner called before initialization ...");
				ShowBanner();
				bannerShouldShow = false;
			}
		}

        public override void SetConsent(bool consent)
        {
            if (consent)
            {
                MoPubAndroid.PartnerApi.GrantConsent();
            }
            else
            {
                MoPubAndroid.PartnerApi.RevokeConsent();
            }
        }

        public override void ShowBanner()
		{
			if (RubyPremium.IsPremium)
			{
				RubyLog.Log(TAG, "User is premium, not displaying banner");
				return;
			}
			
			// Before initialization the request is only recorded in bannerShouldShow, and
			// OnInitialized carries it out.
			if (!isSdkInitialized)
			{
				DebugLog("Banner will show after Admob init");
				bannerShouldShow = true;
				return;
			}

			if (bannerAd == null)
			{
				DebugLog("No registered banner ad unit.");
				return;
			}

			if (bannerShown)
			{
				DebugLog("Banner is already showing");
				return;
			}

			// bannerShown keeps Show from being called twice on the native banner; HideBanner
			// clears it.
			bannerShown = true;
			DebugLog("Showing banner ...");
			bannerAd.Show();
		}

		public override void HideBanner()
		{
			if (!isSdkInitialized)
			{
				DebugLog("Banner will no longer show after Admob init");
				bannerShouldShow = false;
				return;
			}
			
			if (bannerAd == null)
			{
				DebugLog("No registered banner ad unit.");
				return;
			}
			
			if (!bannerShown)
			{
				DebugLog("Banner is not displayed");
				return;
			}

			bannerShown = false;
			DebugLog("Hiding banner ...");
			bannerAd.Hide();
		}

		public override void ShowInterstitial(System.Action onComplete = null)
		{
			if (RubyPremium.IsPremium)
			{
				RubyLog.Log(TAG, "User is premium, not displaying interstitial");
			}
			else if (interstitialAd == null)
			{
				DebugLog("No registered interstitial ad unit.");
			}
			else if (!interstitialAdDisplayConditions.AreConditionsMet())
			{
				DebugLog("Interstitial ad display conditions are not met.");
			}
			else if (!interstitialAd.IsLoaded())
			{
				DebugLog("Interstitial ad is not loaded yet.");
			}
			else
			{
				DebugLog("Displaying an interstitial ad ...");
				// RubyInterstitialAd.Complete clears OnComplete after each completion, so these
				// handlers are attached again for every show; the conditions update runs before
				// the caller's callback.
				interstitialAd.OnComplete += interstitialAdDisplayConditions.InterstitialDisplayed;
				if (onComplete != null)
					interstitialAd.OnComplete += onComplete;
				interstitialAd.Show();
				return;
			}

			// Every refused case falls through to here, so the caller is not left waiting for a
			// callback.
			if (onComplete != null)
				onComplete.Invoke();
		}

		public override void ShowRewarded(Action<bool> onComplete)
		{
			if (rewardedVideoAd == null)
			{
				DebugLog("No registered rewarded video ad unit.");
			}
			else if (!rewardedVideoAd.IsLoaded())
			{
				RubyFramework.TrackCustomEvent("fkptd8");
				DebugLog("Rewarded video ad is not loaded yet.");
			}
			else
			{
				RubyFramework.TrackCustomEvent("fkptd8");
				DebugLog("Displaying a rewarded video ad ...");
				// RewardedVideoDisplayed records the time only when the video completed with true,
				// which delays the next interstitial; the caller receives the same completion
				// flag.
				rewardedVideoAd.OnComplete += interstitialAdDisplayConditions.RewardedVideoDisplayed;
				if (onComplete != null)
				    rewardedVideoAd.OnComplete += onComplete;
				rewardedVideoAd.Show();
				return;
			}
			// A missing or unloaded rewarded ad reports false to the caller immediately.
			if (onComplete != null)
				onComplete.Invoke(false);
		}

		public override bool IsBannerShowing()
		{
			return bannerShown;
		}

		private void DebugLog(string message)
		{
			RubyLog.Log(TAG, message);
		}
	}
}
