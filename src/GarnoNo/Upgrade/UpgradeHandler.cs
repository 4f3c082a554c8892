/*
 * Builds and drives the upgrade screen's tabs and its shared detail panel. Awake makes one tab for
 * each entry in UpgradeManager's UpgradeInfo, in list order, so tab index i pairs with
 * UpgradeInfo[i]. The selected index is saved in PlayerPrefs and restored on Awake and OnEnable.
 * Changes to OwnedAmount recolor the tab highlights and redraw the detail panel, while upgrade and
 * reward presses from TabDetail are passed on to the OnUpgrade and OnWatchRewarded listeners.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

namespace GarnoNo.Upgrade
{
    public class UpgradeHandler : RGMonoBehaviour
    {
        [SerializeField]
        private TabDetail tabDetail;
        [SerializeField]
        private GameObject tabObject;
        [SerializeField]
        private Transform tabParent;

        private static string lastTabKey = "LastTabIndexKey";

        private double ownedAmount;
        public double OwnedAmount
        {
            get
            {
                return ownedAmount;
            }
            set
            {
                // Changes under 0.1 are ignored to skip redraws: going from 100 to 100.05 does
                // nothing, while going from 100 to 100.2 updates.
                if (Math.Abs(ownedAmount - value) < 0.1)
                    return;
                
                ownedAmount = value;
                // While the object is inactive, the value is only stored; OnEnable's redraw of the
                // detail panel then uses it.
                if (gameObject.activeInHierarchy)
                    CurrencyUpdated();
            }
        }

        public int TabCount
        {
            get
            {
                return tabList.Count;
            }
        }

        public UnityAction<int, bool> OnUpgrade;
        public UnityAction<int> OnTabChange;
        public UnityAction OnWatchRewarded;

        private int lastSelectedIndex;
        private List<TabItem> tabList;
        private int tabIndexWithFreeUpgradeBtn = -1;

        private bool isTutorial;

        private void Awake()
        {
            tabList = new List<TabItem>();

            foreach (var item in MonoSingleton<UpgradeManager>.Instance.UpgradeInfo)
            {
                var safeItem = item;
                safeItem.Init();

                GameObject newlyInstantiatedObject = Instantiate(tabObject);
                TabItem createdTab = newlyInstantiatedObject.GetComponent<TabItem>();
                createdTab.transform.SetParent(tabParent, false);
                createdTab.onTabChange += OnTabChangeEvent;

                createdTab.transform.localScale = Vector3.one;

                // The position in tabList matches the position in UpgradeInfo, which
                // CurrencyUpdated and OnTabChangeEvent use as their index.
                createdTab.Index = tabList.Count;
                createdTab.CompleteSetup(safeItem.Setup);
                tabList.Add(createdTab);
            }

            lastSelectedIndex = PlayerPrefs.GetInt(lastTabKey, 0);
            ChangeTabManually(lastSelectedIndex);
            CurrencyUpdated();
        }

        private void Start()
        {
            tabDetail.OnUpgrade += OnUpgradeItem;
            // This adds the delegate that OnWatchRewarded holds right now. Assigning
            // OnWatchRewarded after Start does not reach tabDetail, and a null value adds nothing.
            tabDetail.OnWatchRewardedAd += OnWatchRewarded;
        }

        public void CurrencyUpdated()
        {
            UpdateTabDetailPanel();

            int index = 0;
            foreach(var item in tabList)
            {
                var upgradeDetail = MonoSingleton<UpgradeManager>.Instance.UpgradeInfo[index];
                // A tab is highlighted when its upgrade is affordable and not completed: a price
                // of 50 with 60 owned highlights, and a price of 80 does not.
                item.UpdateHighlight(upgradeDetail.GetCurrentPrice() <= OwnedAmount && !upgradeDetail.IsCompleted);
                index++;
            }            
        }

        public void OnEnable()
        {
            lastSelectedIndex = PlayerPrefs.GetInt(lastTabKey, 0);
            ChangeTabManually(lastSelectedIndex);
        }

        public void ChangeTabManually(int index)
        {
            foreach (var item in tabList)
            {
                // Only the tabs receive index; the detail panel below still follows
                // lastSelectedIndex.
                item.TabChanged(index, false);
            }

            UpdateTabDetailPanel();
        }
        
        public void OnTabChangeEvent(TabItem itemSelected)
        {
            lastSelectedIndex = itemSelected.Index;
            // Saved so that Awake and OnEnable reopen this tab.
            PlayerPrefs.SetInt(lastTabKey, lastSelectedIndex);

            int index = 0;
            foreach (var item in tabList)
            {
                item.TabChanged(itemSelected.Index, true);
                var upgradeDetail = MonoSingleton<UpgradeManager>.Instance.UpgradeInfo[index];
                item.UpdateHighlight(upgradeDetail.GetCurrentPrice() <= OwnedAmount && !upgradeDetail.IsCompleted);
                index++;
            }

            // The ad-backed free button appears only on the tab pinned by ChangeUpgradeButton.
            if (itemSelected.Index == tabIndexWithFreeUpgradeBtn)
            {
                tabDetail.ChangeUpgradeButton(true, ownedAmount, MonoSingleton<UpgradeManager>.Instance.UpgradeInfo[lastSelectedIndex]);
            }
            else
            {
                tabDetail.ChangeUpgradeButton(false, ownedAmount, MonoSingleton<UpgradeManager>.Instance.UpgradeInfo[lastSelectedIndex]);
            }

            UpdateTabDetailPanel();

            if (OnTabChange != null)
                OnTabChange(lastSelectedIndex);
        }

        public void OnUpgradeItem(TabDetail itemUpgraded, bool isFree)
        {
            PlayerPrefs.SetInt("UpgradeTutorialKey", 1);
            // Listeners get the upgrade's Setup.Id, not the tab index, plus whether the upgrade
            // was free.
            if (OnUpgrade != null)
                OnUpgrade(MonoSingleton<UpgradeManager>.Instance.UpgradeInfo.List.ElementAt(lastSelectedIndex).Setup.Id, isFree);
        }

        public void UpdateTabDetailPanel()
        {
            tabDetail.UpdateUI(OwnedAmount, MonoSingleton<UpgradeManager>.Instance.UpgradeInfo[lastSelectedIndex]);
        }

        public void HideTabWithId(int id)
        {
            foreach (var item in tabList)
            {
                // Stops at the first tab with a matching id; with no match, nothing changes.
                if (item.GetId() == id)
                {
                    item.Deactivate();
                    break;
                }
            }
        }

        public void ShowWithId(int id)
        {
            foreach (var item in tabList)
            {
                if (item.GetId() == id)
                {
                    item.Activate();
                    break;
                }
            }
        }

        public void ChangeUpgradeButton(bool watchAd, int tabIndex = -1)
        {
            // The index is kept even when watchAd is false, and OnTabChangeEvent checks only that
            // index. Passing -1 is therefore what clears the free button for later tab changes,
            // since -1 matches no tab index.
            tabIndexWithFreeUpgradeBtn = tabIndex;
            if (watchAd && lastSelectedIndex == tabIndex)
            {
                tabDetail.ChangeUpgradeButton(true, ownedAmount, MonoSingleton<UpgradeManager>.Instance.UpgradeInfo[lastSelectedIndex]);
            }
            else
            {
                tabDetail.ChangeUpgradeButton(false, ownedAmount, MonoSingleton<UpgradeManager>.Instance.UpgradeInfo[lastSelectedIndex]);
            }

            UpdateTabDetailPanel();
        }
    }
}
