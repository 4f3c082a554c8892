/*
 * At start, colours the sprite with the level's background colour.
 */
using GarnoNo;

public class BackgroundColorHandler : RGMonoBehaviour
{
    void Start()
    {
        spriteRenderer.color = MonoSingleton<LevelColorManager>.Instance.GetBackgroundColor();
    }
}
