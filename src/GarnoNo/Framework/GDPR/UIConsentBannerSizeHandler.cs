/*
 * Lowers the top edge of a UI element by sizeDifference while the user lacks GDPR consent and
 * restores it once consent is given, rechecking on start and on every RubyFramework.OnGDPRUpdate.
 */
using UnityEngine;
namespace GarnoNo.Framework.GDPR
{
    public class UIConsentBannerSizeHandler : RGMonoBehaviour
    {
        [SerializeField] private float sizeDifference;

        private bool isSizeChanged;

        void Start()
        {
            RubyFramework.OnGDPRUpdate += ConsentCheck;
            ConsentCheck(true, true);
        }

        void ConsentCheck(bool adsConsent, bool analyticsConsent)
        {
            if (!RubyFramework.HasGDPRConsent())
            {
                // isSizeChanged keeps the change from stacking: with sizeDifference 50, repeated
                // no-consent checks lower offsetMax.y by 50 only once, and a later consent check
                // raises it back by 50.
                if (!isSizeChanged) rectTransform.offsetMax += new Vector2(0, -sizeDifference);
                isSizeChanged = true;
            }
            else
            {
                if (isSizeChanged) rectTransform.offsetMax += new Vector2(0, +sizeDifference);
                isSizeChanged = false;
            }
        }

        private void OnDestroy()
        {
            RubyFramework.OnGDPRUpdate -= ConsentCheck;
        }
    }
}
