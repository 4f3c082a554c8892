using System;

namespace GarnoNo.Framework.Ads
{
	/// <summary>
	/// The ad unit ids of one platform; an empty id leaves that ad type out.
	/// </summary>
	[Serializable]
	public class AdUnitDetails
	{
		public string BannerAdUnit;
		public string InterstitialAdUnit;
		public string RewardedVideoAdUnit;
		public string[] TestDeviceId;
	}
}
