/*
 * Describes a wall pattern sold in the market and derives its market state from saved player data.
 * The unlock flag and watched-video count live in PlayerPrefs under keys ending in Id, so each Id
 * must be unique. Default patterns count as unlocked without any stored value.
 */
using GarnoNo;
using UnityEngine;

[CreateAssetMenu(menuName = "Scriptable Objects/Pattern Details")]
public class PatternDetails : UnlockableDetails
{
    public Material WallMaterial;
    public Sprite MarketIcon;
    public bool WillUseThemeColor;

    public int Price;
    public int VideoWatchPrice;
    public int Id;
    public UnlockType UnlockType;

    public MarketState State
	{
        get
		{
            // Selected comes first: either this Id is selected, or nothing is selected (-1) and
            // this is the Default pattern. Otherwise an unlocked pattern shows Unlocked, and a
            // locked one shows the action its unlock type requires.
            if (MonoSingleton<UserDataManager>.Instance.SelectedPatternID == Id ||
                (MonoSingleton<UserDataManager>.Instance.SelectedPatternID == -1 && UnlockType == UnlockType.Default))
                return MarketState.Selected;

            if (IsUnlocked)
                return MarketState.Unlocked;

            switch (UnlockType)
            {
                case UnlockType.Ruby:
                    return MarketState.Buy;
                case UnlockType.Video:
                    return MarketState.Watch;
                case UnlockType.Secret:
                    return MarketState.LockedSecret;
                case UnlockType.FollowRuby:
                    return MarketState.FollowRuby;
                default:
                    Debug.LogError("Unknown state in BallType.State, assuming it is unlocked...");
                    return MarketState.Unlocked;
            
            }
        }
    }

    private string unlockedKey { get => "UnlockedPattern" + Id; }
    private string watchedVideosKey { get => "WatchedPattern" + Id; }

    public override bool IsUnlocked
    {
        get
        {
            if (UnlockType == UnlockType.Default) return true;
            return PlayerPrefs.GetInt(unlockedKey, 0) == 1;
        }
    }
    /// <summary>
    /// Currency is rounded before the comparison, so with 99.6 currency a Price of 100 is
    /// affordable.
    /// </summary>
    public bool CanAfford { get => Price <= Mathf.RoundToInt((float)MonoSingleton<UserDataManager>.Instance.Currency); }

    public int WatchedVideos {
        get => PlayerPrefs.GetInt(watchedVideosKey,0);
        set => PlayerPrefs.SetInt(watchedVideosKey, value);
    }
    public void UnlockPattern()
    {
        PlayerPrefs.SetInt(unlockedKey, 1);
    }
}
