using System;
using UnityEngine;

namespace GarnoNo.Economy
{
    /// <summary>
    /// The player's progress on one upgrade: its level, kept in PlayerPrefs under the setup's Key,
    /// and the price of the next level.
    /// </summary>
    [Serializable]
    public class UpgradeableItem<TSetup> where TSetup : UpgradeableItemSetup
    {
        public TSetup Setup;

        private int currentLevel;

        private string SaveKey
        {
            get { return "UpgradeLevel_" + Setup.Key; }
        }

        public int CurrentLevel
        {
            get { return currentLevel; }
            set
            {
                currentLevel = value;
                PlayerPrefs.SetInt(SaveKey, currentLevel);
            }
        }

        /// <summary>
        /// Completed once every level up to MaxLevel is bought.
        /// </summary>
        public bool IsCompleted
        {
            get { return CurrentLevel >= Setup.MaxLevel; }
        }

        /// <summary>
        /// Loads the saved level; call before reading the item.
        /// </summary>
        public void Init()
        {
            currentLevel = PlayerPrefs.GetInt(SaveKey, 0);
        }

        /// <summary>
        /// The whole-number price of the next level: BasePrice x PriceGrowth ^ CurrentLevel.
        /// </summary>
        public double GetCurrentPrice()
        {
            return Math.Floor(Setup.BasePrice * Math.Pow(Setup.PriceGrowth, CurrentLevel));
        }
    }
}
