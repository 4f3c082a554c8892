/*
 * At start, tints the shared material with the background colour, so every renderer that uses it
 * changes too.
 */
using GarnoNo;
using UnityEngine;

public class BackgroundColorHandler3D : RGMonoBehaviour
{
    void Start()
    {
        meshRenderer.sharedMaterial.color = MonoSingleton<LevelColorManager>.Instance.GetBackgroundColor();
    }
}
