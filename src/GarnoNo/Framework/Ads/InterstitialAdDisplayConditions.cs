using GarnoNo.Framework.Config;
using UnityEngine;

namespace GarnoNo.Framework.Ads
{
	/// <summary>
	/// Interstitial ad display conditions.
	/// 1) Interstitials should not be displayed x games following the last interstitial.
	/// 2) Interstitials should not be displayed x seconds following the last interstitial.
	/// 3) Rewarded video delay is taken into account.
	/// </summary>
	public class InterstitialAdDisplayConditions
	{
		private const string TAG = "AdDisplayConditions";
		private const string PrefsFirstAppLaunchKey = "RubyFramework.FirstAppLaunch";
		private const int DefaultDelayInSecondsBetweenRewardedVideoAndInterstitial = 5;

		// private variables
		private bool firstInterstitialDisplayed;
		private int gamesPlayedSinceLastInterstitial;
		private float lastInterstitialTime;
		private float lastRewardedVideoTime;

		// remote service
		private static RubyRemoteConfig _remoteService;

		/// <summary>
		/// InterstitialAdDisplayConditions constructor.
		/// </summary>
		public InterstitialAdDisplayConditions()
		{
			RubyLog.Log(TAG, "Interstitial ads display conditions set to : " + ToString());
			// The key is written below on every construction, so it is present from the second
			// launch on; from then the first-ad wait is skipped and only the spacing rules apply.
			this.firstInterstitialDisplayed = PlayerPrefs.HasKey(PrefsFirstAppLaunchKey);
			this.gamesPlayedSinceLastInterstitial = 0;
			// -1 means no ad yet; the elapsed time then reads as time since startup plus one
			// second.
			this.lastInterstitialTime = -1;
			this.lastRewardedVideoTime = -1;

			// This must run after the HasKey read above, or the first launch would already look
			// like a later one.
			PlayerPrefs.SetInt(PrefsFirstAppLaunchKey, 0);
		}

		private static RubyRemoteConfig remoteService
		{
			get
			{
				return _remoteService ?? (_remoteService = RubyServices.GetService<RubyRemoteConfig>());
			}
		}

		/// <summary>
		/// Checks if the display conditions for interstitials are met.
		/// </summary>
		/// <returns>True if all conditions are met, false otherwise.</returns>
		public bool AreConditionsMet()
		{
			// If it's the first launch, ensure that the player has played the game for a minimum
			// of game time before showing the first interstitial.
			if (!this.firstInterstitialDisplayed)
			{
				// Time.unscaledTime counts seconds since startup and ignores timeScale, so pausing
				// the game does not stretch this wait. With a limit of 60, an ad asked for at 45s
				// is refused and one at 60s is shown.
				if (Time.unscaledTime < remoteService.GetMaxSecondsForFirstAd())
				{
					RubyLog.Log(TAG, "Not showing interstitial (only played " + Time.unscaledTime + "s / " + remoteService.GetMaxSecondsForFirstAd() + "s before first interstitial).");
					return false;
				}

				RubyLog.Log(TAG, "Showing first interstitial after " + Time.unscaledTime + "s / " + remoteService.GetMaxSecondsForFirstAd() + "s");
				return true;
			}

			RubyLog.Log(TAG, "Time since last interstitial ad : " + (Time.unscaledTime - this.lastInterstitialTime) + "s / " + remoteService.GetAdsInterval() + "s");
			RubyLog.Log(TAG, "Time since last rewarded video ad : " + (Time.unscaledTime - this.lastRewardedVideoTime) + "s / " + DefaultDelayInSecondsBetweenRewardedVideoAndInterstitial + "s");
			RubyLog.Log(TAG, "Games played since last interstitial ad : " + gamesPlayedSinceLastInterstitial + " / " + remoteService.GetMaxGamesBetweenAds());

			//Check if the time since last interstitial and the number of played games are respected.
			if (Time.unscaledTime - this.lastInterstitialTime >= remoteService.GetAdsInterval())
			{
				RubyLog.Log(TAG, "Time since last interstitial is OK to display a new one.");

				// If delay between rewarded videos and interstitials is enabled, check that the time
				// since the last rewarded video is OK.
				if (Time.unscaledTime - this.lastRewardedVideoTime >= DefaultDelayInSecondsBetweenRewardedVideoAndInterstitial ||
					gamesPlayedSinceLastInterstitial >= remoteService.GetMaxGamesBetweenAds())
				{
					RubyLog.Log(TAG, "Time since last rewarded video or Games played since last interstitial is OK to display an interstitial.");
					return true;
				}

				RubyLog.Log(TAG, "A rewarded video was played recently...");
			}

			RubyLog.Log(TAG, "Conditions are not met, not showing an interstitial.");
			return false;
		}

		/// <summary>
		/// When an interstitial is displayed, the time is updated so the next
		/// interstitial can be shown at the right set time.
		/// </summary>
		public void InterstitialDisplayed()
		{
			this.firstInterstitialDisplayed = true;
			this.gamesPlayedSinceLastInterstitial = 0;
			this.lastInterstitialTime = Time.unscaledTime;
		}

		/// <summary>
		/// If a rewarded video ad was played, update the time it was played so the next
		/// interstitial can be delayed if needed.
		/// </summary>
		public void RewardedVideoDisplayed(bool completed)
		{
			// Only completed videos delay interstitials; a skipped one leaves the last rewarded
			// time unchanged.
			if (!completed)
			{
				return;
			}
			RubyLog.Log(TAG, "Rewarded Videos Delay Fullscreen is enabled. Delaying the next interstitial by " + DefaultDelayInSecondsBetweenRewardedVideoAndInterstitial + "...");
			this.lastRewardedVideoTime = Time.unscaledTime;
		}

		/// <summary>
		/// One more game was played.
		/// </summary>
		public void GamePlayed()
		{
			// Reset only when an interstitial is reported displayed.
			this.gamesPlayedSinceLastInterstitial++;
		}

		public override string ToString()
		{
			return "Interstitial display conditions = " + remoteService.GetMaxSecondsForFirstAd() + "s before the first interstitial, " + remoteService.GetAdsInterval() + "s OR " + remoteService.GetMaxGamesBetweenAds() + " max games between two interstitial ads.";
		}
	}
}
