/*
 * Fades a tutorial overlay's CanvasGroup alpha in and out over half a second with DOTween, keeping
 * one tween at a time. Each fade kills the running tween before starting its own. The object is
 * activated before a fade-in and deactivated when a fade-out completes, and the fading flag makes
 * repeated FadeOut calls do nothing until that completion or a FadeIn.
 */
using DG.Tweening;
using UnityEngine;

public class DragTutorialHandler : MonoBehaviour {

    CanvasGroup _cg;
    /// <summary>
    /// Looked up on first use and cached.
    /// </summary>
    CanvasGroup cg
    {
        get
        {
            if (_cg == null)
                _cg = GetComponent<CanvasGroup>();
            return _cg;
        }
    }
    Tween currentTween;
    bool fading;

    /// <summary>
    /// Not blocked by fading; a fade-in kills the fade-out tween, whose completion then never runs,
    /// so it ends the fade-out here.
    /// </summary>
    public void FadeIn()
    {
        fading = false;
        gameObject.SetActive(true);
        Appear();
    }

    public void FadeOut()
    {
        if (fading)
            return;

        fading = true;
        Disappear();
    }

    void StopCurrentTween()
    {
        if (currentTween != null && currentTween.active)
        {
            currentTween.Kill();
            currentTween = null;
        }
    }

    void Appear()
    {
        StopCurrentTween();
        // Starts from alpha 0, so a fade-in during a fade-out jumps to transparent first.
        currentTween = DOTween.To(OnTutorialFadeUpdate, 0f, 1f, 0.5f).SetEase(Ease.InOutSine).Play();
    }

    void OnTutorialFadeUpdate(float val)
    {
        cg.alpha = val;
    }

    void Disappear()
    {
        StopCurrentTween();
        currentTween = DOTween.To(OnTutorialFadeUpdate, 1f, 0f, 0.5f).SetEase(Ease.InOutSine).OnComplete(OnTutorialFadeOutComplete).Play();
    }

    private void OnTutorialFadeOutComplete()
    {
        gameObject.SetActive(false);
        fading = false;
    }

    // Use this for initialization
    void Start ()
    {
        // Hides the second child of the first child, so this object needs at least that depth of
        // hierarchy.
        transform.GetChild(0).GetChild(1).gameObject.SetActive(false);
    }
}
