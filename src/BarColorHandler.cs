/*
 * Tints whichever sprite, UI image or mesh material is present with the level's bar color, once at
 * Start.
 */
using GarnoNo;
using UnityEngine;
using UnityEngine.UI;

public class BarColorHandler : RGMonoBehaviour
{
    private void Start()
    {
        if (spriteRenderer != null)
        {
            spriteRenderer.color = LevelColorManager.Instance.GetBarColor();
        }
        if (image != null)
        {
            image.color = LevelColorManager.Instance.GetBarColor();
        }
        if (meshRenderer != null)
        {
            // Changing sharedMaterial recolors every renderer using that material.
            meshRenderer.sharedMaterial.color = LevelColorManager.Instance.GetBarColor();
        }
    }
}
