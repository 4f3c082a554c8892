/*
 * Color data for levels: a ColorPalette groups scene, target and UI colors, and a
 * LevelColorDetails asset holds reorderable lists of palettes and tile sprites. Each small
 * Reorderable class closes the generic ReorderableList over one element type, so fields can
 * declare it. Copy gives a palette that can be changed without touching the asset's own lists or
 * UI colors.
 */
using System.Collections.Generic;
using GarnoNo;
using UnityEngine;

[System.Serializable]
public class ColorPalette
{
    public Color BackgroundColor;
    public Color BossStarColor;
    public Color BarColor;
    public Color UIColor;
 
    public List<Color> TargetColor;

    public UIColor UIColorss;
    public bool isDark;

    /// <summary>
    /// Colors are structs and copy by value, while the target list and the UI colors get new
    /// instances. TargetColor and UIColorss must be non-null, since AddRange and UIColorss.Copy are
    /// called on them.
    /// </summary>
    public ColorPalette Copy()
    {
        ColorPalette copy = new ColorPalette();
        copy.BackgroundColor = BackgroundColor;
        copy.BossStarColor = BossStarColor;
        copy.BarColor = BarColor;
        copy.UIColor = UIColor;
        copy.TargetColor = new List<Color>();
        copy.TargetColor.AddRange(TargetColor);
        copy.UIColorss = UIColorss.Copy();
        copy.isDark = isDark;

        return copy;
    }
}

[System.Serializable]
public class UIColor
{
    public Color LevelBarCurrent;
    public Color LevelBarNext;
    public Color LevelBarBG;
    public Color LevelDotsPassed;
    public Color LevelDotsCurrent;
    public Color LevelDotsNext;
    public Color BossLevelProgressBar;
    public Color BossLevelPopupBG;
    public Color BossLevelPopupText;
    public Color AimBlob;
    public Color AimDots;
    public Color AimLighted;

    /// <summary>
    /// Copies all twelve colors; because Color is a struct, the copy shares nothing with the
    /// source.
    /// </summary>
    public UIColor Copy()
    {
        UIColor copy = new UIColor();
        copy.LevelBarCurrent = LevelBarCurrent;
        copy.LevelBarNext = LevelBarNext;
        copy.LevelBarBG = LevelBarBG;
        copy.LevelDotsPassed = LevelDotsPassed;
        copy.LevelDotsCurrent = LevelDotsCurrent;
        copy.LevelDotsNext = LevelDotsNext;

        copy.BossLevelProgressBar = BossLevelProgressBar;
        copy.BossLevelPopupBG = BossLevelPopupBG;
        copy.BossLevelPopupText = BossLevelPopupText;
        copy.AimBlob = AimBlob;
        copy.AimDots = AimDots;
        copy.AimLighted = AimLighted;

        return copy;
    }
}

[System.Serializable]
public class ReorderableColorPalette : ReorderableList<ColorPalette>
{ }

[System.Serializable]
public class ReorderableTargetColor : ReorderableList<Color>
{ }

[System.Serializable]
public class ReorderableTileSprites : ReorderableList<Sprite>
{ }

[CreateAssetMenu(menuName = "Scriptable Objects/Color Palette")]
public class LevelColorDetails : ScriptableObject
{
    public ReorderableColorPalette ColorPalette;
    public ReorderableTileSprites TileSprites;
}
