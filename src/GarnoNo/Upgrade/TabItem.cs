using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using DG.Tweening;
using UnityEngine.Events;
using UnityEngine.U2D;

namespace GarnoNo.Upgrade
{
    public class TabItem : RGMonoBehaviour
    {
        [SerializeField]
        private Image tabImage;

        [SerializeField]
        private CanvasGroup canvasGroup;

        [SerializeField]
        private RectTransform rectTransform;

        [SerializeField]
        private GameObject notificationIcon;

        /// <summary>
        /// Event that will fire when a tab item is nclicked
        /// </summary>
        public UnityAction<TabItem> onTabChange;

        private UpgradeInfo setupDetails;
        public bool IsDisabled;

        /// <summary>
        /// Shortcut property to know if the gameobject is currently selected in game.
        /// </summary>
        public bool IsActiveTab { get; set; }

        /// <summary>
        /// Shortcut to get the index of this tab when registered in a loop.
        /// </summary>
        public int Index { get; set; }

        /// <summary>
        /// Called to setup the tab icon prespective from given parameter
        /// </summary>
        /// <param name="setupDetails"></param>
        public void CompleteSetup(UpgradeInfo setupDetails)
        {
            this.setupDetails = setupDetails;
            // This theme colour is what StopHighlight restores.
            image.color = setupDetails.ThemeColor;
            tabImage.sprite = setupDetails.TabIcon;
        }

        /// <summary>
        /// Called to set properties when a tab is changed
        /// </summary>
        /// <param name="currentTab"></param>
        /// <param name="withAnimation"></param>
        public void TabChanged(int currentTab = 0, bool withAnimation = true)
        {
            // Index must be set before this is called; with the default argument, the tab at index
            // 0 becomes active.
            IsActiveTab = currentTab == Index;
            // Inactive tabs are dimmed to 0.7 alpha.
            tabImage.color = tabImage.color.ChangeAlpha(!IsActiveTab ? 0.7f : 1f);

            if (withAnimation)
            {
                // Kills an earlier size tween so it does not keep running alongside the new one.
                rectTransform.DOKill();
                // Only the height changes: 96 for the active tab, 86 for the others, over 0.1 s.
                rectTransform
                    .DOSizeDelta(new Vector2(rectTransform.sizeDelta.x, !IsActiveTab ? 86f : 96f), 0.1f)
                    .SetEase(!IsActiveTab ? Ease.OutSine : Ease.InSine);
            }
            else
            {
                OnTabChangeAnimation(!IsActiveTab ? 86f : 96f);
            }

            // The active tab cannot be pressed again; OnTabTap checks this as well.
            canvasGroup.interactable = !IsActiveTab;
        }

        /// <summary>
        /// Completion of animation when tab are changed
        /// </summary>
        /// <param name="newValue"></param>
        public void OnTabChangeAnimation(float newValue)
        {
            rectTransform.sizeDelta = new Vector2(rectTransform.sizeDelta.x, newValue);
        }

        public void UpdateHighlight(bool canHighlight)
        {
            // Only inactive tabs pulse; the active tab always stops.
            if (!IsActiveTab && canHighlight)
            {
                StartHighlight();
            }
            else
            {
                StopHighlight();
            }
        }
        /// <summary>
        /// Start function for highlight
        /// </summary>
        public void StartHighlight()
        {
            if (!setupDetails.HighlightEnabled)
                return;

            StopHighlight();
            // StopHighlight has just reset image.color to ThemeColor, so the target is ThemeColor
            // × HighlightColor rather than a compounding product.
            image
                .DOColor(
                    image.color * setupDetails.HighlightColor,
                    setupDetails.HighlightSpeed)
                .SetEase(setupDetails.HighlightEaseType)
                .SetLoops(-1, LoopType.Yoyo);

            // The notification dot shows only while the tab pulses.
            notificationIcon.SetActive(true);
        }

        private void UpdateColor(Color color)
        {
            image.color = color;
        }
        /// <summary>
        /// Stop function for highlight
        /// </summary>
        public void StopHighlight()
        {
            // With highlighting disabled, the notification dot is left in its current state.
            if (!setupDetails.HighlightEnabled)
                return;

            image.DOKill();
            image.color = setupDetails.ThemeColor;

            notificationIcon.SetActive(false);
        }

        /// <summary>
        /// Bind to the OnPointerClick in the button so that when it is clicked the callback is fired
        /// </summary>
        public void OnTabTap()
        {
            if (!IsActiveTab && !IsDisabled)
            {
                // Invoked without a null check, so onTabChange must be assigned before the tab can
                // be tapped.
                onTabChange(this);
            }
        }

        /// <summary>
        /// Returns the internal ID of this tab
        /// </summary>
        /// <returns></returns>
        public int GetId()
        {
            return setupDetails.Id;
        }

        /// <summary>
        /// Used to temporarily disable some tab if it is locked by a condition
        /// </summary>
        public void Deactivate()
        {
            gameObject.SetActive(false);
        }
        /// <summary>
        /// Activate function
        /// </summary>
        public void Activate()
        {
            gameObject.SetActive(true);
        }
    }
}
