/*
 * A ScriptableObject asset, created from the asset menu, that holds ad unit details, the products
 * for sale, the consent dialog's colours and font, and a testing flag.
 */
using GarnoNo;
using GarnoNo.Framework.Ads;
using GarnoNo.Framework.IAP;
using TMPro;
using UnityEngine;

[CreateAssetMenu(menuName = "Scriptable Objects/RubyFramework Settings", fileName = "RubyFrameworkSettings")]
public class RubyFrameworkSettings : ScriptableObject
{
    /// <summary>
    /// RubyFramework passes this to the ad service once consent is given. It passes Products to
    /// purchase setup in Start.
    /// </summary>
    public AdUnitDetails AdUnitDetails;
    [Tooltip("IAP Products")]
    public ProductDescriptor[] Products;

    [Header("GDPR Settings")]
    public Color GDPRThemeColor;
    public Color GDPRBackgroundColor;
    public TMP_FontAsset GDPRFont;

    public bool EnableTesting;
}
