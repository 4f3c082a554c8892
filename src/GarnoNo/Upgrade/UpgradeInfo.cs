/*
 * Inspector-editable setup for one upgrade, adding the tab's icon, texts, theme color and Id to
 * the base setup, plus how its tab highlight is colored and animated.
 */
using System;
using GarnoNo.Economy;
using TMPro;
using UnityEngine;

namespace GarnoNo.Upgrade
{
    [Serializable]
    public class UpgradeInfo : UpgradeableItemSetup
    {
        [Header("UI")]
        public Sprite TabIcon;
        public string Name;
        public string Description;
        public Color ThemeColor;
        public int Id;

        [Header("Highlight")]
        public bool HighlightEnabled = true;
        public Color HighlightColor = new Color(0.8f, 0.8f, 0.8f);
        public float HighlightSpeed = 0.25f;
        public DG.Tweening.Ease HighlightEaseType = DG.Tweening.Ease.InOutSine;
    }
}
