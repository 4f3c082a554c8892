/*
 * Decides at startup whether the user must be asked for ads and analytics consent, using the
 * device region and the choices stored in PlayerPrefs, and reports the result through a callback.
 * Init reads the region and then either reports consent at once or opens the consent popup through
 * ShowConsentDialog. Closing the popup clears the stored ask flag and then raises OnGDPRUpdate and
 * the callback with the current consent values. The consent getters read their stored values
 * lazily on first use, and they report true whenever GDPR does not apply, so users outside the
 * listed regions always count as consenting.
 */
using System;
using System.Collections.Generic;
using GarnoNo.Popup;
using UnityEngine;
using UnityEngine.Events;
using Object = UnityEngine.Object;

namespace GarnoNo.Framework.GDPR
{
    internal class RubyGDPRService
    {
        private const string TAG = "RubyGDPRService";
        private static readonly string AdsConsentKey = "AdsConsent";
        private static readonly string AnalyticsConsentKey = "AnalyticsConsent";
        private static readonly string SHOULD_ASK_FOR_CONSENT = "ShouldAskForConsent";

        /// <summary>
        /// Set on the first read of the matching getter so PlayerPrefs is read only once; a missing
        /// key defaults to 0, meaning no consent.
        /// </summary>
        private bool isAdsConsentLoaded = false;
        private bool isAnalyticsConsentLoaded = false;

        private bool adsConsent = false;
        private bool analyticsConsent = false;

        /// <summary>
        /// Raised with the ads and analytics consent values when the consent popup closes, after
        /// the ask flag has been cleared.
        /// </summary>
        internal Action<bool, bool> OnGDPRUpdate;

        internal bool HasAdsConsent {
            get {
                if (!isAdsConsentLoaded) {
                    isAdsConsentLoaded = true;
                    adsConsent = PlayerPrefs.GetInt(AdsConsentKey, 0) == 1;
                }
                // Outside GDPR regions this is true whatever value is stored. Before Init sets
                // userCountry it is null, which the list does not contain, so outside testing this
                // also returns true.
                return adsConsent || !IsGdprApplicable;
            }

            set {
                adsConsent = value;
                PlayerPrefs.SetInt(AdsConsentKey, value ? 1 : 0);
            }
        }

        internal bool HasAnalyticsConsent {
            get {
                if (!isAnalyticsConsentLoaded) {
                    isAnalyticsConsentLoaded = true;
                    analyticsConsent = PlayerPrefs.GetInt(AnalyticsConsentKey, 0) == 1;
                }

                return analyticsConsent || !IsGdprApplicable;
            }

            set {
                analyticsConsent = value;
                PlayerPrefs.SetInt(AnalyticsConsentKey, value ? 1 : 0);
            }
        }

        internal bool HasFullConsent {
            get { return HasAdsConsent && HasAnalyticsConsent; }
        }

        string userCountry;

        private static List<string> GDPR_COUNTRIES = new List<string>() {
             "AT", "BE", "BG", "HR", "CY", "CZ", "DK",
            "EE", "FI", "FR", "DE", "GR", "HU",
            "IE", "IT", "LV", "LT", "LU", "MT",
            "NL", "PL", "PT", "RO", "SK", "SI",
            "ES", "SE", "GB", "GF", "GP", "MQ",
            "ME", "YT", "RE", "MF", "GI", "AX",
            "PM", "GL", "BL", "SX", "AW", "CW",
            "WF", "PF", "NC", "TF", "AI", "BM",
            "IO", "VG", "KY", "FK", "MS", "PN",
            "SH", "GS", "TC", "AD", "LI", "MC",
            "SM", "VA", "JE", "GG", "GI",
        };

        /// <summary>
        /// Testing mode forces this to true so the consent flow can be exercised from any region;
        /// otherwise the region code read in Init must appear in GDPR_COUNTRIES.
        /// </summary>
        internal bool IsGdprApplicable { get { return !isTesting ? GDPR_COUNTRIES.Contains(userCountry) : true; } }

        /// <summary>
        /// Defaults to 1 (ask) until the popup has been closed once; testing mode always asks.
        /// </summary>
        private bool shouldAskForConsent {
            get {
                return !isTesting ? PlayerPrefs.GetInt(SHOULD_ASK_FOR_CONSENT, 1) == 1 : true;
            }

            set {
                PlayerPrefs.SetInt(SHOULD_ASK_FOR_CONSENT, value ? 1 : 0);
            }
        }

        private bool isTesting { get { return RubyFramework.Settings.EnableTesting; } }

        internal void Init(UnityAction<bool, bool> onConsentCallback, CustomConsentDialogPopup gdprPopupTemplate)
        {
            userCountry = PreciseLocale.GetRegion();
            this.gdprPopupTemplate = gdprPopupTemplate;

            // Testing skips this shortcut, and because IsGdprApplicable and shouldAskForConsent
            // are both forced true under testing, it always reaches ShowConsentDialog.
            if (HasFullConsent && !isTesting)
            {
                DebugLog("User Has Full Consent. No need to show anything");
                onConsentCallback.Invoke(true, true);
            }
            else if (IsGdprApplicable)
            {
                if (shouldAskForConsent) {
                    DebugLog("User is applicable for GDPR. Need to get consent. Showing Consent Popup.");
                    ShowConsentDialog(onConsentCallback, true);
                } else {
                    // The user was already asked once, so the stored answers are passed on instead
                    // of showing the popup again.
                    DebugLog(string.Format("User is not giving consent Ads Consent: {0}   --- Analytics Consent: {1}", HasAdsConsent, HasAnalyticsConsent));
                    onConsentCallback.Invoke(HasAdsConsent, HasAnalyticsConsent);
                }
            }
            else
            {
                DebugLog("User is not Applicable for GDPR.");
                // Full consent is written to PlayerPrefs for users outside GDPR regions before the
                // callback reports it.
                HasAdsConsent = true;
                HasAnalyticsConsent = true;
                onConsentCallback.Invoke(true, true);
            }
        }

        private CustomConsentDialogPopup gdprPopupTemplate;
        internal void ShowConsentDialog(UnityAction<bool, bool> onConsentResultCallback, bool isInitialShow = false)
        {
            CustomConsentDialogPopup gdprPopup = PopupManager.Instance.Show(gdprPopupTemplate) as CustomConsentDialogPopup;
            // Attached before gdprPopup.Init, so the handler is already in place whatever Init
            // does. Clearing shouldAskForConsent here means the next Init reports the stored
            // answers instead of reopening the popup.
            gdprPopup.OnClose += (sender) => {
                shouldAskForConsent = false;
                if (OnGDPRUpdate != null)
                    OnGDPRUpdate(HasAdsConsent, HasAnalyticsConsent);

                if (onConsentResultCallback != null)
                    onConsentResultCallback(HasAdsConsent, HasAnalyticsConsent);
            };

            gdprPopup.Init(isInitialShow);
        }

        private string GetUserCountry()
        {
            return PreciseLocale.GetRegion();
        }

        private void DebugLog(string message)
        {
            RubyLog.Log(TAG, message);
        }
    }
}
