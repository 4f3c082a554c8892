/*
 * Applies the market's currently selected pattern to this object's wall, on Start and whenever
 * RefreshWallMaterial is called, by assigning the pattern's material and tinting it.
 */
using GarnoNo;
using UnityEngine;

public class SelectedPatternHandler : RGMonoBehaviour
{
    // ================================================
    // UNITY EVENTS
    // ================================================
    void Start()
    {
        RefreshWallMaterial();
    }

    // ================================================
    // PUBLIC FUNCTIONS
    // ================================================
    public void RefreshWallMaterial()
    {
        var details = MarketManager.Instance.CurrentPatternDetails;

        meshRenderer.sharedMaterial = details.WallMaterial;
        // The tint is the level bar colour when the pattern uses the theme colour, otherwise
        // white. Because sharedMaterial is used, the colour changes for every renderer that shares
        // this material.
        meshRenderer.sharedMaterial.color = details.WillUseThemeColor
            ? LevelColorManager.Instance.GetBarColor()
            : Color.white;
    }
}
