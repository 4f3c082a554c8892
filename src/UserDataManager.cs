using System.Globalization;
using GarnoNo;
using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// The player's saved data: currency, hearts, level progress, market selections and the admin
/// panel's overrides. Every value is read from and written to PlayerPrefs.
/// </summary>
public class UserDataManager : MonoSingleton<UserDataManager>
{
    private const string CurrencyKey = "Currency";
    private const string HeartCountKey = "HeartCount";
    private const string CurrentLevelKey = "CurrentLevel";
    private const string LastPlayedLevelKey = "LastPlayedLevel";
    private const string SelectedBallIDKey = "SelectedBallID";
    private const string SelectedPatternIDKey = "SelectedPatternID";
    private const string AutoModePowerKey = "AutoModePower";
    private const string IsBallAmountOverrideKey = "IsBallAmountOverride";
    private const string BallAmountOverrideKey = "BallAmountOverride";
    private const string IsLevelOverrideKey = "IsLevelOverride";
    private const string LevelOverrideKey = "LevelOverride";
    private const string IsColorOverrideKey = "IsColorOverride";
    private const string ColorOverrideKey = "ColorOverride";
    private const string ColorOverrideDropdownIndexKey = "ColorOverrideDropdownIndex";

    // ================================================
    // PUBLIC EVENTS
    // ================================================
    /// <summary>
    /// Raised with the amount added (a delta, not the new total) and whether to show it at once.
    /// </summary>
    public UnityAction<double, bool> OnCurrencyUpdate;

    // ================================================
    // GETTER/SETTERS
    // ================================================
    /// <summary>
    /// Kept as a round-trip string, since PlayerPrefs has no double.
    /// </summary>
    public double Currency
    {
        get => double.Parse(PlayerPrefs.GetString(CurrencyKey, "0"), CultureInfo.InvariantCulture);
        private set => PlayerPrefs.SetString(CurrencyKey, value.ToString("R", CultureInfo.InvariantCulture));
    }

    public int HeartCount
    {
        get => PlayerPrefs.GetInt(HeartCountKey, 0);
        set => PlayerPrefs.SetInt(HeartCountKey, value);
    }

    /// <summary>
    /// Zero-based index of the level being played.
    /// </summary>
    public int CurrentLevel
    {
        get => PlayerPrefs.GetInt(CurrentLevelKey, 0);
        set => PlayerPrefs.SetInt(CurrentLevelKey, value);
    }

    /// <summary>
    /// The level last lost; -1 until one is.
    /// </summary>
    public int LastPlayedLevel
    {
        get => PlayerPrefs.GetInt(LastPlayedLevelKey, -1);
        set => PlayerPrefs.SetInt(LastPlayedLevelKey, value);
    }

    /// <summary>
    /// -1 while nothing is selected, which makes the Default item the selected one.
    /// </summary>
    public int SelectedBallID
    {
        get => PlayerPrefs.GetInt(SelectedBallIDKey, -1);
        set => PlayerPrefs.SetInt(SelectedBallIDKey, value);
    }

    public int SelectedPatternID
    {
        get => PlayerPrefs.GetInt(SelectedPatternIDKey, -1);
        set => PlayerPrefs.SetInt(SelectedPatternIDKey, value);
    }

    public int AutoModePower
    {
        get => PlayerPrefs.GetInt(AutoModePowerKey, 0);
        set => PlayerPrefs.SetInt(AutoModePowerKey, value);
    }

    // ================================================
    // ADMIN OVERRIDES
    // ================================================
    public bool IsBallAmountOverride
    {
        get => PlayerPrefs.GetInt(IsBallAmountOverrideKey, 0) == 1;
        set => PlayerPrefs.SetInt(IsBallAmountOverrideKey, value ? 1 : 0);
    }

    /// <summary>
    /// Defaults to 3, the admin panel's minimum.
    /// </summary>
    public int BallAmountOverride
    {
        get => PlayerPrefs.GetInt(BallAmountOverrideKey, 3);
        set => PlayerPrefs.SetInt(BallAmountOverrideKey, value);
    }

    public bool IsLevelOverride
    {
        get => PlayerPrefs.GetInt(IsLevelOverrideKey, 0) == 1;
        set => PlayerPrefs.SetInt(IsLevelOverrideKey, value ? 1 : 0);
    }

    /// <summary>
    /// One-based level number; defaults to 1, the admin panel's minimum.
    /// </summary>
    public int LevelOverride
    {
        get => PlayerPrefs.GetInt(LevelOverrideKey, 1);
        set => PlayerPrefs.SetInt(LevelOverrideKey, value);
    }

    public bool IsColorOverride
    {
        get => PlayerPrefs.GetInt(IsColorOverrideKey, 0) == 1;
        set => PlayerPrefs.SetInt(IsColorOverrideKey, value ? 1 : 0);
    }

    /// <summary>
    /// Kept as JSON; null while none is stored. Each read gives a new copy.
    /// </summary>
    public ColorPalette ColorOverride
    {
        get
        {
            string json = PlayerPrefs.GetString(ColorOverrideKey, string.Empty);
            return string.IsNullOrEmpty(json) ? null : JsonUtility.FromJson<ColorPalette>(json);
        }
        set => PlayerPrefs.SetString(ColorOverrideKey, value != null ? JsonUtility.ToJson(value) : string.Empty);
    }

    public int ColorOverrideDropdownIndex
    {
        get => PlayerPrefs.GetInt(ColorOverrideDropdownIndexKey, 0);
        set => PlayerPrefs.SetInt(ColorOverrideDropdownIndexKey, value);
    }

    // ================================================
    // PUBLIC FUNCTIONS
    // ================================================
    /// <summary>
    /// A negative amount spends.
    /// </summary>
    public void AddCurrency(double amount, bool isInstant = true)
    {
        Currency += amount;
        OnCurrencyUpdate?.Invoke(amount, isInstant);
    }
}
