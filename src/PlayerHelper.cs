/*
 * Tracks repeated failures on one level in PlayerPrefs and turns them into help on later attempts.
 * On game over, a retry of the same level raises the replay count and flags the skip button. A
 * count above one also flags an extra ball. Both flags are applied when the next game starts and
 * cleared when a level is completed. Because the values are stored in PlayerPrefs, they survive
 * restarts.
 */
using GarnoNo;
using UnityEngine;
using UnityEngine.Events;

public class PlayerHelper : RGMonoBehaviour
{
    [SerializeField] private InGameUIHandler inGameUI;

    protected const string ReplayCountKey = "ReplayCount";
    protected const string WillAddBallKey = "WillAddBall";
    protected const string WillShowSkipKey = "WillShowSkip";

    private int ReplayCount
    {
        get => PlayerPrefs.GetInt(ReplayCountKey, 0);
        set => PlayerPrefs.SetInt(ReplayCountKey, value);
    }

    private bool WillAddBall
    {
        get => PlayerPrefs.GetInt(WillAddBallKey, 0) == 1;
        set => PlayerPrefs.SetInt(WillAddBallKey, value ? 1 : 0);
    }

    private bool WillShowSkip
    {
        get => PlayerPrefs.GetInt(WillShowSkipKey, 0) == 1;
        set => PlayerPrefs.SetInt(WillShowSkipKey, value ? 1 : 0);
    }

    private void Start()
    {
        // GameManager.Instance must already exist when Start runs.
        GameManager.Instance.OnGameStarted += CheckHelpingOptions;
        GameManager.Instance.OnGameOver += CheckReplayCount;
        GameManager.Instance.OnLevelComplete += ResetHelpingOptions;
    }

    private void CheckHelpingOptions()
    {
        if (WillAddBall)
        {
            GameManager.Instance.AddExtraBall(1);
        }

        if (WillShowSkip)
        {
            inGameUI.ShowSkipButton();
        }
    }

    private void CheckReplayCount(bool irrelevant)
    {
        // For example, the first failed retry gives a count of 1 and only the skip button. The
        // second gives 2, which adds an extra ball as well.
        if (UserDataManager.Instance.LastPlayedLevel == UserDataManager.Instance.CurrentLevel)
        {
            ReplayCount += 1;
            WillShowSkip = true;
        }

        // This is checked even when the level differs, because the stored count can already exceed
        // one.
        if (ReplayCount > 1)
        {
            WillAddBall = true;
        }
    }

    public void ResetHelpingOptions(bool irrelevant)
    {
        ReplayCount = 0;
        WillAddBall = false;
        WillShowSkip = false;
    }
}
