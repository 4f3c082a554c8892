// Stand-in for the MoPub Unity SDK's MoPubManager, whose static events carry the native SDK's callbacks.
using System;

/// <summary>
/// Unlike MoPub's MoPubManager, a MonoBehaviour whose events are raised from messages the native
/// SDK sends, this class raises them through the internal methods below, which MoPubAndroid calls
/// directly inside its own calls.
/// </summary>
public class MoPubManager
{
    public static event Action<string> OnSdkInitializedEvent;

    // Banners
    public static event Action<string, float> OnAdLoadedEvent;
    public static event Action<string, string> OnAdFailedEvent;
    /// <summary>
    /// The clicked, expired and leaving-application events have no raising method here, so they
    /// never fire, unlike in MoPub.
    /// </summary>
    public static event Action<string> OnAdClickedEvent;

    // Interstitials
    public static event Action<string> OnInterstitialLoadedEvent;
    public static event Action<string, string> OnInterstitialFailedEvent;
    public static event Action<string> OnInterstitialShownEvent;
    public static event Action<string> OnInterstitialClickedEvent;
    public static event Action<string> OnInterstitialDismissedEvent;
    public static event Action<string> OnInterstitialExpiredEvent;

    // Rewarded videos
    public static event Action<string> OnRewardedVideoLoadedEvent;
    public static event Action<string, string> OnRewardedVideoFailedEvent;
    public static event Action<string> OnRewardedVideoExpiredEvent;
    public static event Action<string> OnRewardedVideoShownEvent;
    public static event Action<string> OnRewardedVideoClickedEvent;
    public static event Action<string, string> OnRewardedVideoFailedToPlayEvent;
    public static event Action<string, string, float> OnRewardedVideoReceivedRewardEvent;
    public static event Action<string> OnRewardedVideoClosedEvent;
    public static event Action<string> OnRewardedVideoLeavingApplicationEvent;

    static MoPubManager()
    {
        UnityEngine.Engine.Resetting += Reset;
    }

    /// <summary>
    /// On Engine.Reset: drops every subscriber, as a fresh app start would.
    /// </summary>
    private static void Reset()
    {
        OnSdkInitializedEvent = null;
        OnAdLoadedEvent = null;
        OnAdFailedEvent = null;
        OnAdClickedEvent = null;
        OnInterstitialLoadedEvent = null;
        OnInterstitialFailedEvent = null;
        OnInterstitialShownEvent = null;
        OnInterstitialClickedEvent = null;
        OnInterstitialDismissedEvent = null;
        OnInterstitialExpiredEvent = null;
        OnRewardedVideoLoadedEvent = null;
        OnRewardedVideoFailedEvent = null;
        OnRewardedVideoExpiredEvent = null;
        OnRewardedVideoShownEvent = null;
        OnRewardedVideoClickedEvent = null;
        OnRewardedVideoFailedToPlayEvent = null;
        OnRewardedVideoReceivedRewardEvent = null;
        OnRewardedVideoClosedEvent = null;
        OnRewardedVideoLeavingApplicationEvent = null;
    }

    internal static void SdkInitialized(string adUnitId) => OnSdkInitializedEvent?.Invoke(adUnitId);

    internal static void AdLoaded(string adUnitId, float height) => OnAdLoadedEvent?.Invoke(adUnitId, height);
    internal static void AdFailed(string adUnitId, string error) => OnAdFailedEvent?.Invoke(adUnitId, error);

    internal static void InterstitialLoaded(string adUnitId) => OnInterstitialLoadedEvent?.Invoke(adUnitId);
    internal static void InterstitialFailed(string adUnitId, string error) => OnInterstitialFailedEvent?.Invoke(adUnitId, error);
    internal static void InterstitialShown(string adUnitId) => OnInterstitialShownEvent?.Invoke(adUnitId);
    internal static void InterstitialDismissed(string adUnitId) => OnInterstitialDismissedEvent?.Invoke(adUnitId);

    internal static void RewardedVideoLoaded(string adUnitId) => OnRewardedVideoLoadedEvent?.Invoke(adUnitId);
    internal static void RewardedVideoFailed(string adUnitId, string error) => OnRewardedVideoFailedEvent?.Invoke(adUnitId, error);
    internal static void RewardedVideoShown(string adUnitId) => OnRewardedVideoShownEvent?.Invoke(adUnitId);
    internal static void RewardedVideoFailedToPlay(string adUnitId, string error) => OnRewardedVideoFailedToPlayEvent?.Invoke(adUnitId, error);
    internal static void RewardedVideoReceivedReward(string adUnitId, string label, float amount) => OnRewardedVideoReceivedRewardEvent?.Invoke(adUnitId, label, amount);
    internal static void RewardedVideoClosed(string adUnitId) => OnRewardedVideoClosedEvent?.Invoke(adUnitId);
}
