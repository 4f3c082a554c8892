using GarnoNo;
using GarnoNo.Framework;
using UnityEngine;

/// <summary>
/// Screen after a bonus level: a rewarded video adds bonus rubies, once.
/// </summary>
public class BonusCompletedUIHandler : RGMonoBehaviour
{
    public static BonusCompletedUIHandler instance;

    // ================================================
    // INSPECTOR VARIABLES
    // ================================================
    [SerializeField] private int bonusRubies = 50;

    // ================================================
    // PRIVATE VARIABLES
    // ================================================
    private bool isRewarded;

    // ================================================
    // PUBLIC FUNCTIONS
    // ================================================
    public void OnWatchButtonTap()
    {
        if (isRewarded)
        {
            return;
        }

        instance = this;
        RubyFramework.instance.game = AdMode.Bonus;
        RubyFramework.ShowRewardedVideo(null);
    }

    public void SuccessVideo()
    {
        if (isRewarded)
        {
            return;
        }

        isRewarded = true;
        MonoSingleton<UserDataManager>.Instance.AddCurrency(bonusRubies, false);
    }
}
