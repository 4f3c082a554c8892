/*
 * Base behaviour for popups: animated or instant opening, a fading backdrop, and teardown. Show
 * scales the content in with DOTween and fades the backdrop up to the alpha set in the prefab.
 * ShowInstantly skips both and raises OnShowComplete directly. Close notifies listeners and stops
 * tweens and coroutines. It then returns pooled children to the object pooler and destroys the
 * popup immediately.
 */
using DG.Tweening;
using GarnoNo.Popup;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace GarnoNo.Popup
{
    public class PopupBase : RGMonoBehaviour
    {
        [SerializeField]
        protected Image background;
        [SerializeField]
        protected GameObject popupContent;
        [SerializeField]
        private bool isFullScreen;

        public bool ShowBackground = true;

        public UnityAction<PopupBase> OnClose;
        public UnityAction<PopupBase> OnShowComplete;

        // The backdrop's alpha in the prefab, kept by whichever of Start, Show and ShowInstantly
        // runs first; Start clears the backdrop only when it is the first.
        private float? backgroundAlpha;

        void Start()
        {
            //Check popup content
            if (popupContent == null)
            {
                // Without separate content, the whole popup is scaled.
                popupContent = gameObject;
            }
            if (background != null && backgroundAlpha == null)
            {
                backgroundAlpha = background.color.a;
                OnFadeUpdate(0);
            }
        }

        /// <summary>
        /// A positive delay only schedules Close; the popup stays usable until it runs.
        /// </summary>
        public virtual void Close(float delay = 0f)
        {
            if (delay > 0f)
            {
                StartCoroutine(DelayedClose(delay));
            }
            else
            {
                if (OnClose != null)
                {
                    // The popup manager relies on this callback to drop the popup from its active
                    // list.
                    OnClose(this);
                }
                StopAllCoroutines();
                // Show's tweens target the content's transform and the backdrop.
                if (popupContent != null)
                    popupContent.transform.DOKill();
                if (background != null)
                    background.DOKill();
                // Pooled objects are moved out first so DestroyImmediate does not take them with
                // the popup, then handed back to the pool.
                PoolableObject[] poolObjList = transform.GetComponentsInChildren<PoolableObject>();
                foreach (PoolableObject obj in poolObjList)
                {
                    obj.transform.SetParent(ObjectPooler.Instance.transform);
                    obj.Deactivate();
                }
                DestroyImmediate(gameObject);
            }
        }

        public virtual void Show(float animationDuration = 0.25f)
        {
            if (popupContent == null)
            {
                popupContent = gameObject;
            }

            if (!isFullScreen)
            {
                // Windowed popups grow from nearly nothing with an overshoot, while full-screen
                // ones shrink from 120% to fit.
                popupContent.transform.localScale = new Vector3(0.001f, 0.001f, 0.001f);
                popupContent.transform.DOScale(Vector3.one, animationDuration).SetEase(Ease.OutBack).OnComplete(OnShowCompleted).Play();
            }
            else
            {
                popupContent.transform.localScale = new Vector3(1.2f, 1.2f, 1.2f);
                popupContent.transform.DOScale(Vector3.one, animationDuration).SetEase(Ease.OutSine).OnComplete(OnShowCompleted).Play();
            }

            if (background)
            {
                // The alpha set in the prefab is the fade target, so the alpha must be captured
                // before being reset to 0 (Start may have done so already).
                backgroundAlpha ??= background.color.a;
                float endAlpha = backgroundAlpha.Value;
                OnFadeUpdate(0);
                // Pauses any fade still running on the backdrop before starting the new one.
                background.DOPause();
                background.DOFade(endAlpha, 0.2f).SetEase(Ease.OutSine).Play();
            }
        }

        protected virtual void OnFadeUpdate(float newAlpha)
        {
            background.color = background.color.ChangeAlpha(newAlpha);
        }

        public virtual void ShowInstantly()
        {
            if (popupContent == null)
            {
                popupContent = gameObject;
            }

            if (background != null)
            {
                backgroundAlpha ??= background.color.a;
                // The backdrop goes straight to full alpha here, not to the captured value.
                OnFadeUpdate(1);
            }

            popupContent.transform.localScale = Vector3.one;
            transform.localScale = Vector3.one;
            OnShowCompleted();
        }

        protected virtual void OnShowCompleted()
        {
            if (OnShowComplete != null)
            {
                OnShowComplete(this);
            }
        }

        private IEnumerator DelayedClose(float delay)
        {
            yield return new WaitForSeconds(delay);
            Close();
        }

        /// <summary>
        /// Called by the popup manager just before Show or ShowInstantly, so subclasses can reset
        /// state for a new showing.
        /// </summary>
        public virtual void OnPreInit()
        {
            ShowBackground = true;
        }
    }
}
