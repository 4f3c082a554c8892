/*
 * Shows a consent banner while RubyFramework reports no GDPR consent and hides it once consent
 * exists or CanShow is false; tapping it opens the GDPR popup. It re-checks on Start, on each
 * OnGDPRUpdate event and whenever CanShow changes.
 */
using UnityEngine;

namespace GarnoNo.Framework.GDPR
{
    public class ConsentBannerHandler : RGMonoBehaviour
    {
        private CanvasGroup _canvasGroup;
        private bool canShow = true;

        private CanvasGroup canvasGroup
        {
            get { return _canvasGroup ?? (_canvasGroup = GetComponent<CanvasGroup>()); }
        }

        public bool CanShow
        {
            get { return canShow; }
            set
            {
                if ( value != canShow)
                {
                    canShow = value;
                    // Re-evaluates only on a real change; ConsentCheck re-reads consent itself
                    // rather than using the flags it is passed.
                    ConsentCheck(RubyFramework.HasGDPRConsent(), true);
                }
                else
                {
                    canShow = value;
                }
                
            }
        }

        private void Start()
        {
           
            RubyFramework.OnGDPRUpdate += ConsentCheck;
            ConsentCheck(RubyFramework.HasGDPRConsent(), true);
        }

        private void ConsentCheck(bool adsConsent, bool analyticsConsent)
        {
            if (!CanShow)
            {
                gameObject.SetActive(false);
                return;
            }

            if (!Helper.IsIPhoneX)
            {
                // The banner sits 90 units above its anchor unless Helper.IsIPhoneX is true, in
                // which case it stays on the anchor.
                rectTransform.anchoredPosition = Vector2.up* 90f;
            }
            else
            {
                rectTransform.anchoredPosition = Vector2.zero;
            }

            gameObject.SetActive(!RubyFramework.HasGDPRConsent());
            canvasGroup.alpha = !RubyFramework.HasGDPRConsent() ? 1 : 0;
        }

        public void OnBannerTap()
        {
            RubyFramework.ShowGDPRPopup();
        }

        private void OnDestroy()
        {
            // Unsubscribing stops the static event from calling into a destroyed object.
            RubyFramework.OnGDPRUpdate -= ConsentCheck;
        }
    }
}
