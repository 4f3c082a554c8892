/*
 * Singleton that instantiates popups from a list of prefab templates under its own transform and
 * tracks which are open. Show creates the instance, records it, and hooks its OnClose so closed
 * popups leave the list. It then shows it either at once or through a coroutine that can wait
 * first. The generic overloads look templates and open popups up by exact runtime type.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System.Linq;

namespace GarnoNo.Popup
{
    public class PopupManager : MonoSingleton<PopupManager>
    {
        [SerializeField]
        private List<PopupBase> popupTemplates;

        private List<PopupBase> activePopups;
        public int ActivePopupCount { get { return activePopups.Count(); } }

        void Awake()
        {
            // The list exists only after Awake, so popups cannot be shown before it runs.
            activePopups = new List<PopupBase>();
        }


        public PopupBase Show(PopupBase popupTemplate, float delay = 0f, bool withoutAnimation = false)
        {
            PopupBase popupBase = Instantiate(popupTemplate, transform, false);

            activePopups.Add(popupBase);
            //Adding from popup on close event for removing from list
            popupBase.OnClose += sender => { activePopups.Remove(sender); };

            if (withoutAnimation)
            {
                ShowInstantly(popupBase);
            }
            else
            {
                // StartCoroutine runs up to the first yield at once, so with no delay the popup
                // begins showing before Show returns.
                StartCoroutine(StartAnimation(popupBase, delay));
            }
            return popupBase;
        }

        private bool PopupByType<T>(PopupBase p) where T : PopupBase
        {
            // Exact type match: a subclass of T does not count as T.
            return p.GetType() == typeof(T);
        }

        public T Show<T>(float delay = 0f, bool withoutAnimation = false) where T : PopupBase
        {
            // The first template of that type wins if the list holds duplicates.
            PopupBase popupTemplate = popupTemplates.FirstOrDefault(PopupByType<T>);
            if (popupTemplate == null)
            {
                Debug.LogError("Popup can not be found on PopupManager List. Please add prefab to list on PopupManager");
                return null;
            }
            // Returns null, after logging, when no template matches.
            return Show(popupTemplate, delay, withoutAnimation) as T;
        }


        public bool ContainsPopup<T>() where T : PopupBase
        {
            return popupTemplates.Any(PopupByType<T>);
        }

        private IEnumerator StartAnimation(PopupBase popup, float delay)
        {

            if (delay > 0)
            {
                // The popup already exists during the delay, so Hide or Close can run before it is
                // shown; a closed one is not shown.
                yield return new WaitForSeconds(delay);
                if (popup == null)
                    yield break;
            }

            popup.gameObject.SetActive(true);
            popup.transform.SetParent(transform, false);
            popup.transform.localPosition = Vector3.zero;
            popup.OnPreInit();

            float animationDuration = 0.25f;
            popup.Show(animationDuration);
        }

        private void ShowInstantly(PopupBase popup)
        {
            popup.gameObject.SetActive(true);
            popup.transform.SetParent(transform, false);
            popup.transform.localPosition = Vector3.zero;
            popup.transform.localScale = Vector3.one;
            popup.OnPreInit();
            popup.ShowInstantly();
        }

        public bool HasActivePopup()
        {
            return activePopups.Count > 0;
        }

        private bool TypeMatched<T>(PopupBase p) where T : PopupBase
        {
            return p.GetType() == typeof(T);
        }

        public bool Hide<T>() where T : PopupBase
        {
            // Closes only the first open popup of that type; returns false when none is open.
            PopupBase popup = activePopups.FirstOrDefault(TypeMatched<T>);
            if (popup != null)
            {
                popup.Close();
                return true;
            }
            return false;
        }
    }
}
