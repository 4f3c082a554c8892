/*
 * Plays a delayed scale-up pulse on this transform through a DOTween tween. It stops by killing
 * that tween and restoring identity rotation and unit scale.
 */
using UnityEngine;
using DG.Tweening;
using GarnoNo;

public class MarketBallItemImageController : RGMonoBehaviour 
{
    [SerializeField]
    private float speed = 2f,
                  angle = 10f,
                  repeatLimit = 4f;

    private bool hasRotateAnimStarted = false;

    private int repeatCount = 0;

    private Tween currentTween;

    private float t = 0.5f;

    private int way = 1;

    public void StartAnimation()
    {
        t = 0.5f;
        repeatCount = 0;

        // Stopping first kills any running tween and resets the transform, so repeated starts
        // never stack tweens or grow from an enlarged scale.
        StopAnimation();

        currentTween = transform.DOScale(1.08f, 0.15f)
            .SetDelay(1.3f)
            .SetEase(Ease.InSine)
            .OnComplete(OnScaleUpAnimComplete)
            .Play();

        return;
    }

    private void OnScaleUpAnimComplete()
    {
        // Runs only when the scale-up tween finishes, not when it is killed early.
        hasRotateAnimStarted = true;
    }

    private void OnScaleDownAnimComplete()
    {
        StartAnimation();
    }

    public void StopAnimation()
    {
        if(currentTween != null && currentTween.active){
            // Passing false kills the tween without jumping to its end, so OnScaleUpAnimComplete
            // is not invoked.
            currentTween.Kill(false);
			currentTween = null;  
        }

        gameObject.transform.rotation = Quaternion.identity;
        gameObject.transform.localScale = Vector3.one;
    }

}
