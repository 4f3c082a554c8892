using System;

namespace GarnoNo.Economy
{
    /// <summary>
    /// Designer setup of an upgrade's cost: the price of the first level, multiplied by
    /// PriceGrowth for each level bought, up to MaxLevel levels. Key names its saved level.
    /// </summary>
    [Serializable]
    public class UpgradeableItemSetup
    {
        public string Key;
        public double BasePrice = 100;
        public double PriceGrowth = 1.5;
        public int MaxLevel = 10;
    }
}
