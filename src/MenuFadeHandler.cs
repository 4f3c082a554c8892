using DG.Tweening;
using GarnoNo;
using UnityEngine;

/// <summary>
/// Fades one menu's CanvasGroup in and out for UIHandler, tells the BaseUIHandler on the same
/// object when each fade starts and completes, and returns how long the fade takes.
/// </summary>
[RequireComponent(typeof(CanvasGroup))]
public class MenuFadeHandler : RGMonoBehaviour
{
    // ================================================
    // INSPECTOR VARIABLES
    // ================================================
    [SerializeField]
    private UIHandlerType type;
    [SerializeField]
    private float fadeDuration = 0.3f;

    public UIHandlerType Type => type;

    private CanvasGroup _cg;
    private CanvasGroup cg
    {
        get { return _cg ?? (_cg = GetComponent<CanvasGroup>()); }
    }

    private BaseUIHandler _baseUI;
    private BaseUIHandler baseUI
    {
        get { return _baseUI ?? (_baseUI = GetComponent<BaseUIHandler>()); }
    }

    private Tween currentTween;

    // ================================================
    // FADES
    // ================================================
    /// <summary>
    /// Hides the menu at once, then fades it in after delay seconds. Returns the fade's duration,
    /// without the delay.
    /// </summary>
    public float Appear(float delay)
    {
        StopCurrentTween();
        gameObject.SetActive(true);
        cg.alpha = 0;

        if (baseUI != null)
        {
            baseUI.AppearStarted();
        }

        currentTween = DOTween.To(SetAlpha, 0f, 1f, fadeDuration)
            .SetDelay(delay)
            .SetEase(Ease.InOutSine)
            .OnComplete(OnAppearComplete)
            .Play();

        return fadeDuration;
    }

    /// <summary>
    /// Fades the menu out from its current alpha, or hides it at once when isInstant. It stops
    /// taking input straight away. Returns the time the fade takes.
    /// </summary>
    public float Disappear(bool isInstant = false)
    {
        StopCurrentTween();
        cg.interactable = false;
        cg.blocksRaycasts = false;

        if (baseUI != null)
        {
            baseUI.DisappearStarted();
        }

        if (isInstant)
        {
            cg.alpha = 0;
            OnDisappearComplete();
            return 0;
        }

        currentTween = DOTween.To(SetAlpha, cg.alpha, 0f, fadeDuration)
            .SetEase(Ease.InOutSine)
            .OnComplete(OnDisappearComplete)
            .Play();

        return fadeDuration;
    }

    private void SetAlpha(float alpha)
    {
        cg.alpha = alpha;
    }

    private void OnAppearComplete()
    {
        currentTween = null;
        cg.interactable = true;
        cg.blocksRaycasts = true;

        if (baseUI != null)
        {
            baseUI.AppearCompleted();
        }
    }

    private void OnDisappearComplete()
    {
        currentTween = null;

        if (baseUI != null)
        {
            baseUI.DisappearCompleted();
        }
    }

    private void StopCurrentTween()
    {
        if (currentTween != null && currentTween.active)
        {
            currentTween.Kill();
        }
        currentTween = null;
    }
}
