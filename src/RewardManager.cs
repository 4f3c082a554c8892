/*
 * Builds the reward list for a fortune wheel and applies rewards won from it. Rewards from the
 * serialized allRewards array are sorted into buckets by their WinChanceGroup, and random picks
 * are drawn from those buckets. A pick that is not repeatable is removed from its bucket, so it
 * cannot come up twice before the next regroup. PopulateFortuneWheelSlices regroups before
 * drawing, so each wheel starts from the full array. ApplyReward changes user data through other
 * singletons and then raises OnApplyReward.
 */
using System.Collections.Generic;
using System.Linq;
using GarnoNo;
using GarnoNo.Haptic;
using UnityEngine;
using UnityEngine.Events;

[System.Serializable]
public class ReorderableList_RewardSprite : ReorderableList<Sprite>{ }

public class RewardManager : MonoSingleton<RewardManager>
{
    public RewardDetails[] AllRewards { get { return allRewards; } }

    /// <summary>
    /// SpriteOf indexes this list by the integer value of RewardType, so the list order has to
    /// match the enum order.
    /// </summary>
    [SerializeField] private ReorderableList_RewardSprite rewardSprites;
    [SerializeField] private RewardDetails[] allRewards;

    // Key -> win chance groups
    private Dictionary<WinChanceGroup, List<RewardDetails>> rewardsByWinChanceGroups;

    /// <summary>
    /// Added to every wheel built by PopulateFortuneWheelSlices exactly as it is, without a draw
    /// from any group.
    /// </summary>
    public RewardDetails present;

    public UnityAction OnApplyReward;

    /// <summary>
    /// Sticker rewards log an error and return null, because their icon differs per reward and
    /// comes from the reward's own RewardDetails.
    /// </summary>
    public Sprite SpriteOf(RewardType rewardType)
    {
        if( rewardType == RewardType.Sticker )
        {
            Debug.LogError("You are trying to get specific ball or pattern icon with SpriteOf(RewardType). If you need sprite of a specific ball or pattern, you need to get it from its RewardDetails.");

            return null;
        }

        return rewardSprites[(int)rewardType];
    }

    private void Start()
    {
        GroupAllRewardsByTheirWinChanceGroups();
    }

    // Populates all reward slices including present and avoid rewards.
    public List<RewardDetails> PopulateFortuneWheelSlices(int sliceCount)
    {
        // Regrouping first restores any non-repeatable rewards that earlier draws removed from
        // their group lists.
        GroupAllRewardsByTheirWinChanceGroups();

        List<RewardDetails> rewards = new List<RewardDetails>();

        // Add avoided rewars
        int currentIndex = -1;
        // The loop casts 0..groupCount-1 to WinChanceGroup, so it assumes the enum values run
        // contiguously from zero. If there are four groups and sliceCount is 10, slices 0–3 hold
        // one pick per group, 4–5 hold EasyToWin picks, 6 holds present, and 7–9 hold EasiestToWin
        // picks.
        int groupCount = System.Enum.GetValues(typeof(WinChanceGroup)).Length;

        for( int groupIndex = 0; groupIndex < groupCount; groupIndex++ )
        {
            RewardDetails randReward = GetAReward((WinChanceGroup)groupIndex);
            if( randReward != null )
            {
                rewards.Add(randReward);
                currentIndex++;
            }
            else
            {
                Debug.LogError( $"There are not enough repeatedly pickable reward in {(WinChanceGroup)groupIndex}" );
            }
        }

        // Add easy to win bewards
        for( int end = currentIndex + 3, index = currentIndex + 1; index < end; index++ )
        {
            RewardDetails easyReward = GetAReward(WinChanceGroup.EasyToWin);
            if( easyReward != null )
            {
                rewards.Add(easyReward);
                currentIndex++;
            }
            else
            {
                Debug.LogError( $"There are no rewards in {WinChanceGroup.EasyToWin} group!" );
            }
        }

        // Add present
        rewards.Add(present);
        currentIndex++;

        // Add the rest
        for( int index = currentIndex + 1; index < sliceCount; index++ )
        {
            RewardDetails easyReward = GetAReward(WinChanceGroup.EasiestToWin);
            if( easyReward != null )
            {
                rewards.Add(easyReward);
            }
            else
            {
                Debug.LogError( $"There are not enough repeatedly pickable reward in {WinChanceGroup.EasiestToWin}" );
            }
        }

        return rewards;
    }

