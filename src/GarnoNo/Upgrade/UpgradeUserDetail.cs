/*
 * Serializable UpgradeableItem bound to UpgradeInfo as its setup type.
 */
using System;
using GarnoNo.Economy;
using UnityEngine;

namespace GarnoNo.Upgrade
{
    [Serializable]
    public class UpgradeUserDetail : UpgradeableItem<UpgradeInfo>
    {        
    }
}
