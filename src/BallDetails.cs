/*
 * Asset describing one ball for the shop: its visuals, prices and how it is unlocked. Unlock flags
 * and watched-video counts live in PlayerPrefs under keys built from Id, while the selected ball
 * and the currency come from UserDataManager. State combines these with IsUnlocked and UnlockType
 * into the market state for the ball.
 */
using GarnoNo;
using UnityEngine;

[CreateAssetMenu(menuName = "Scriptable Objects/Ball Details")]
public class BallDetails : UnlockableDetails
{
    public string Key;
    public Mesh Mesh;
    public Material Material;
    public Texture2D Sticker;
    public Sprite MarketIcon;
    public int Price;
    public int VideoWatchPrice;
    public int Id;
    public UnlockType UnlockType;

    public MarketState State
    {
        get
        {
            // With a stored selection of -1, meaning none, every Default ball reports Selected.
            if (MonoSingleton<UserDataManager>.Instance.SelectedBallID == Id || (MonoSingleton<UserDataManager>.Instance.SelectedBallID == -1 && UnlockType == UnlockType.Default))
            {
                return MarketState.Selected;
            }
            else if (IsUnlocked)
            {
                return MarketState.Unlocked;
            }
            else
            {
                switch (UnlockType)
                {
                    case UnlockType.Ruby: return MarketState.Buy;
                    case UnlockType.Video: return MarketState.Watch;
                    case UnlockType.FollowRuby: return MarketState.FollowRuby;
                    case UnlockType.PremiumPack: return MarketState.PremiumPack;
                    default:
                        // Unknown unlock types are logged and then treated as unlocked.
                        Debug.LogError("Unknown state in BallType.State, assuming it is unlocked...");
                        return MarketState.Unlocked;
                }
            }
        }
    }

    private string unlockedKey { get { return UnlockedKeyOf(Id); } }
    public static string UnlockedKeyOf(int id)
    {
        // For example, id 4 gives the key "UnlockedBall4".
        return string.Format("UnlockedBall{0}", id);
    }

    private string watchedVideosKey { get { return string.Format("WatchedBall{0}", Id); } }

    public override bool IsUnlocked
    {
        get
        {
            if (UnlockType == UnlockType.Default)
            {
                return true;
            }

            if (UnlockType == UnlockType.PremiumPack)
            {
                return PurchaseManager.IsPremiumPackPurchased;
            }

            // Other unlock types need UnlockBall to have stored 1 under the ball's key; an absent
            // key reads as 0, which counts as locked.
            return PlayerPrefs.GetInt(unlockedKey, 0) == 1;
        }
    }

    /// <summary>
    /// Checks only the PlayerPrefs flag, so unlike IsUnlocked it reports Default and PremiumPack
    /// balls as locked unless their key was set.
    /// </summary>
    public static bool IsThisUnlocked(int id)
    {
        return PlayerPrefs.GetInt(UnlockedKeyOf(id), 0) == 1;
    }

    public bool CanAfford
    {
        get
        {
            // Currency is rounded to the nearest whole number first, so a Price of 100 is
            // affordable with 99.6 currency, which rounds to 100.
            return Price <= Mathf.RoundToInt((float)MonoSingleton<UserDataManager>.Instance.Currency);
        }
    }

    public int WatchedVideos
    {
        get
        {
            return PlayerPrefs.GetInt(watchedVideosKey, 0);
        }
        set
        {
            PlayerPrefs.SetInt(watchedVideosKey, value);
        }
    }

    public void UnlockBall()
    {
        PlayerPrefs.SetInt(unlockedKey, 1);
    }
}