    // Divides all rewards to their win chance groups
    private void GroupAllRewardsByTheirWinChanceGroups()
    {
        if( rewardsByWinChanceGroups != null )
        {
            rewardsByWinChanceGroups.Clear();
        }
        else
        {
            rewardsByWinChanceGroups = new Dictionary<WinChanceGroup, List<RewardDetails>>();
        }

        // Every enum value gets a list, possibly an empty one, so GetAReward finds every key once
        // grouping has run. Before the first grouping the dictionary is null.
        foreach( WinChanceGroup winChanceGroup in System.Enum.GetValues(typeof(WinChanceGroup)) )
        {
            rewardsByWinChanceGroups[winChanceGroup] =
                allRewards
                    .Where( (RewardDetails reward) => reward.WinChanceGroup == winChanceGroup )
                    .ToList();
        }
    }

    /// <summary>
    /// Picks uniformly at random from group g, and requires grouping to have run first, either in
    /// Start or in PopulateFortuneWheelSlices. A non-repeatable pick is removed from the group
    /// list. A Sticker whose unlockable is already unlocked causes a reroll; it is removed from the
    /// list only if it is non-repeatable. The method returns null once the group list is empty.
    /// </summary>
    public RewardDetails GetAReward(WinChanceGroup g)
    {
        RewardDetails randReward;
        do
        {
            if( rewardsByWinChanceGroups[g].Count == 0 )
            {
                Debug.LogError( $"Every win chance group has to have at least one repeatedly pickable and non-unlockable reward" );

                return null;
            }

            int randIndex = UnityEngine.Random.Range(0, rewardsByWinChanceGroups[g].Count);
            randReward = rewardsByWinChanceGroups[g][randIndex];

            if( !randReward.RepeatadlyPickable )
            {
                rewardsByWinChanceGroups[g].RemoveAt(randIndex);
            }
        }
        while( randReward.RewardType == RewardType.Sticker && ((UnlockableRewardDetails)randReward).UnlockableDetails.IsUnlocked ); // If there is a sticker reward and it is already unlockedy, reroll

        return randReward;
    }

    // Applies a given reward
    public static void ApplyReward(RewardDetails details)
    {
        // Heart adds Amount to the heart count, and Ruby and MoreRuby both add Amount as currency.
        // Surprise changes nothing. Sticker treats the reward as an UnlockableRewardDetails
        // holding a BallDetails, unlocks that ball and selects it in the market. Any other
        // RewardType changes no state.
        switch( details.RewardType )
        {
            case RewardType.Heart:
            {
                MonoSingleton<UserDataManager>.Instance.HeartCount += details.Amount;
                break;
            }

            case RewardType.MoreRuby:
            {
                MonoSingleton<UserDataManager>.Instance.AddCurrency(details.Amount);
                break;
            }

            case RewardType.Ruby:
            {
                MonoSingleton<UserDataManager>.Instance.AddCurrency(details.Amount);
                break;
            }

            case RewardType.Surprise:
            {
                // There is nothing to do for surprise right now.
                break;
            }

            case RewardType.Sticker:
            {
                // If the reward is a ball
                UnlockableRewardDetails unlockableReward = (UnlockableRewardDetails)details;
                BallDetails unlockedBall = (BallDetails)unlockableReward.UnlockableDetails;

                unlockedBall.UnlockBall();

                MonoSingleton<MarketManager>.Instance.SelectBall(unlockedBall.Id);

                break;
            }
        }

        // Raised after every applied reward, Surprise included. Because the method is static, the
        // event is reached through the singleton instance.
        MonoSingleton<RewardManager>.Instance.OnApplyReward?.Invoke();
    }

    /// <summary>
    /// Each group maps to a fixed chance, from 0.005 for HardestToWin up to 1 for EasiestToWin. Any
    /// other value gives 0.
    /// </summary>
    public static float WinChanceOf(WinChanceGroup g)
    {
        switch( g )
        {
            // Every win chance group can be changed from here.
            // Simply write new value.
            case WinChanceGroup.HardestToWin:
                return 0.005f;

            case WinChanceGroup.HardToWin:
                return 0.1f;

            case WinChanceGroup.EasyToWin:
                return 0.3f;

            case WinChanceGroup.EasiestToWin:
                return 1f;

            default:
                return 0f;
        }
    }

}
