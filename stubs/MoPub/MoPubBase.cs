// Stand-in for the MoPub Unity SDK's shared types (MoPubBase; the SDK is not available here).
using System.Collections.Generic;

public class MoPubBase
{
    public const double LatLongSentinel = 99999.0;

    /// <summary>
    /// Only BottomCenter exists here; MoPub's AdPosition also offers top, centred and other bottom
    /// positions.
    /// </summary>
    public enum AdPosition
    {
        BottomCenter
    }

    /// <summary>
    /// Carries only the ad unit and networks; MoPub's configuration has further settings, such as
    /// the log level.
    /// </summary>
    public struct SdkConfiguration
    {
        public string AdUnitId;
        public MediatedNetwork[] MediatedNetworks;
    }

    public class MediatedNetwork
    {
        public string AdapterConfigurationClassName { get; protected set; }
    }

    public class SupportedNetwork : MediatedNetwork
    {
        protected SupportedNetwork(string adVendor)
        {
            AdapterConfigurationClassName = "com.mopub.mobileads." + adVendor + "AdapterConfiguration";
        }

        public class AdColony : SupportedNetwork { public AdColony() : base("AdColony") { } }
        public class AdMob : SupportedNetwork { public AdMob() : base("GooglePlayServices") { } }
        public class AppLovin : SupportedNetwork { public AppLovin() : base("AppLovin") { } }
        public class Chartboost : SupportedNetwork { public Chartboost() : base("Chartboost") { } }
        public class Facebook : SupportedNetwork { public Facebook() : base("Facebook") { } }
        public class IronSource : SupportedNetwork { public IronSource() : base("IronSource") { } }
        public class Tapjoy : SupportedNetwork { public Tapjoy() : base("Tapjoy") { } }
        public class Unity : SupportedNetwork { public Unity() : base("UnityAds") { } }
        public class Vungle : SupportedNetwork { public Vungle() : base("Vungle") { } }
    }

    public class LocalMediationSetting : Dictionary<string, object>
    {
    }
}
