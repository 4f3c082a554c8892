using System;
using GarnoNo;
using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// One free spin per GameSettings.FreeSpinCooldown seconds; the time of the last one is kept in
/// PlayerPrefs, so the countdown goes on across sessions.
/// </summary>
public class FreeSpinCountdownManager : MonoSingleton<FreeSpinCountdownManager>
{
    private const string LastFreeSpinTimeKey = "LastFreeSpinTime";

    public UnityAction OnFreeSpinUsed;

    // ================================================
    // PUBLIC FUNCTIONS
    // ================================================
    public bool IsFreeSpinAvailable()
    {
        return SecondsSinceLastFreeSpin() >= SettingsManager.Settings.FreeSpinCooldown;
    }

    /// <summary>
    /// Starts the cooldown again from now.
    /// </summary>
    public void UseFreeSpin()
    {
        PlayerPrefs.SetString(LastFreeSpinTimeKey, DateTime.UtcNow.Ticks.ToString());

        OnFreeSpinUsed?.Invoke();
    }

    // ================================================
    // PRIVATE FUNCTIONS
    // ================================================
    private double SecondsSinceLastFreeSpin()
    {
        // No spin yet: the first one is free at once.
        if (!long.TryParse(PlayerPrefs.GetString(LastFreeSpinTimeKey, string.Empty), out long lastTicks))
        {
            return double.MaxValue;
        }

        return (DateTime.UtcNow - new DateTime(lastTicks, DateTimeKind.Utc)).TotalSeconds;
    }
}
