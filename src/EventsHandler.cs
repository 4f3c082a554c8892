using System.Collections.Generic;
using GarnoNo;
using GarnoNo.Framework;
using UnityEngine;

/// <summary>
/// Times each level for analytics and reports its end: completed when the GameManager says so,
/// failed when the player gives the level up. An ad stops the timer until ContinueTimer.
/// </summary>
public class EventsHandler : MonoSingleton<EventsHandler>
{
    // ================================================
    // PRIVATE VARIABLES
    // ================================================
    private float levelTime;
    private bool isTimerRunning;

    // ================================================
    // UNITY EVENTS
    // ================================================
    private void Start()
    {
        MonoSingleton<GameManager>.Instance.OnGameStarted += Timestamp;
        MonoSingleton<GameManager>.Instance.OnLevelComplete += SendLevelEvent;
    }

    private void Update()
    {
        if (!isTimerRunning)
        {
            return;
        }

        if (MonoSingleton<GameManager>.Instance.IsAdInProgress)
        {
            isTimerRunning = false;
            return;
        }

        levelTime += Time.unscaledDeltaTime;
    }

    private void OnDestroy()
    {
        GameManager gameManager = MonoSingleton<GameManager>.Instance;
        if (gameManager != null)
        {
            gameManager.OnGameStarted -= Timestamp;
            gameManager.OnLevelComplete -= SendLevelEvent;
        }
    }

    // ================================================
    // PUBLIC FUNCTIONS
    // ================================================
    /// <summary>
    /// Starts timing a level from zero.
    /// </summary>
    public void Timestamp()
    {
        levelTime = 0;
        isTimerRunning = true;
    }

    /// <summary>
    /// Resumes the timer an ad stopped, keeping the time played before it.
    /// </summary>
    public void ContinueTimer()
    {
        isTimerRunning = true;
    }

    public void SendLevelFailEvent()
    {
        SendLevelEvent(false);
    }

    // ================================================
    // PRIVATE FUNCTIONS
    // ================================================
    /// <summary>
    /// The score is the one-based level number; the properties add the seconds played.
    /// </summary>
    private void SendLevelEvent(bool levelComplete)
    {
        isTimerRunning = false;

        int level = MonoSingleton<UserDataManager>.Instance.CurrentLevel + 1;
        Dictionary<string, object> properties = new Dictionary<string, object>
        {
            { "level", level },
            { "time", Mathf.RoundToInt(levelTime) }
        };

        RubyFramework.OnGameFinished(levelComplete, level, properties);
    }
}
