using System.Collections.Generic;
using GarnoNo;
using TMPro;
using UnityEngine;

/// <summary>
/// The admin panel's palette choice: a dropdown listing the palettes of LevelColorDetails,
/// starting on the stored choice.
/// </summary>
[RequireComponent(typeof(TMP_Dropdown))]
public class ColorOverrideHandler : RGMonoBehaviour
{
    // ================================================
    // INSPECTOR VARIABLES
    // ================================================
    [SerializeField]
    private LevelColorDetails levelColorDetails;

    private TMP_Dropdown _dropdown;
    public TMP_Dropdown Dropdown
    {
        get { return _dropdown ?? (_dropdown = GetComponent<TMP_Dropdown>()); }
    }

    /// <summary>
    /// A copy of the chosen palette, so the stored override never shares lists with the asset.
    /// </summary>
    public ColorPalette ColorOverridePalette
    {
        get { return levelColorDetails.ColorPalette[Dropdown.value].Copy(); }
    }

    // ================================================
    // UNITY EVENTS
    // ================================================
    private void Start()
    {
        List<string> options = new List<string>();
        for (int i = 0; i < levelColorDetails.ColorPalette.Count; i++)
        {
            options.Add("Palette " + (i + 1) + (levelColorDetails.ColorPalette[i].isDark ? " (dark)" : ""));
        }

        Dropdown.ClearOptions();
        Dropdown.AddOptions(options);
        Dropdown.value = Mathf.Clamp(MonoSingleton<UserDataManager>.Instance.ColorOverrideDropdownIndex, 0, options.Count - 1);
    }
}
