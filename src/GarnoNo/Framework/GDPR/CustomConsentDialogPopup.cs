/*
 * Drives the multi-page GDPR consent popup. Awake themes the text and images from
 * RubyFramework.Settings and sets the toggles from RubyGDPRService, and Init picks the first page.
 * Button handlers set nextPage and call OpenNextPage, which fades the current page out and then
 * the next one in. Consent is written to the service as soon as an OK button is pressed or a
 * toggle changes, and the popup can close from the intro, detail, settings or warning page.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace GarnoNo.Framework.GDPR
{
    using GarnoNo.Popup;

    public class CustomConsentDialogPopup : PopupBase
    {
        [SerializeField] private List<Image> customizableImages;
        [SerializeField] private Image backgroundImage;
        [SerializeField] private Toggle adsToggle;
        [SerializeField] private Toggle analyticsToggle;
        [SerializeField] private CustomConsentDialogPageHandler introPage;
        [SerializeField] private CustomConsentDialogPageHandler detailPage;
        [SerializeField] private CustomConsentDialogPageHandler settingsPage;
        [SerializeField] private CustomConsentDialogPageHandler warningPage;
        private CustomConsentDialogPageHandler currentPage;
        private CustomConsentDialogPageHandler nextPage;
        /// <summary>
        /// Static, so the service lookup is done once and shared by every popup instance.
        /// </summary>
        private static RubyGDPRService _gdprService;

        private static RubyGDPRService gdprService
        {
            get { return _gdprService ?? (_gdprService = RubyServices.GetService<RubyGDPRService>()); }
        }

        private string gameName => Application.productName;

        private void Awake()
        {
            foreach (var tmp in transform.GetComponentsInChildren<TextMeshProUGUI>())
            {
                if (RubyFramework.Settings.GDPRFont != null)
                {
                    tmp.font = RubyFramework.Settings.GDPRFont;
                }
                // Each text is a format string: {0} becomes the product name and {1} the theme
                // color as six hex digits without '#', so any other braces in the text would make
                // string.Format throw.
                tmp.text = string.Format(tmp.text, gameName, ColorUtility.ToHtmlStringRGB(RubyFramework.Settings.GDPRThemeColor));
            }

            adsToggle.isOn = gdprService.HasAdsConsent;
            analyticsToggle.isOn = gdprService.HasAnalyticsConsent;

            foreach (var image in customizableImages)
            {
                image.color = RubyFramework.Settings.GDPRThemeColor;
            }

            backgroundImage.color = RubyFramework.Settings.GDPRBackgroundColor;
        }

        public void Init(bool isInitialShow = false)
        {
            if (isInitialShow)
            {
                nextPage = introPage;
            }
            else
            {
                nextPage = settingsPage;
            }
            OpenNextPage();
        }

        private void OpenNextPage()
        {
            // The transition takes two passes: the current page fades out with this method as its
            // callback and is cleared, so the second pass fades nextPage in. nextPage must be set
            // before the call.
            if (currentPage != null)
            {
                currentPage.FadeOut(OpenNextPage);
                currentPage = null;
            }
            else
            {
                nextPage.FadeIn();
                currentPage = nextPage;
                nextPage = null;
            }
        }

        public void IntroOKButtonPressed()
        {
            // Accepting on the intro or detail page grants both consents at once.
            gdprService.HasAdsConsent = gdprService.HasAnalyticsConsent = true;
            Close();
        }

        public void IntroNextButtonPressed()
        {
            nextPage = detailPage;
            OpenNextPage();
        }

        public void DetailOKButtonPressed()
        {
            gdprService.HasAdsConsent = gdprService.HasAnalyticsConsent = true;
            Close();
        }

        public void DetailNextButtonPressed()
        {
            nextPage = settingsPage;
            OpenNextPage();
        }

        public void AnalyticsCheckboxChange(bool value)
        {
            // Toggle changes reach the service straight away, so closing from the warning page
            // keeps whatever was toggled.
            gdprService.HasAnalyticsConsent = value;
        }

        public void AdsCheckboxChange(bool value)
        {
            gdprService.HasAdsConsent = value;
        }

        public void SettingsAcceptButtonPressed()
        {
            // Any declined consent leads to the warning page first; only full consent closes the
            // popup directly.
            if (!gdprService.HasAdsConsent || !gdprService.HasAnalyticsConsent)
            {
                nextPage = warningPage;
                OpenNextPage();
            }
            else
            {
                Close();
            }
        }

        public void SettingsBackButtonPressed()
        {
            nextPage = detailPage;
            OpenNextPage();
        }

        public void WarningFixButtonPressed()
        {
            nextPage = settingsPage;
            OpenNextPage();
        }

        public void WarningIUnderstandButtonPressed()
        {
            Close();
        }
    }
}
