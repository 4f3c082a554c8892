/*
 * Only on iPhone X, pulls this RectTransform's bottom and top edges inward once at start by the
 * serialized offsets.
 */
using UnityEngine;

public class IPhoneXUIHandler : GarnoNo.RGMonoBehaviour
{
    [SerializeField]
    float topOffset = 70f;
    [SerializeField]
    float bottomOffset = 50f;

    void Start()
    {
        if (GarnoNo.Helper.IsIPhoneX)
        {
            rectTransform.offsetMin = new Vector2(0, bottomOffset);
            // offsetMax counts from the top-right anchor, so the top inset is negated.
            rectTransform.offsetMax = new Vector2(0, -topOffset);
        }
    }
}
