/*
 * Adapts a MoPub rewarded video ad unit on Android to RewardedVideoAd. The constructor subscribes
 * to MoPubManager's static rewarded video events and then starts the first fetch. Each handler
 * ignores other ad units and maps its event to a base callback. The reward event only marks the
 * reward, and the later close event completes the ad with that mark, so the reported result
 * depends on the reward arriving before the close.
 */
using GarnoNo.Framework.Ads;

namespace GarnoNo.Framework.Ads.Mopub
{
	public class MopubRewarded : RewardedVideoAd
	{
		public MopubRewarded (string adUnit, bool autofetch) : base ("Mopub", adUnit, autofetch)
		{
			RegisterEvents();
			
			AutoFetch();
		}
		
		protected override void Fetch ()
		{
			// Skipping while a request is pending or while the SDK already holds a video keeps
			// backoff retries and post-completion AutoFetch calls from issuing duplicate requests.
			if (isFetching || IsLoaded())
				return;
				
			base.Fetch ();
			MoPubAndroid.RequestRewardedVideo(this.adUnit, null, null, null, 99999, 99999);
		}

		public override bool IsLoaded ()
		{
			// Availability is read from the SDK each time, not from the base class flag.
			return MoPubAndroid.HasRewardedVideo(adUnit);
		}
		
		public override void Show ()
		{
			base.Show ();
			// base.Show clears the loaded flag and any reward mark left from a previous show
			// before the video starts.
			MoPubAndroid.ShowRewardedVideo(this.adUnit);
		}

		protected override void RegisterEvents ()
		{
			base.RegisterEvents ();

			MoPubManager.OnRewardedVideoLoadedEvent += OnMoPubLoadedEvent;
			MoPubManager.OnRewardedVideoFailedEvent += OnMoPubFailedEvent;
			MoPubManager.OnRewardedVideoFailedToPlayEvent += OnMoPubFailedToPlayEvent;
			MoPubManager.OnRewardedVideoExpiredEvent += OnMoPubExpiredEvent;
			MoPubManager.OnRewardedVideoShownEvent += OnMoPubShownEvent;
			MoPubManager.OnRewardedVideoClickedEvent += OnMoPubClickedEvent;
			MoPubManager.OnRewardedVideoClosedEvent += OnMoPubClosedEvent;
			MoPubManager.OnRewardedVideoLeavingApplicationEvent += OnMoPubLeavingApplicationEvent;
			MoPubManager.OnRewardedVideoReceivedRewardEvent += OnMoPubReceivedRewardEvent;

		}

		protected override void UnregisterEvents ()
		{
			base.UnregisterEvents ();

			MoPubManager.OnRewardedVideoLoadedEvent -= OnMoPubLoadedEvent;
			MoPubManager.OnRewardedVideoFailedEvent -= OnMoPubFailedEvent;
			MoPubManager.OnRewardedVideoFailedToPlayEvent -= OnMoPubFailedToPlayEvent;
			MoPubManager.OnRewardedVideoExpiredEvent -= OnMoPubExpiredEvent;
			MoPubManager.OnRewardedVideoShownEvent -= OnMoPubShownEvent;
			MoPubManager.OnRewardedVideoClickedEvent -= OnMoPubClickedEvent;
			MoPubManager.OnRewardedVideoClosedEvent -= OnMoPubClosedEvent;
			MoPubManager.OnRewardedVideoLeavingApplicationEvent -= OnMoPubLeavingApplicationEvent;
			MoPubManager.OnRewardedVideoReceivedRewardEvent -= OnMoPubReceivedRewardEvent;

		}

		private void OnMoPubLoadedEvent(string adUnit)
		{
			if (adUnit != this.adUnit) return;
			OnAdLoadedCallback();
		}

		private void OnMoPubFailedEvent(string adUnit, string errorMsg)
		{
			if (adUnit != this.adUnit) return;
			OnAdFailedCallback(errorMsg);
		}
		
		/// <summary>
		/// A failure to play ends the show with false, so OnComplete still fires and a new fetch
		/// starts.
		/// </summary>
		private void OnMoPubFailedToPlayEvent(string adUnit, string errorMsg)
		{
			if (adUnit != this.adUnit) return;
			OnAdFailedToPlayCallback(errorMsg);
		}

		private void OnMoPubExpiredEvent(string adUnit)
		{
			if (adUnit != this.adUnit) return;
			OnAdExpiredCallback();
		}
		
		private void OnMoPubReceivedRewardEvent(string adunit, string reward, float amount)
		{
			if (adunit != this.adUnit) return;
			OnAdReceivedRewardCallback();
		}

		private void OnMoPubClosedEvent(string adUnit)
		{
			if (adUnit != this.adUnit) return;
			OnAdClosedCallback();
		}

		private void OnMoPubShownEvent(string adUnit)
		{
			if (adUnit != this.adUnit) return;
			DebugLog("OnMoPubShownEvent");
			OnShowCallback();
		}
		
		/// <summary>
		/// Clicks and leaving the application are only logged and change no state.
		/// </summary>
		private void OnMoPubClickedEvent(string adUnit)
		{
			if (adUnit != this.adUnit) return;
			DebugLog("OnMoPubClickedEvent");
		}
		
		private void OnMoPubLeavingApplicationEvent(string adUnit)
		{
			if (adUnit != this.adUnit) return;
			DebugLog("OnMoPubLeavingApplicationEvent");
		}
	}
}
