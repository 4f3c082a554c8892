/*
 * Briefly tints a mesh to a fixed color and later fades it back. StartColorFade saves the mesh's
 * current color and tweens toward the fixed one over 0.25 s. Update waits until the object sinks
 * below a random height, then tweens back to the saved color.
 */
using DG.Tweening;
using GarnoNo;
using UnityEngine;

public class ColorFade : RGMonoBehaviour
{
    MeshFilter childMesh;

    [SerializeField]
    Color colorToFade = Color.white;
    [SerializeField]
    bool hasLerp = true;

    bool hasStartedFading;
    bool isFading;

    float yLimit;

    public void StartColorFade(MeshFilter meshToChange)
    {
        childMesh = meshToChange;

        // Replaces the serialized colorToFade with the mesh's current color, so the return fade
        // restores the original color.
        colorToFade = HandleDOGetter();
        DOTween.To(HandleDOGetter, HandleDOSetter, ((uint)0xf6eddcff).ToColor(), 0.25f).SetEase(Ease.OutSine);

        hasStartedFading = true;
        // The threshold falls somewhere between -2.75 and -1.75 and is picked again on each call.
        yLimit = Random.Range(-1.75f, -2.75f);
    }

    private void Update()
    {
        // isFading lets the return tween start only once after arming.
        if (transform.position.y < yLimit && hasStartedFading && !isFading)
        {
            DOTween.To(HandleDOGetter, HandleDOSetter, colorToFade, Random.Range(0.1f, 0.2f)).SetEase(Ease.OutSine);
            isFading = true;
        }
    }

    void HandleDOSetter(Color color)
    {
        if (childMesh is null)
            return;

        childMesh.ChangeMeshColor(color);
    }

    Color HandleDOGetter()
    {
        // With no mesh assigned, the tween reads white, and the setter ignores the values it
        // receives.
        return childMesh ? childMesh.GetMeshColor() : Color.white;
    }
}
