using GarnoNo;
using GarnoNo.Framework;
using UnityEngine;

/// <summary>
/// Offer to go on when the balls run out: a rewarded video adds extra balls and the offer hides.
/// </summary>
public class ContinueUIHandler : RGMonoBehaviour
{
    public static ContinueUIHandler instance;

    // ================================================
    // INSPECTOR VARIABLES
    // ================================================
    [SerializeField] private int extraBalls = 3;

    // ================================================
    // PUBLIC FUNCTIONS
    // ================================================
    public void OnContinueButtonTap()
    {
        instance = this;
        RubyFramework.instance.game = AdMode.Continue;
        RubyFramework.ShowRewardedVideo(null);
    }

    public void SuccessVideo()
    {
        MonoSingleton<GameManager>.Instance.AddExtraBall(extraBalls);
        gameObject.SetActive(false);
    }
}
