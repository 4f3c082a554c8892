/*
 * Non-generic, serializable ReorderableList holding UpgradeUserDetail entries.
 */
using System;
using GarnoNo.Economy;
using UnityEngine;

namespace GarnoNo.Upgrade
{
    [Serializable]
    public class ReorderableUpgradeList : ReorderableList<UpgradeUserDetail>
    {
    }
}
