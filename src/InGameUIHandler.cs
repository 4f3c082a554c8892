using GarnoNo;
using GarnoNo.Framework;
using UnityEngine;

/// <summary>
/// In-game overlay: the skip button PlayerHelper shows after a replay skips the level for a
/// rewarded video.
/// </summary>
public class InGameUIHandler : RGMonoBehaviour
{
    // ================================================
    // INSPECTOR VARIABLES
    // ================================================
    [SerializeField] private GameObject skipButton;

    // ================================================
    // PUBLIC FUNCTIONS
    // ================================================
    public void ShowSkipButton()
    {
        skipButton.SetActive(true);
    }

    /// <summary>
    /// The video's result comes back through RubyFramework.Android_video, which skips the level
    /// on success.
    /// </summary>
    public void OnSkipButtonTap()
    {
        RubyFramework.instance.game = AdMode.Skip;
        RubyFramework.ShowRewardedVideo(null);
    }
}
