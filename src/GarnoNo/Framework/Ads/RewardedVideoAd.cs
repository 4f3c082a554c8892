/*
 * Holds the platform-independent state of one rewarded video ad unit: loaded, fetching and
 * rewarded flags, plus an exponential backoff that retries Fetch after failures when autofetch is
 * on. Derived SDK wrappers override Fetch, Show, IsLoaded and event registration, and they report
 * SDK events through the protected callbacks. Complete delivers the result to the one-shot
 * OnComplete, then fetches again and notifies analytics.
 */
using System;
using GarnoNo.Framework.Analytics;

namespace GarnoNo.Framework.Ads
{
	public class RewardedVideoAd
	{
		/// <summary>
		/// OnComplete, to be called when the ad window completes. An ad complete with false if it was exited.
		/// It completes with true if the video has played completely.
		/// </summary>
		public Action<bool> OnComplete;
		public Action OnAdFailed;
		public Action<bool> OnAvailabilityChanged;

		private const string TAG = "RewardedVideoAd";

		protected string	adUnit;
		private string 		mediation;
		private bool 		_isLoaded;
		private bool 		autofetch;
		protected bool		isFetching;
		protected bool		hasReceivedReward;
		private ExponentialBackoff.ExpBackoff backoff;

		public RewardedVideoAd(string mediation, string adUnit, bool autofetch)
		{
			DebugLog("Creating an rewarded video for ad unit " + adUnit);
			this.mediation = mediation;
			this.adUnit = adUnit;
			this.autofetch = autofetch;

			// The backoff holds a delegate to the virtual Fetch, so its retries run the derived
			// override that actually requests an ad.
			backoff = ExponentialBackoff.CreateExpBackoff(this.Fetch, TAG);
		}

		private bool isLoaded
		{
			set
			{
				// OnAvailabilityChanged fires only on an actual change, so repeated resets to
				// false raise no event.
				if (_isLoaded != value)
				{
					_isLoaded = value;

					if (OnAvailabilityChanged != null)
					{
						OnAvailabilityChanged.Invoke(value);
					}
				}
			}
			get
			{
				return _isLoaded;
			}
		}

		protected virtual void Fetch()
		{
			DebugLog("Fetch");

			isLoaded = false;
			isFetching = true;
		}

		protected void AutoFetch() 
		{
			if (autofetch)
			{
				Fetch();
			}
			else
			{
				DebugLog("AUTOFETCH IS DISABLED. IF THIS IS FOR TEST PURPOSES, IGNORE THIS MESSAGE");
			}
		}

		public virtual void Show()
		{
			DebugLog("Show");

			isLoaded = false;
			hasReceivedReward = false;
		}

		protected void Complete(bool complete)
		{
			// Listeners see the result before OnComplete is cleared, so each show needs its
			// handlers attached again, and the refetch starts only after they have run.
			isLoaded = false;

			if (OnComplete != null)
			{
				OnComplete.Invoke(complete);
			}
			OnComplete = null;

			AutoFetch();

			this.hasReceivedReward = false;

			RubyAnalytics analytics = RubyServices.GetService<RubyAnalytics>();
			analytics.OnRewardedComplete();
		}

		public virtual bool IsLoaded()
		{
			return _isLoaded;
		}

		public void Destroy()
		{
			DebugLog("Destroy");

			UnregisterEvents();
		}

		protected virtual void RegisterEvents()
		{
			DebugLog("RegisterEvents");
		}

		protected virtual void UnregisterEvents()
		{
			DebugLog("UnregisterEvents");

			OnComplete = null;
			OnAvailabilityChanged = null;
			OnAdFailed = null;
		}

		protected void OnAdLoadedCallback()
		{
			DebugLog("OnAdLoadedCallback");

			isLoaded = true;
			backoff.Reset();
			isFetching = false;
		}

		protected void OnAdFailedCallback(string errorMsg)
		{
			DebugLog("OnAdFailedCallback, error: " + errorMsg);

			// isFetching is cleared so the guard in the MoPub Fetch override lets the backoff's
			// retry through.
			isFetching = false;

			if (autofetch)
			{
				backoff.Start ();
			}

			if (OnAdFailed != null)
			{
				OnAdFailed.Invoke();
			}
		}

		protected void OnAdFailedToPlayCallback(string errorMsg)
		{
			DebugLog ("OnAdFailedToPlayCallback, error: " + errorMsg);

			Complete (false);
		}

		protected void OnAdExpiredCallback()
		{
			DebugLog("OnAdExpiredCallback");

			AutoFetch();
		}

		protected void OnAdClosedCallback()
		{
			DebugLog("OnAdClosedCallback");

			// The result is true only if the reward event arrived after the last Show; a close
			// without a reward completes with false.
			Complete(this.hasReceivedReward);
		}

		protected void OnAdReceivedRewardCallback()
		{
			DebugLog("OnAdReceivedRewardCallback");
			this.hasReceivedReward = true;
		}

		protected void OnShowCallback()
		{
			var analytics = RubyServices.GetService<RubyAnalytics>();
			analytics.OnRewardedShown();
		}
		
		protected void DebugLog(string message)
		{
			RubyLog.Log(TAG, string.Format("RewardedVideoAd - Mediation: {0} - AdUnit: {1} - {2}", mediation, adUnit, message));
		}
	}
}
