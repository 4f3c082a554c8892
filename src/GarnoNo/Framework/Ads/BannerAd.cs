using System;

namespace GarnoNo.Framework.Ads
{
	/// <summary>
	/// Base for banners. It tracks whether the banner is meant to be on screen and reports a
	/// loaded banner's height through OnAdShown while it is.
	/// </summary>
	public class BannerAd
	{
		/// <summary>
		/// Called with the banner's height when a banner loads while it is showing.
		/// </summary>
		public Action<float> OnAdShown;

		private const string TAG = "BannerAd";

		protected string	_adUnit;
		protected bool		_isShowing;
		private string		mediation;

		public BannerAd(string mediation, string adUnit)
		{
			DebugLog("Creating a banner for ad unit " + adUnit);
			this.mediation = mediation;
			this._adUnit = adUnit;
		}

		public virtual void Show()
		{
			DebugLog("Show");
			// Set before the native show, so a load reported during it counts as shown.
			_isShowing = true;
		}

		public virtual void Hide()
		{
			DebugLog("Hide");
			_isShowing = false;
		}

		public virtual void Destroy()
		{
			DebugLog("Destroy");
			_isShowing = false;

			UnregisterEvents();
		}

		protected virtual void RegisterEvents()
		{
			DebugLog("RegisterEvents");
		}

		protected virtual void UnregisterEvents()
		{
			DebugLog("UnregisterEvents");

			OnAdShown = null;
		}

		protected void OnAdLoadedCallback(float height)
		{
			DebugLog("OnAdLoadedCallback, height: " + height);

			if (_isShowing && OnAdShown != null)
			{
				OnAdShown.Invoke(height);
			}
		}

		protected void OnAdFailedCallback(string errorMsg)
		{
			DebugLog("OnAdFailedCallback, error: " + errorMsg);
		}

		protected void OnAdClickedCallback()
		{
			DebugLog("OnAdClickedCallback");
		}

		protected void DebugLog(string message)
		{
			RubyLog.Log(TAG, string.Format("BannerAd - Mediation: {0} - AdUnit: {1} - {2}", mediation, _adUnit, message));
		}
	}
}
