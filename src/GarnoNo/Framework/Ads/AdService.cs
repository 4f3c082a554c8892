using System;

namespace GarnoNo.Framework.Ads
{
	/// <summary>
	/// Base of the ad network handlers. It holds the ad objects and their state, and the three
	/// events RubyFramework re-raises. The events are plain delegates: a handler passes them on to
	/// its ad objects when those are created, so subscribers must be added before that.
	/// </summary>
	public abstract class AdService
	{
		public Action<bool> OnRewardedAvailabilityChanged;
		public Action<bool> OnInterstitialAvailabilityChanged;
		public Action<float> OnBannerLoaded;

		protected string rewardedVideoAdUnit;
		protected string interstitialAdUnit;
		protected string bannerAdUnit;

		protected RewardedVideoAd rewardedVideoAd;
		protected RubyInterstitialAd interstitialAd;
		protected BannerAd bannerAd;

		protected InterstitialAdDisplayConditions interstitialAdDisplayConditions;

		protected bool isSdkInitialized;
		// A ShowBanner that came before the SDK was ready, to be replayed once it is.
		protected bool bannerShouldShow;
		protected bool bannerShown;

		public abstract void Init(AdUnitDetails adUnitDetails);

		protected abstract void OnInitialized();

		public abstract void SetConsent(bool consent);

		public abstract void EnablePremium();

		public abstract bool HasInterstitial();

		public abstract bool HasRewardedVideo();

		public abstract void ShowBanner();

		public abstract void HideBanner();

		public abstract bool IsBannerShowing();

		public abstract void ShowInterstitial(Action onComplete = null);

		public abstract void ShowRewarded(Action<bool> onComplete);

		/// <summary>
		/// Counts one finished game toward the games-between-interstitials condition. Games
		/// finished before Init has created the conditions are not counted.
		/// </summary>
		public void OnGamePlayed()
		{
			if (interstitialAdDisplayConditions != null)
			{
				interstitialAdDisplayConditions.GamePlayed();
			}
		}
	}
}
