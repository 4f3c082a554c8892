/*
 * Shows one upgrade type. UpdateUI stores the given UpgradeUserDetail, paints the theme colour and
 * texts, then lets ChangeUpgradeButton pick which of the two buttons is shown and UpdateHighlight
 * start or stop a looping DOTween colour pulse on them. ChangeUpgradeButton reads IsCompleted from
 * the stored UpgradeDetails, so that property must be set before it runs. Button taps are passed
 * on through the OnUpgrade and OnWatchRewardedAd callbacks, with a bool telling whether the
 * upgrade came from an ad. The highlight methods do nothing when Setup.HighlightEnabled is false.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using UnityEngine.Events;

namespace GarnoNo.Upgrade
{
    public class TabDetail : RGMonoBehaviour
    {
        [SerializeField]
        private Image tabLine;

        [SerializeField]
        private TextMeshProUGUI levelText;

        [SerializeField]
        private TextMeshProUGUI typeText;

        [SerializeField]
        private TextMeshProUGUI typeDescText;

        [SerializeField]
        private TextMeshProUGUI feeText;

        [SerializeField]
        private Button upgradeButton;

        [SerializeField]
        private Button upgradeWithAdButton;

        public UnityAction<TabDetail, bool> OnUpgrade;
        public UnityAction OnWatchRewardedAd;
        public bool WatchAd;

        public UpgradeUserDetail UpgradeDetails { get; set; }

        /// <summary>
        /// void to update UI called from ModelUpgradeManager
        /// </summary>
        /// <param name="currentOwned"></param>
        /// <param name="upgradeDetails"></param>
        public void UpdateUI(double currentOwned, UpgradeUserDetail upgradeDetails)
        {
            // Stored first because ChangeUpgradeButton and the highlight methods read this
            // property rather than the parameter.
            UpgradeDetails = upgradeDetails;
            tabLine.color = upgradeDetails.Setup.ThemeColor;
            upgradeButton.image.color = upgradeDetails.Setup.ThemeColor;
            typeText.text = string.Format("{0}", upgradeDetails.Setup.Name);
            // Description is used as a format string whose {0} receives CurrentLevel * 10, so
            // level 3 fills in 30.
            typeDescText.text = string.Format(upgradeDetails.Setup.Description, upgradeDetails.CurrentLevel * 10);
            var fee = upgradeDetails.GetCurrentPrice();
            // A completed upgrade shows "-" instead of the abbreviated price.
            feeText.text = string.Format("{0}", !upgradeDetails.IsCompleted ? RubyExtensionMethods.AbbrivateNum(upgradeDetails.GetCurrentPrice()) : "-");
            // The shown level is the next one, CurrentLevel + 1, so level 0 reads "Level 1"; a
            // completed upgrade reads "MAX".
            levelText.text = string.Format("{0}", !upgradeDetails.IsCompleted ? "Level " + (upgradeDetails.CurrentLevel + 1).ToString() : "MAX");

            // Passes the stored WatchAd flag, so a refresh keeps whatever ad mode was last set.
            ChangeUpgradeButton(WatchAd, currentOwned, upgradeDetails);
            // Must run after ChangeUpgradeButton, since it decides from the interactable states
            // set there.
            UpdateHighlight();
        }

        /// <summary>
        /// switches between the upgrade button and the watch-ad button depending on the given state
        /// </summary>
        /// <param name="watchAd"></param>
        /// <param name="currentOwned"></param>
        /// <param name="upgradeDetails"></param>
        public void ChangeUpgradeButton(bool watchAd, double currentOwned, UpgradeUserDetail upgradeDetails)
        {
            WatchAd = watchAd;
            // In ad mode the normal button is hidden and the ad button is enabled whatever the
            // player owns.
            if (WatchAd)
            {
                upgradeButton.interactable = false;
                upgradeButton.gameObject.SetActive(false);

                upgradeWithAdButton.gameObject.SetActive(true);
                upgradeWithAdButton.interactable = true;
            }
            else
            {
                // Enabled only when affordable and not maxed: owning 500 against a price of 400
                // enables it, owning 300 does not.
                if (currentOwned >= upgradeDetails.GetCurrentPrice() && !UpgradeDetails.IsCompleted)
                {
                    upgradeButton.gameObject.SetActive(true);
                    upgradeButton.interactable = true;

                    upgradeWithAdButton.interactable = false;
                    upgradeWithAdButton.gameObject.SetActive(false);
                }
                else
                {
                    // The normal button stays visible but not clickable, and the ad button is
                    // hidden.
                    upgradeButton.gameObject.SetActive(true);
                    upgradeButton.interactable = false;

                    upgradeWithAdButton.interactable = false;
                    upgradeWithAdButton.gameObject.SetActive(false);
                }
            }
        }
        /// <summary>
        /// btn upgrade
        /// </summary>
        public void OnUpgradeButtonTap()
        {
            if (OnUpgrade != null)
            {
                OnUpgrade(this, false);
            }
        }
        /// <summary>
        /// btn for ads
        /// </summary>
        public void OnUpgradeWithAdButtonTap()
        {
            // The ad tap fires both callbacks in turn, the ad callback first and then OnUpgrade
            // with true; each is skipped when unassigned.
            if (OnWatchRewardedAd != null)
                OnWatchRewardedAd();
            if (OnUpgrade != null)
                OnUpgrade(this, true);
        }
        /// <summary>
        /// toggle highlight
        /// </summary>
        public void UpdateHighlight()
        {
            // The pulse runs only while one of the buttons can be pressed.
            if (upgradeButton.interactable || upgradeWithAdButton.interactable)
            {
                StartHighlight();
            }
            else
            {
                StopHighlight();
            }
        }
        /// <summary>
        /// highlight type on if it's applicable to the player
        /// </summary>
        public void StartHighlight()
        {
            if (!UpgradeDetails.Setup.HighlightEnabled)
            {
                return;
            }
            else
            {
                // Kills any running colour tween and resets the colour before a new loop starts
                // on the same image.
                StopHighlight();
                // Setting the theme colour first makes the yoyo swing between ThemeColor and
                // ThemeColor multiplied component-wise by HighlightColor.
                upgradeButton.image.color = UpgradeDetails.Setup.ThemeColor;
                upgradeButton.image
                    .DOColor(
                        UpgradeDetails.Setup.ThemeColor * UpgradeDetails.Setup.HighlightColor,
                        UpgradeDetails.Setup.HighlightSpeed
                    )
                    .SetLoops(-1, LoopType.Yoyo)
                    .Play();

                if (upgradeWithAdButton != null)
                {
                    upgradeWithAdButton.image.color = UpgradeDetails.Setup.ThemeColor;
                    upgradeWithAdButton.image
                        .DOColor(
                            UpgradeDetails.Setup.ThemeColor * UpgradeDetails.Setup.HighlightColor,
                            UpgradeDetails.Setup.HighlightSpeed
                        )
                        .SetLoops(-1, LoopType.Yoyo)
                        .Play();
                }
            }
        }

        private void UpdateColor(Color color)
        {
            upgradeButton.image.color = color;

            if (upgradeWithAdButton != null)
            {
                upgradeWithAdButton.image.color = color;
            }
        }
        /// <summary>
        /// stop highlight animation
        /// </summary>
        public void StopHighlight()
        {
            // With highlighting disabled no tween was started, so there is nothing to kill or
            // reset.
            if (!UpgradeDetails.Setup.HighlightEnabled)
                return;
            upgradeButton.image.DOKill();
            if (upgradeWithAdButton != null)
            {
                upgradeWithAdButton.image.DOKill();
            }
            upgradeButton.image.color = UpgradeDetails.Setup.ThemeColor;
        }
    }
}
