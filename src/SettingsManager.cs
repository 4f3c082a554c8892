/*
 * Exposes the inspector-assigned GameSettings and NotificationSettings through static properties.
 * Callers read them without a reference to the manager, and each access goes through the singleton
 * Instance.
 */
using GarnoNo;
using UnityEngine;

public class SettingsManager : MonoSingleton<SettingsManager>
{
    // ================================================
    // INSPECTOR VARIABLES
    // ================================================
    [SerializeField]
    GameSettings settings;

    [SerializeField]
    NotificationSettings notificationSettings;

    public static GameSettings Settings => MonoSingleton<SettingsManager>.Instance.settings;
    public static NotificationSettings NotificationSettings => MonoSingleton<SettingsManager>.Instance.notificationSettings;
}
