// Stand-in for the MoPub Unity SDK's Android API (MoPubAndroid): initialises at once and every request fills at once.
using System;
using System.Collections.Generic;

/// <summary>
/// The native SDK, played out in process: events go out through MoPubManager as soon as a call
/// asks for them. FailLoads is not in MoPub's API: tests set it to make every ad request fail.
/// </summary>
public class MoPubAndroid : MoPubBase
{
    /// <summary>Banner height in pixels: 50 dp on a 1080 x 1920 (xxhdpi) screen.</summary>
    private const float BannerHeight = 150f;
    private const string NoFill = "No fill";

    public static bool FailLoads;

    private static readonly HashSet<string> _readyInterstitials = new HashSet<string>();
    private static readonly HashSet<string> _readyRewardedVideos = new HashSet<string>();

    public static class PartnerApi
    {
        public static void GrantConsent()
        {
            Log("consent granted");
        }

        public static void RevokeConsent()
        {
            Log("consent revoked");
        }
    }

    static MoPubAndroid()
    {
        UnityEngine.Engine.Resetting += Reset;
    }

    /// <summary>
    /// On Engine.Reset: no ad loaded, loads succeed again.
    /// </summary>
    private static void Reset()
    {
        FailLoads = false;
        _readyInterstitials.Clear();
        _readyRewardedVideos.Clear();
    }

    public static void InitializeSdk(SdkConfiguration sdkConfiguration)
    {
        var networks = new List<string>();
        foreach (var network in sdkConfiguration.MediatedNetworks ?? new MediatedNetwork[0])
        {
            networks.Add(network.AdapterConfigurationClassName);
        }
        Log("SDK initialized with ad unit " + sdkConfiguration.AdUnitId + ", networks: " + string.Join(", ", networks));
        MoPubManager.SdkInitialized(sdkConfiguration.AdUnitId);
    }

    public static void LoadRewardedVideoPluginsForAdUnits(string[] adUnitIds)
    {
        Log("rewarded video plugins for " + string.Join(", ", adUnitIds));
    }

    public static void LoadInterstitialPluginsForAdUnits(string[] adUnitIds)
    {
        Log("interstitial plugins for " + string.Join(", ", adUnitIds));
    }

    public static void LoadBannerPluginsForAdUnits(string[] adUnitIds)
    {
        Log("banner plugins for " + string.Join(", ", adUnitIds));
    }

    // ================================================
    // BANNERS
    // ================================================
    public static void CreateBanner(string adUnitId, AdPosition position)
    {
        Log("banner " + adUnitId + " created at " + position);
        if (FailLoads)
        {
            MoPubManager.AdFailed(adUnitId, NoFill);
            return;
        }
        MoPubManager.AdLoaded(adUnitId, BannerHeight);
    }

    public static void ShowBanner(string adUnitId, bool shouldShow)
    {
        Log("banner " + adUnitId + (shouldShow ? " shown" : " hidden"));
    }

    public static void DestroyBanner(string adUnitId)
    {
        Log("banner " + adUnitId + " destroyed");
    }

    // ================================================
    // INTERSTITIALS
    // ================================================
    public static void RequestInterstitialAd(string adUnitId, string keywords = "", string userDataKeywords = "")
    {
        Request("interstitial", adUnitId, _readyInterstitials, MoPubManager.InterstitialLoaded, MoPubManager.InterstitialFailed);
    }

    public static bool IsInterstitialReady(string adUnitId)
    {
        return _readyInterstitials.Contains(adUnitId);
    }

    /// <summary>
    /// A loaded interstitial is shown and dismissed at once; an unloaded one shows nothing.
    /// </summary>
    public static void ShowInterstitialAd(string adUnitId)
    {
        if (!_readyInterstitials.Remove(adUnitId))
        {
            Log("interstitial " + adUnitId + " is not ready");
            return;
        }
        Log("interstitial " + adUnitId + " shown");
        MoPubManager.InterstitialShown(adUnitId);
        Log("interstitial " + adUnitId + " dismissed");
        MoPubManager.InterstitialDismissed(adUnitId);
    }

    // ================================================
    // REWARDED VIDEOS
    // ================================================
    public static void RequestRewardedVideo(string adUnitId, List<LocalMediationSetting> mediationSettings = null,
        string keywords = null, string userDataKeywords = null,
        double latitude = LatLongSentinel, double longitude = LatLongSentinel, string customerId = null)
    {
        Request("rewarded video", adUnitId, _readyRewardedVideos, MoPubManager.RewardedVideoLoaded, MoPubManager.RewardedVideoFailed);
    }

    public static bool HasRewardedVideo(string adUnitId)
    {
        return _readyRewardedVideos.Contains(adUnitId);
    }

    /// <summary>
    /// A loaded video plays to its end at once: shown, reward received, closed. An unloaded one
    /// fails to play.
    /// </summary>
    public static void ShowRewardedVideo(string adUnitId, string customData = null)
    {
        if (!_readyRewardedVideos.Remove(adUnitId))
        {
            Log("rewarded video " + adUnitId + " failed to play: not loaded");
            MoPubManager.RewardedVideoFailedToPlay(adUnitId, "No ad loaded");
            return;
        }
        Log("rewarded video " + adUnitId + " shown, reward received, closed");
        MoPubManager.RewardedVideoShown(adUnitId);
        MoPubManager.RewardedVideoReceivedReward(adUnitId, string.Empty, 0f);
        MoPubManager.RewardedVideoClosed(adUnitId);
    }

    /// <summary>
    /// Answers a full-screen ad request at once: it loads (ready to show) unless FailLoads is set.
    /// </summary>
    private static void Request(string adType, string adUnitId, HashSet<string> ready, Action<string> loaded, Action<string, string> failed)
    {
        if (FailLoads)
        {
            Log(adType + " " + adUnitId + " failed to load");
            failed(adUnitId, NoFill);
            return;
        }
        Log(adType + " " + adUnitId + " loaded");
        ready.Add(adUnitId);
        loaded(adUnitId);
    }

    private static void Log(string message)
    {
        Console.WriteLine("[MoPub] " + message);
    }
}
