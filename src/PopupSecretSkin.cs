using GarnoNo;
using GarnoNo.Framework;
using GarnoNo.Popup;
using UnityEngine;

/// <summary>
/// Offers the secret pattern for a rewarded video; RubyFramework.Android_video reports the
/// result to the popup that asked.
/// </summary>
public class PopupSecretSkin : PopupBase
{
    public static PopupSecretSkin instance;

    // ================================================
    // INSPECTOR VARIABLES
    // ================================================
    [SerializeField] private PatternDetails secretPattern;

    // ================================================
    // PRIVATE VARIABLES
    // ================================================
    private bool isWaitingForVideo;

    // ================================================
    // PUBLIC FUNCTIONS
    // ================================================
    public void OnWatchButtonTap()
    {
        if (isWaitingForVideo)
        {
            return;
        }

        isWaitingForVideo = true;

        instance = this;
        RubyFramework.instance.game = AdMode.Skin;
        RubyFramework.ShowRewardedVideo(null);
    }

    public void Success()
    {
        isWaitingForVideo = false;

        secretPattern.UnlockPattern();
        MonoSingleton<MarketManager>.Instance.SelectPattern(secretPattern.Id);

        Close();
    }

    /// <summary>
    /// The popup stays open, so the player can try again.
    /// </summary>
    public void Fail()
    {
        isWaitingForVideo = false;
    }
}
