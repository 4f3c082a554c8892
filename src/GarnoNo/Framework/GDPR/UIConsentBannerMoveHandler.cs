/*
 * Moves a UI element 70 units down while the user lacks GDPR consent and back to its starting
 * anchored position once consent is given, rechecking on every RubyFramework.OnGDPRUpdate.
 */
using UnityEngine;
namespace GarnoNo.Framework.GDPR
{
    public class UIConsentBannerMoveHandler : RGMonoBehaviour
    {
        Vector2 initialPosition;
        void Start()
        {
            initialPosition = rectTransform.anchoredPosition;

            RubyFramework.OnGDPRUpdate += ConsentCheck;
            ConsentCheck(RubyFramework.HasGDPRConsent(), true);
        }

        void ConsentCheck(bool adsConsent, bool analyticsConsent)
        {
            // The arguments are ignored and RubyFramework.HasGDPRConsent() is read instead; the
            // offset is applied to the saved initialPosition, so repeated calls never stack.
            if (!RubyFramework.HasGDPRConsent())
            {
                rectTransform.anchoredPosition = initialPosition + Vector2.down * 70;
            }
            else
            {
                rectTransform.anchoredPosition = initialPosition;
            }
        }

        private void OnDestroy()
        {
            RubyFramework.OnGDPRUpdate -= ConsentCheck;
        }
    }
}
