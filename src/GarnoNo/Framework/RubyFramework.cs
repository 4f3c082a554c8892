/*
 * Single entry point that links game code to the purchase, ad, analytics, consent and remote
 * config services. It fetches those services through RubyServices and re-raises their events as
 * static Actions. Awake sets up the services with the Android settings, subscribes to them and
 * starts remote config. Start initializes purchases. OnGameLoad runs once; it starts the consent
 * flow, whose result starts ads and analytics, and then shows the banner. A rewarded video shown
 * through the Android activity reports back to Android_video, which chooses its reaction from the
 * game field.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using GameAnalyticsSDK;
using GarnoNo;
using GarnoNo.Framework.Ads;
using GarnoNo.Framework.Config;
using GarnoNo.Framework.IAP;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.Purchasing;
using GarnoNo.Framework.Analytics;
using GarnoNo.Framework.GDPR;
using TMPro;

namespace GarnoNo.Framework {
    public class RubyFramework : MonoSingleton<RubyFramework>
    {
        /// <summary>
        /// Handed to the consent service in OnGameLoad as the template for the dialog.
        /// </summary>
        [SerializeField] private CustomConsentDialogPopup gdprPopupTemplate;
        [SerializeField] private RubyFrameworkSettings iosSettings;
        [SerializeField] private RubyFrameworkSettings androidSettings;

        /// <summary>
        /// The Unity player class and its current activity, set in Awake. They are used for the
        /// rewarded-video calls.
        /// </summary>
        public static AndroidJavaClass jc;
        public static AndroidJavaObject jo;
        public static RubyFramework instance;

        /// <summary>
        /// Picks the branch that Android_video runs when a video result comes back, so it must be
        /// set before the video is requested.
        /// </summary>
        public AdMode game;

        #region Events
        /// <summary>
        /// Each forwarding handler set up in Awake checks for subscribers at the moment it is
        /// called, so game code may subscribe at any time.
        /// </summary>
        public static Action OnInitializeSuccess;
        public static Action<InitializationFailureReason> OnInitializeFailure;
        public static Action<string, bool> OnPurchaseComplete;
        public static Action<string, PurchaseFailureReason> OnPurchaseFailure;
        public static Action<bool> OnRewardedAvailabilityChanged;
        public static Action<bool> OnInterstitialAvailabilityChanged;
        public static Action<float> OnBannerLoaded;
        public static Action<bool, bool> OnGDPRUpdate;
        #endregion

        #region Services

        private static RubyIAPService _iapService;
        private static RubyIAPService iapService
        {
            get
            {
                // Fetched on first use and cached. In Awake that first use comes after
                // RubyServiceLocator.Locate(Settings).
                return _iapService ?? (_iapService = RubyServices.GetService<RubyIAPService>());
            }
        }

        private static AdService _adsService;
        private static AdService adsService
        {
            get
            {
                return _adsService ?? (_adsService = RubyServices.GetService<AdService>());
            }
        }

        private static RubyAnalytics _analyticsService;
        private static RubyAnalytics analyticsService
        {
            get
            {
                return _analyticsService ?? (_analyticsService = RubyServices.GetService<RubyAnalytics>());
            }
        }

        private static RubyGDPRService _gdprService;
        private static RubyGDPRService gdprService
        {
            get
            {
                return _gdprService ?? (_gdprService = RubyServices.GetService<RubyGDPRService>());
            }
        }

        private static RubyRemoteConfig _remoteService;
        private static RubyRemoteConfig remoteService
        {
            get
            {
                return _remoteService ?? (_remoteService = RubyServices.GetService<RubyRemoteConfig>());
            }
        }
        #endregion

        /// <summary>
        /// Set to androidSettings in Awake. Start and OnGPDRResult read it.
        /// </summary>
        internal static RubyFrameworkSettings Settings;
        /// <summary>
        /// Makes OnGameLoad run its setup only once.
        /// </summary>
        private bool isStarted = false;

        private void Awake()
        {
            base.Awake();

            instance           = this;

             jc                 = new AndroidJavaClass("com.unity3d.player.UnityPlayer"); 
             jo                 = jc.GetStatic<AndroidJavaObject>("currentActivity");
            GameAnalytics.Initialize();
            GameAnalytics.SetBuildAllPlatforms(Application.version);
            // Puts an ExponentialBackoff component on this singleton's GameObject.
            MonoSingleton<RubyFramework>.Instance.gameObject.AddComponent<ExponentialBackoff>();
            Settings           = androidSettings;


            // Must run before any of the service properties below are first read.
            RubyServiceLocator.Locate(Settings);

            // Re-raised so callers can subscribe through this class without holding the service
            // itself.
            iapService.OnInitializeSuccess += () =>
            {
                if(OnInitializeSuccess != null) OnInitializeSuccess();
            };

            iapService.OnInitializeFailure += (reason) =>
            {
                if(OnInitializeFailure != null) OnInitializeFailure(reason);
            };

            iapService.OnPurchaseComplete += (productId, isRestored) =>
            {
                if(OnPurchaseComplete != null) OnPurchaseComplete(productId, isRestored);
            };

            iapService.OnPurchaseFailure += (productId, reason) => 
            {
                if(OnPurchaseFailure != null) OnPurchaseFailure(productId, reason);
            };

            adsService.OnRewardedAvailabilityChanged += (isLoaded) => 
            {
                if(OnRewardedAvailabilityChanged != null) OnRewardedAvailabilityChanged(isLoaded);
            };

            adsService.OnInterstitialAvailabilityChanged += (isLoaded) => 
            {
                if(OnInterstitialAvailabilityChanged != null) OnInterstitialAvailabilityChanged(isLoaded);
            };

            adsService.OnBannerLoaded += (height) => 
            {
                if(OnBannerLoaded != null) OnBannerLoaded(height);
            };

            // Passed to the consent service as a method, not a lambda, because it also applies the
            // consent to ads and remote config.
            gdprService.OnGDPRUpdate += OnGDPRConsentUpdate;

            remoteService.StartFirebase();
        }

        

        /// <summary>
        /// Listeners are told first, then ads get the ads consent and remote config gets the
        /// analytics consent.
        /// </summary>
        private void OnGDPRConsentUpdate(bool adsConsent, bool analyticsConsent)
        {
            if(OnGDPRUpdate != null) OnGDPRUpdate(adsConsent, analyticsConsent);
            adsService.SetConsent(adsConsent);
            remoteService.SetAnalyticsConsent(analyticsConsent);
        }
        public static void OnGameLoad()
        {
            if (MonoSingleton<RubyFramework>.Instance.isStarted) return;

            MonoSingleton<RubyFramework>.Instance.isStarted = true;

            // Ads and analytics start only once the consent service calls OnGPDRResult back. The
            // banner request below is made straight away and does not wait for it.
            gdprService.Init(MonoSingleton<RubyFramework>.Instance.OnGPDRResult, MonoSingleton<RubyFramework>.Instance.gdprPopupTemplate);
             ShowBanner();
        }

        /// <summary>
        /// The ads consent reaches the ad service through OnGDPRConsentUpdate; analytics starts
        /// with the player's analytics consent.
        /// </summary>
        private void OnGPDRResult(bool adsConsent, bool analyticsConsent)
        {
            adsService.Init(Settings.AdUnitDetails);
            analyticsService.Init(analyticsConsent);
        }

       

        /// <summary>
        /// Runs after this object's Awake, so Settings and the service lookups are ready.
        /// </summary>
        private void Start() {

            iapService.Init(Settings.Products);

        }

        #region GDPR
        public static void ShowGDPRPopup()
        {
            // No callback is passed here; the ads and analytics setup is started only by the
            // consent flow that OnGameLoad begins.
            gdprService.ShowConsentDialog(null, false);
        }

        public static bool HasGDPRConsent()
        {
            return gdprService.HasFullConsent;
        }

        public static bool HasAdsConsent()
        {
            return gdprService.HasAdsConsent;
        }

        public static bool HasAnalyticsConsent()
        {
            return gdprService.HasAnalyticsConsent;
        }

        public static bool IsGDPRApplicable()
        {
            return gdprService.IsGdprApplicable;
        }
        #endregion
        #region
        public static void OnGameStarted()
        {
            analyticsService.OnGameStarted();
        }
        public static void OnGameFinished(float score)
        {
            OnGameFinished(true, score, null);
        }

        public static void OnGameFinished(bool levelComplete, float score)
        {
            OnGameFinished(levelComplete, score, null);
        }
        /// <summary>
        /// Each finished game is reported to analytics and also counted by the ad service.
        /// </summary>
        public static void OnGameFinished(bool levelComplete, float score, Dictionary<string, object> eventProperties)
        {
            analyticsService.OnGameFinished(levelComplete, score, eventProperties);
            adsService.OnGamePlayed();
        }

        public static void TrackCustomEvent(string eventName, Dictionary<string, object> eventProperties)
        {
            analyticsService.TrackCustomEvent(eventName, eventProperties);
        }

        public static void TrackCustomEvent(string eventName)
        {
            TrackCustomEvent(eventName, null);
        }

        public static void TrackPurchaseEvent(string eventName, string productId)
        {
            // Passes the product object and its USD price from the purchase service along with the
            // event name.
            analyticsService.TrackPurchase(eventName, iapService.GetProductWithId(productId), iapService.GetProductPriceInUSD(productId));
        }

        public static void EnablePremium() {
            RubyPremium.EnablePremium();
        }

        public static bool IsPremium()
        {
            return RubyPremium.IsPremium;
        }
        #endregion

        #region IAP
        public static string GetLocalizedProductPriceString(string productId)
        {
            return iapService.GetLocalizedProductPriceString(productId);
        }

        public static float GetLocalizedProductPrice(string productId)
        {
            return iapService.GetLocalizedProductPrice(productId);
        }

        public static string GetLocalizedCurrencyCode(string productId)
        {
            return iapService.GetLocalizedCurrencyCode(productId);
        }

        public static void RestorePurchases()
        {
            iapService.RestorePurchases();
        }

        public static void Purchase(string productId)
        {
            iapService.BuyProduct(productId);
        }
        #endregion
        #region Remote Config
        /// <summary>
        /// Unlike the other calls here, this one is an instance method.
        /// </summary>
        public int GetPinataGameplay()
        {
            return remoteService.GetPinataGameplay();
        }
        #endregion

        #region Ads
        public static void ShowInterstitial(Action onComplete = null)
        {
            adsService.ShowInterstitial(onComplete);
        }

        public static bool HasRewardedVideo()
        {
            // Asks the Android activity directly instead of the ad service.
            return jo.Call<bool>("hasVideoAds");
        }

        public static bool HasInterstitial()
        {
            return adsService.HasInterstitial();
        }

        /// <summary>
        /// The video is requested once: through the ad service when a caller waits for its result,
        /// else through the Android activity, whose result comes back in Android_video.
        /// </summary>
        public static void ShowRewardedVideo(Action<bool> onComplete)
        {
            // Callers using this path set game first, so that Android_video runs the right
            // handler.
            if (onComplete == null)
                jo.Call("showVideo");
            else
                adsService.ShowRewarded(onComplete);
        }

        public static void ShowBanner()
        {
           adsService.ShowBanner();
        }

        internal static void InvokeAfter(Action methodToCall, float duration)
        {
            // Runs on the singleton instance, so the delay stops if that object is disabled or
            // destroyed.
            MonoSingleton<RubyFramework>.Instance.StartCoroutine(MonoSingleton<RubyFramework>.Instance.InvokeAfterCoroutine(methodToCall, duration));
        }

        private IEnumerator InvokeAfterCoroutine(Action methodToCall, float duration)
        {
            // WaitForSeconds counts scaled time, so the delay stretches or pauses with
            // Time.timeScale.
            yield return new WaitForSeconds(duration);
            methodToCall();
        }

        #endregion

        
        
        #region DownThis
          /// <summary>
          /// Takes the activity's video result as a string. "0" is handled only for Tap, Skin and
          /// Spin, "1" is handled for every listed mode, and any other code does nothing.
          /// </summary>
          private void Android_video(string code)
        {

            if (code == "0")
            {
                Debug.LogError(game);
                switch (game)
                {
                    case AdMode.Tap:
                        // A failed Tap video resumes the timer and clears the ad-in-progress flag.
                        MonoSingleton<EventsHandler>.Instance.ContinueTimer();
                        MonoSingleton<GameManager>.Instance.IsAdInProgress = false;
                        break;
                    case AdMode.Skin:
                        PopupSecretSkin.instance.Fail();
                        break;
                    case AdMode.Spin:
                        PopupDailySpin.instance.Fail();
                        break;
                }
            }

            if (code == "1")
            {
                switch (game)
                {
                    case AdMode.Autoplay:
                        // Sets the power one above the settings maximum.
                        MonoSingleton<UserDataManager>.Instance.AutoModePower = SettingsManager.Settings.AutoModeMaxPower + 1;
                        TrackCustomEvent("6sd705");
                        break;
                    case AdMode.Ball:
                        // Finds the item at index_level among the siblings of the current item's
                        // self object and rewards that one.
                        BallMarketItem.instance.self.transform.parent.GetChild(BallMarketItem.index_level).GetComponent<BallMarketItem>().RewardedVideoSuccess();
                        break;
                    case AdMode.Bonus:
                        BonusCompletedUIHandler.instance.SuccessVideo();
                        break;
                    case AdMode.Continue:
                        ContinueUIHandler.instance.SuccessVideo();
                        break;
                    case AdMode.Extra:
                        Debug.LogError("tt");
                        break;
                    case AdMode.Pattern:
                        // Finds the pattern item at the stored index under the current item's
                        // parent and rewards it.
                        PatternMarketItem.instance.selfs.parent.GetChild(PatternMarketItem.index).GetComponent<PatternMarketItem>().RewardedVideoSuccess();
                        break;
                    case AdMode.Skin:
                        PopupSecretSkin.instance.Success();
                        break;
                    case AdMode.Skip:
                        // Skip records a timestamp before skipping the level. A successful Tap
                        // video skips without it.
                        MonoSingleton<EventsHandler>.Instance.Timestamp();
                        MonoSingleton<GameManager>.Instance.SkipLevel();
                        break;
                    case AdMode.Spin:
                        PopupDailySpin.instance.Success();
                        break;
                    case AdMode.Tap:
                        MonoSingleton<GameManager>.Instance.SkipLevel();
                        break;
                }
            }
        } 
        #endregion
    }
}
