using GarnoNo;
using GarnoNo.Framework;
using GarnoNo.Popup;
using UnityEngine;

/// <summary>
/// A wall pattern in the market list. Its watch button asks for a rewarded video;
/// RubyFramework.Android_video hands the result to the item at index under the asking item's
/// parent.
/// </summary>
public class PatternMarketItem : RGMonoBehaviour
{
    public static PatternMarketItem instance;
    public static int index;

    public Transform selfs;

    // ================================================
    // INSPECTOR VARIABLES
    // ================================================
    [SerializeField] private PatternDetails details;

    // ================================================
    // PUBLIC FUNCTIONS
    // ================================================
    public void OnWatchButtonTap()
    {
        instance = this;
        selfs = transform;
        index = transform.GetSiblingIndex();

        RubyFramework.instance.game = AdMode.Pattern;
        RubyFramework.ShowRewardedVideo(null);
    }

    /// <summary>
    /// A pattern bought with rubies is confirmed first; an owned one is selected.
    /// </summary>
    public void OnItemButtonTap()
    {
        switch (details.State)
        {
            case MarketState.Buy:
                PopupManager.Instance.Show<PopupPatternConfirmation>().Init(details.Price, () =>
                {
                    details.UnlockPattern();
                    MonoSingleton<MarketManager>.Instance.SelectPattern(details.Id);
                });
                break;

            case MarketState.Unlocked:
                MonoSingleton<MarketManager>.Instance.SelectPattern(details.Id);
                break;
        }
    }

    public void RewardedVideoSuccess()
    {
        details.WatchedVideos += 1;

        if (details.WatchedVideos >= details.VideoWatchPrice)
        {
            details.UnlockPattern();
            MonoSingleton<MarketManager>.Instance.SelectPattern(details.Id);
        }
    }
}
