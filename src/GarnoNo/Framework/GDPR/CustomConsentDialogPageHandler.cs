/*
 * Fades one consent dialog page in or out over 0.1 seconds by tweening its CanvasGroup alpha with
 * DOTween. The page stays non-interactive from the start of a fade-out until a fade-in completes.
 */
using UnityEngine;
using UnityEngine.UI;

namespace GarnoNo.Framework.GDPR
{
    using DG.Tweening;
    using UnityEngine.Events;

    public class CustomConsentDialogPageHandler : RGMonoBehaviour

    {
        private CanvasGroup _canvasGroup;

        private CanvasGroup canvasGroup
        {
            get { return _canvasGroup ?? (_canvasGroup = GetComponent<CanvasGroup>()); }
        }

        public void FadeOut(UnityAction callback)
        {

            // Input is cut first so that the page cannot be tapped while it fades.
            canvasGroup.interactable = canvasGroup.blocksRaycasts = false;
            DOTween.To(OnFadeUpdate, 1, 0, 0.1f).SetEase(Ease.OutSine).OnComplete(() => OnFadeOutComplete(callback));
        }

        public void FadeIn()
        {
            DOTween.To(OnFadeUpdate, 0, 1, 0.1f).SetEase(Ease.OutSine).OnComplete(OnFadeInComplete);
        }

        private void OnFadeUpdate(float val)
        {
            canvasGroup.alpha = val;
        }

        private void OnFadeOutComplete(UnityAction callback)
        {
            // The callback runs only after alpha reaches 0; CustomConsentDialogPopup uses it to
            // start the next page.
            callback?.Invoke();
        }

        private void OnFadeInComplete()
        {
            canvasGroup.interactable = canvasGroup.blocksRaycasts = true;
        }
    }
}
