/*
 * Wraps Firebase Remote Config for ad-pacing and gameplay settings and switches Firebase Analytics
 * collection on or off. StartFirebase must run first. If Firebase dependencies are available, it
 * registers defaults, marks the config ready and starts a fetch whose continuation activates the
 * fetched values on the calling thread's context. The getters return hard-coded fallbacks until
 * defaults are registered, then Firebase values, which stay at the defaults until a fetch is
 * activated.
 */
using System.Collections.Generic;
using Firebase;
using Firebase.RemoteConfig;
using Firebase.Analytics;
using System.Threading.Tasks;
using System;
using UnityEngine;

namespace GarnoNo.Framework.Config
{
    public class RubyRemoteConfig
    {
        /// <summary>
        /// Set only in SetDefaults; while it is false, every getter returns its own literal
        /// fallback instead of querying Firebase.
        /// </summary>
        protected bool isFirebaseInitialized = false;
        const int kMaxLogSize = 16382;
        string logText = String.Empty;

        public RubyRemoteConfig()
        {
        }

        public void StartFirebase()
        {
            DependencyStatus dependencyStatus = FirebaseApp.CheckDependencies();
            if (dependencyStatus == DependencyStatus.Available)
            {
                SetDefaults();
                FetchDataAsync();
            }
            else
            {
                Debug.LogError(String.Format(
                  "Could not resolve all Firebase dependencies: {0}", dependencyStatus));
            }
        }

        public void SetAnalyticsConsent(bool isConsent)
        {
            FirebaseAnalytics.SetAnalyticsCollectionEnabled(isConsent);
        }

        private Task FetchDataAsync()
        {
            Task fetchTask = FirebaseRemoteConfig.FetchAsync(TimeSpan.FromHours(3));
            // FromCurrentSynchronizationContext needs a synchronization context on the calling
            // thread, such as Unity's main thread, and schedules FetchComplete back onto it.
            return fetchTask.ContinueWith(FetchComplete, TaskScheduler.FromCurrentSynchronizationContext());
        }

        private void SetDefaults()
        {
            Dictionary<string, object> defaults = new Dictionary<string, object>();
            defaults.Add("ads_interval", 25);
            defaults.Add("max_games_between_ads", 3);
            defaults.Add("pinata_gameplay", 1);
            defaults.Add("max_seconds_for_first_ad", 10);

            FirebaseRemoteConfig.SetDefaults(defaults);
            // Set before the fetch finishes, so the getters read the Firebase defaults straight
            // away.
            isFirebaseInitialized = true;
        }

        private void FetchComplete(Task fetchTask)
        {
            FirebaseRemoteConfig.ActivateFetched();
            Debug.Log("Firebase Fetch Complete ads Interval : " + GetAdsInterval());
        }

        public int GetAdsInterval()
        {
            // The fallbacks match SetDefaults, for example 25 here; the long is cast to int
            // without a check, so a value outside int range wraps.
            long val = (isFirebaseInitialized == false ? 25 : FirebaseRemoteConfig.GetValue("ads_interval").LongValue);
            return (int)val;
        }

        public int GetPinataGameplay()
        {
            long val = (isFirebaseInitialized == false ? 1 : FirebaseRemoteConfig.GetValue("pinata_gameplay").LongValue);
            return (int)val;
        }
        
        public int GetMaxGamesBetweenAds()
        {
            long val = (isFirebaseInitialized == false ? 3 : FirebaseRemoteConfig.GetValue("max_games_between_ads").LongValue);
            return (int)val;
        }
        
        public int GetMaxSecondsForFirstAd()
        {
            long val = (isFirebaseInitialized == false ? 10 : FirebaseRemoteConfig.GetValue("max_seconds_for_first_ad").LongValue);
            return (int)val;
        }
    }
}
