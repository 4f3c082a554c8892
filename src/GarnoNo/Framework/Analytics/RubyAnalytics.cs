/*
 * Base analytics service that initializes Facebook, counts started games in PlayerPrefs and
 * forwards ad and custom events to Facebook as app events. Each event is dropped when
 * RubyFramework reports no analytics consent. Subclasses override these hooks and call the base to
 * keep the Facebook logging.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Purchasing;

namespace GarnoNo.Framework.Analytics
{
    public abstract class RubyAnalytics
    {
        protected const string PrefsGameCount = "RubyFramework_GameCount";

        internal virtual void Init(bool consent)
        {
            FacebookWrapper.Init();
        }

        internal virtual void OnGameStarted()
        {
            // The count persists across sessions, and a missing key reads as 0, so the first game
            // stores 1.
            PlayerPrefs.SetInt(PrefsGameCount, PlayerPrefs.GetInt(PrefsGameCount, 0) + 1);
        }

        internal virtual void OnGameFinished(bool levelComplete, float score, Dictionary<string, object> eventProperties)
        {
            int gameCount = PlayerPrefs.GetInt(PrefsGameCount);
        }

        internal virtual void OnInterstitialShown()
        {
            // Consent is checked on each call, so a consent change takes effect on the next event.
            if (!RubyFramework.HasAnalyticsConsent())
            {
                return;
            }

            FacebookWrapper.LogAppEvent("interstitial_shown");
        }

        internal virtual void OnRewardedShown()
        {
            if (!RubyFramework.HasAnalyticsConsent())
            {
                return;
            }

            FacebookWrapper.LogAppEvent("rewarded_shown");
        }

        internal virtual void OnRewardedComplete()
        {
            if (!RubyFramework.HasAnalyticsConsent())
            {
                return;
            }

            FacebookWrapper.LogAppEvent("rewarded_complete");
        }

        internal virtual void TrackCustomEvent(string eventName, Dictionary<string, object> eventProperties)
        {
            if(!RubyFramework.HasAnalyticsConsent())
            {
                return;
            }

            FacebookWrapper.LogAppEvent(eventName);
        }

        /// <summary>
        /// Does nothing here; purchases are recorded only by overrides such as the one in
        /// AdjustAnalytics.
        /// </summary>
        internal virtual void TrackPurchase(string eventName, Product product, float productPriceInUSD)
        {
        }
        
        /// <summary>
        /// Must be forwarded on every pause change so that Facebook logs activation on resume.
        /// </summary>
        internal virtual void OnApplicationPause(bool paused)
        {
            FacebookWrapper.ApplicationPaused(paused);
        }

        internal virtual void SetConsent(bool hasConsent)
        {

        }
    }
}
