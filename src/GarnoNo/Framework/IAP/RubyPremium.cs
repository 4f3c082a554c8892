/*
 * Keeps a premium flag in PlayerPrefs; the first call to EnablePremium sets the flag and switches
 * AdService into premium mode.
 */
using UnityEngine;

namespace GarnoNo.Framework.IAP
{
    static class RubyPremium
    {
        private const string TAG = "RubyFramework";
        private const string PrefsPremium = "RubyFramework.Premium";

        public static void EnablePremium()
        {
            // Later calls only log an error, so AdService.EnablePremium is not called again while
            // the flag is stored.
            if (IsPremium)
            {
                RubyLog.LogE(TAG, "User is already premium, you should not be calling this method more than once, when the user bought your NO ADS in-app product");
                return;
            }

            RubyLog.Log(TAG, "User is now PREMIUM!");
            PlayerPrefs.SetInt(PrefsPremium, 1);
            RubyServices.GetService<GarnoNo.Framework.Ads.AdService>().EnablePremium();
        }

        public static bool IsPremium
        {
            get {
                return PlayerPrefs.GetInt(PrefsPremium, 0) == 1;
            }
        }
    }
}
