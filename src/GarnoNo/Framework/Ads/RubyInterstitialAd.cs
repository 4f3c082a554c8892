/*
 * Holds the platform-independent state of one interstitial ad unit: a loaded flag that raises
 * OnAvailabilityChanged when it changes, and an exponential backoff that retries Fetch after a
 * failure when autoFetch is on. Derived SDK wrappers override Fetch, Show, IsLoaded and event
 * registration, and they report SDK events through the protected callbacks. Closing the ad, or any
 * other call to Complete, invokes and clears OnComplete and then fetches again.
 */
using System;
using GarnoNo.Framework.Analytics;

namespace GarnoNo.Framework.Ads
{
	public class RubyInterstitialAd
	{
		/// <summary>
		/// OnComplete, to be called when the ad window completes.
		/// </summary>
		public Action OnComplete;
		public Action OnAdClicked;
		public Action<bool> OnAvailabilityChanged;
		public Action OnAdFailed;
	
		private const string TAG = "InterstitialAd";

		protected string	adUnit;
		private string 		mediation;
		private bool 		_isLoaded;
		private bool 		autoFetch;
		private ExponentialBackoff.ExpBackoff backOff;
	
		public RubyInterstitialAd(string mediation, string adUnit, bool autofetch)
		{
			DebugLog("Creating an interstitial for ad unit " + adUnit);
			this.mediation = mediation;
			this.adUnit = adUnit;
			this.autoFetch = autofetch;
		
			// Fetch is virtual, so retries from the backoff reach the derived override.
			backOff = ExponentialBackoff.CreateExpBackoff(this.Fetch, TAG);
		}

		private bool isLoaded
		{
			set
			{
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
			DebugLog ("Fetch");
			isLoaded = false;
		}

		protected void AutoFetch() 
		{
			if (autoFetch)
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
			DebugLog ("Show");
		}

		public virtual bool IsLoaded()
		{
			return _isLoaded;
		}

		/// <summary>
		/// OnComplete is one-shot: it is cleared after being invoked, so callers attach their
		/// handlers again for each show.
		/// </summary>
		protected void Complete()
		{
			isLoaded = false;
			
			if (OnComplete != null)
			{
				OnComplete.Invoke();
			}
			OnComplete = null;
			
			AutoFetch();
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

		/// <summary>
		/// Clearing the public delegates drops every outside subscriber, along with the SDK event
		/// hooks that derived overrides remove.
		/// </summary>
		protected virtual void UnregisterEvents()
		{
			DebugLog("UnregisterEvents");

			OnComplete = null;
			OnAdClicked = null;
			OnAdFailed = null;
			OnAvailabilityChanged = null;
		}
	
		protected void OnAdLoadedCallback()
		{
			DebugLog("OnAdLoadedCallback");
			// A successful load resets the backoff before availability listeners are told the ad
			// is ready.
			backOff.Reset();
			isLoaded = true;
		}
	
		protected void OnAdClickedCallback()
		{
			DebugLog("OnAdClickedCallback");
		
			if (OnAdClicked != null)
			{
				OnAdClicked.Invoke();
			}
		}

		protected void OnAdClosedCallback()
		{
			DebugLog("OnAdClosedCallback");
			
			Complete();
		}
	
		/// <summary>
		/// Expiry fetches again only when autoFetch is on; the new Fetch clears the loaded flag.
		/// </summary>
		protected void OnAdExpiredCallback()
		{
			DebugLog ("OnAdExpiredCallback");
			AutoFetch();
		}
	
		protected void OnAdFailedCallback()
		{
			DebugLog ("OnAdFailedCallback");

			if (autoFetch)
			{
				backOff.Start ();
			}

			if (OnAdFailed != null)
			{
				OnAdFailed.Invoke();
			}
		}
	
		protected void OnShowCallback()
		{
			var analytics = RubyServices.GetService<RubyAnalytics>();
			analytics.OnInterstitialShown();
		}
	
		protected void DebugLog(string message)
		{
			RubyLog.Log(TAG, string.Format("InterstitialAd - Mediation: {0} - AdUnit: {1} - {2}", mediation, adUnit, message));
		}
	}
}
