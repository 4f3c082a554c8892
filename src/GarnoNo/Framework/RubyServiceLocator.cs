using GarnoNo.Framework.Ads;
using GarnoNo.Framework.GDPR;
using GarnoNo.Framework.IAP;
using GarnoNo.Framework.Ads.Mopub;
using GarnoNo.Framework.Analytics;
using GarnoNo.Framework.Config;

namespace GarnoNo.Framework
{

    /// A static class to create and bind new instances of the services based on the selected wrapper.

    public static class RubyServiceLocator
    {
        /// The main method to create and bind new instances of the services based on the selected wrapper. 

        public static void Locate(RubyFrameworkSettings settings)
        {
            RubyIAPService iapService = new RubyIAPService();
            // The test device id from the settings goes straight to the ad handler.
            MopubHandler mopubHandler = new MopubHandler(settings.AdUnitDetails.TestDeviceId);
            AdjustAnalytics analytics = new AdjustAnalytics();
            RubyGDPRService gdprService = new RubyGDPRService();
            RubyRemoteConfig remoteConfig = new RubyRemoteConfig();

            RubyServices.AddService<AdService>(mopubHandler);
            RubyServices.AddService<RubyIAPService>(iapService);
            RubyServices.AddService<RubyAnalytics>(analytics);
            RubyServices.AddService<RubyGDPRService>(gdprService);
            RubyServices.AddService<RubyRemoteConfig>(remoteConfig);
        }
    }
}
