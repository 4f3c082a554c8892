using System.Collections.Generic;
using GarnoNo;
using UnityEngine;

/// <summary>
/// Serves the colours of the current level. The palette is decided once per object life (the
/// game scene is reloaded for every level): the admin's override when it is on, otherwise a
/// palette of LevelColorDetails whose darkness matches the level scene, chosen by the level.
/// </summary>
public class LevelColorManager : MonoSingleton<LevelColorManager>
{
    // ================================================
    // INSPECTOR VARIABLES
    // ================================================
    [SerializeField]
    private LevelColorDetails levelColorDetails;

    private ColorPalette _currentPalette;
    private ColorPalette currentPalette
    {
        get { return _currentPalette ?? (_currentPalette = DecidePalette()); }
    }

    private int targetColorIndex;

    // ================================================
    // COLORS
    // ================================================
    public Color GetBackgroundColor()
    {
        return currentPalette.BackgroundColor;
    }

    public Color GetBarColor()
    {
        return currentPalette.BarColor;
    }

    public Color GetUIColor()
    {
        return currentPalette.UIColor;
    }

    public Color GetBossStarColor()
    {
        return currentPalette.BossStarColor;
    }

    public Color GetAimBlobColor()
    {
        return currentPalette.UIColorss.AimBlob;
    }

    /// <summary>
    /// Each call gives the next colour of the palette's target list, starting over after the
    /// last one.
    /// </summary>
    public Color GetNewTargetColor()
    {
        List<Color> colors = currentPalette.TargetColor;
        Color color = colors[targetColorIndex % colors.Count];
        targetColorIndex++;
        return color;
    }

    // ================================================
    // PALETTE
    // ================================================
    private ColorPalette DecidePalette()
    {
        UserDataManager userData = MonoSingleton<UserDataManager>.Instance;

        ColorPalette colorOverride = userData.IsColorOverride ? userData.ColorOverride : null;
        if (colorOverride != null)
        {
            return colorOverride;
        }

        // Dark level scenes take dark palettes; if the asset has none of that kind, any palette
        // will do.
        LevelManager levelManager = MonoSingleton<LevelManager>.Instance;
        bool isDark = levelManager != null && levelManager.CurrentLevel != null && levelManager.CurrentLevel.IsDark;

        List<ColorPalette> palettes = levelColorDetails.ColorPalette.List.FindAll(p => p.isDark == isDark);
        if (palettes.Count == 0)
        {
            palettes = levelColorDetails.ColorPalette.List;
        }

        return palettes[userData.CurrentLevel % palettes.Count];
    }
}
