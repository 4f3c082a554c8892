/*
 * Tints the image member at Start with the UI colour from the LevelColorManager singleton, and
 * skips objects that have no image.
 */
using GarnoNo;
using UnityEngine;

public class UIColorHandler : RGMonoBehaviour
{
    private void Start()
    {
        if (image)
        {
            image.color = MonoSingleton<LevelColorManager>.Instance.GetUIColor();
        }
    }
}
