/*
 * Singleton that owns the ordered upgrade list, edited in the inspector as a reorderable list.
 */
using GarnoNo;
using UnityEngine;

namespace GarnoNo.Upgrade
{
    public class UpgradeManager : MonoSingleton<UpgradeManager>
    {
        [SerializeField]
        [Reorderable("Upgrade Details", true, true, true)]
        public ReorderableUpgradeList UpgradeInfo;

        /// <summary>
        /// Linear search that returns the first entry whose Setup.Id matches, or null when none
        /// does.
        /// </summary>
        public UpgradeUserDetail GetUpgradeWithId(int id)
        {
            foreach (UpgradeUserDetail item in UpgradeInfo.List)
            {
                if (item.Setup.Id == id)
                {
                    return item;
                }
            }
            return null;
        }
    }
}
