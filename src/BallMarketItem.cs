using GarnoNo;
using GarnoNo.Framework;
using GarnoNo.Popup;
using UnityEngine;

/// <summary>
/// A ball in the market list. Its watch button asks for a rewarded video; RubyFramework.Android_video
/// hands the result to the item at index_level under the asking item's parent.
/// </summary>
public class BallMarketItem : RGMonoBehaviour
{
    public static BallMarketItem instance;
    public static int index_level;

    public GameObject self;

    // ================================================
    // INSPECTOR VARIABLES
    // ================================================
    [SerializeField] private BallDetails details;

    // ================================================
    // PUBLIC FUNCTIONS
    // ================================================
    public void OnWatchButtonTap()
    {
        instance = this;
        self = gameObject;
        index_level = transform.GetSiblingIndex();

        RubyFramework.instance.game = AdMode.Ball;
        RubyFramework.ShowRewardedVideo(null);
    }

    /// <summary>
    /// A ball bought with rubies is confirmed first; an owned one is selected.
    /// </summary>
    public void OnItemButtonTap()
    {
        switch (details.State)
        {
            case MarketState.Buy:
                PopupManager.Instance.Show<PopupBallConfirmation>().Init(details.Price, () =>
                {
                    details.UnlockBall();
                    MonoSingleton<MarketManager>.Instance.SelectBall(details.Id);
                });
                break;

            case MarketState.Unlocked:
                MonoSingleton<MarketManager>.Instance.SelectBall(details.Id);
                break;
        }
    }

    public void RewardedVideoSuccess()
    {
        details.WatchedVideos += 1;

        if (details.WatchedVideos >= details.VideoWatchPrice)
        {
            details.UnlockBall();
            MonoSingleton<MarketManager>.Instance.SelectBall(details.Id);
        }
    }
}
