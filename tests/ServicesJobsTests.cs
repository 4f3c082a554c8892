/*
 * Exercises the game's services end to end inside a simulated engine: boot, GDPR consent, ads,
 * purchases, analytics, remote config, the review prompt, settings and sounds. Each flow test
 * boots through Boot, which sets the culture that picks the consent path. It then drives popups
 * and managers directly and checks the text they print, live scene objects, and private fields
 * read or written through Get and Set. The small helpers build UI objects, find live objects and
 * check the order or count of printed lines. The rules group checks single mechanisms in
 * isolation: interstitial timing, the purchase timeout, repeat purchases, the consent warning path
 * and the review cadence.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using GarnoNo;
using GarnoNo.Framework;
using GarnoNo.Framework.Ads;
using GarnoNo.Framework.Config;
using GarnoNo.Framework.GDPR;
using GarnoNo.Framework.IAP;
using GarnoNo.Haptic;
using GarnoNo.Popup;
using GarnoNo.Rating;
using TMPro;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

public class ServicesJobsTests : GameTest
{
    /// <summary>Boots the game under a culture (its region decides GDPR) and runs the first frame's Starts.</summary>
    private static string Boot(string region = "en-US")
    {
        // The culture has to be set before Scenes.Boot, because boot reads the region to decide
        // whether to ask for consent: "de-DE" opens the consent popup and holds back the ads SDK,
        // while "en-US" grants consent straight away.
        CultureInfo.CurrentCulture = new CultureInfo(region);
        return Printed(() =>
        {
            Scenes.Boot();
            // One Step runs the first frame, so the Start methods of the booted objects print
            // inside the capture and their output is part of the returned string.
            Engine.Step();
        });
    }

    /// <summary>
    /// This fails if first is missing (IndexOf gives -1) or comes after then. It also fails if then
    /// is missing, because the range 0..-1 is empty.
    /// </summary>
    private static void InOrder(string text, string first, string then) => Assert.InRange(text.IndexOf(first), 0, text.IndexOf(then));
    /// <summary>
    /// Splitting on the part gives one more piece than there are matches. For example, "a|b|c"
    /// split on "|" gives 3 pieces, so the count is 2.
    /// </summary>
    private static int Count(string text, string part) => text.Split(part).Length - 1;
    private static T Find<T>() where T : Object => Object.FindObjectOfType<T>();
    /// <summary>
    /// The Image is listed before the Button, so Ui adds it first and the button has a graphic to
    /// use.
    /// </summary>
    private static Button NewButton(string name, Vector3 scale) => Ui<Button>(name, scale, typeof(Image));

    private static T Ui<T>(string name, Vector3 scale, params Type[] types) where T : Component
    {
        // T is appended after the extra types, so components such as RectTransform, Image or
        // CanvasGroup are added before T and its Awake can find them.
        GameObject go = new GameObject(name, types.Append(typeof(T)).ToArray());
        go.transform.localScale = scale;
        return go.GetComponent<T>();
    }

    private static SettingsGroupUIHandler SettingsGroup(params Sprite[] sprites)
    {
        // Only the settings button starts at full scale; the other four start at zero scale, like
        // a closed group. The sprites are read by index: 0 and 1 are haptic on and off, 2 and 3
        // are sound on and off, so at least four must be passed.
        return Make<SettingsGroupUIHandler>(g => Set(g, "settingsButton", NewButton("Settings", Vector3.one), "hapticButton", NewButton("Haptic", Vector3.zero),
            "soundButton", NewButton("Sound", Vector3.zero), "restorePurchasesButton", NewButton("Restore", Vector3.zero), "consentButton", NewButton("Consent", Vector3.zero),
            "hapticOn", sprites[0], "hapticOff", sprites[1], "soundOn", sprites[2], "soundOff", sprites[3]));
    }

    // ================================================
    // JOBS
    // ================================================
    [Fact]
    public void StartUp_BootThenMainMenuStart_StartsIapRemoteConfigThenConsentAdsAndAnalyticsOnce()
    {
        string boot = Boot();

        foreach (string started in new[] { "[Firebase] Remote config defaults", "[UnityIAP] Store initialized", "RubyGDPRService",
            "[MoPub] SDK initialized", "[MoPub] banner banner shown", "[Facebook] Initialized", "[Adjust] Started", "[Adjust] event ykh2f3" })
            Assert.Contains(started, boot);
        // The ads SDK only starts after the consent service has run.
        InOrder(boot, "RubyGDPRService", "[MoPub] SDK initialized");
        Assert.True(RubyFramework.HasGDPRConsent());
        // A later OnGameLoad prints nothing, which shows the start jobs ran once at boot and are
        // not repeated.
        Assert.Equal("", Printed(RubyFramework.OnGameLoad));
        Assert.Equal(0, Debug.ErrorCount);
    }

    [Fact]
    public void GdprConsent_InGermanyWithNoAnswer_IntroPageOpensOkGrantsBothBannersFollowAndLinkOpensPolicy()
    {
        // A German player with no stored answer gets the consent popup, and the ads SDK does not
        // start during boot.
        string boot = Boot("de-DE");
        CustomConsentDialogPopup popup = Find<CustomConsentDialogPopup>();
        List<(bool, bool)> updates = new List<(bool, bool)>();
        RubyFramework.OnGDPRUpdate += (ads, analytics) => updates.Add((ads, analytics));
        ConsentBannerHandler banner = Ui<ConsentBannerHandler>("Banner", Vector3.one, typeof(RectTransform), typeof(CanvasGroup));
        UIConsentBannerMoveHandler moved = Ui<UIConsentBannerMoveHandler>("Moved", Vector3.one, typeof(RectTransform));
        // A sizeDifference of 50 is the amount the sized handler's offsetMax.y rises once the
        // consent banner hides (see the assertion after OK).
        UIConsentBannerSizeHandler sized = Set(Ui<UIConsentBannerSizeHandler>("Sized", Vector3.one, typeof(RectTransform)), "sizeDifference", 50f);
        // 0.3 s lets the popup's page transition and the banner layout handlers settle before
        // their positions are read.
        Engine.Tick(0.3f);

        Assert.Same(Get(popup, "introPage"), Get(popup, "currentPage"));
        Assert.DoesNotContain("[MoPub] SDK initialized", boot);
        Assert.True(banner.gameObject.activeSelf);
        Assert.Equal(new Vector2(0f, 90f), banner.rectTransform.anchoredPosition);
        Assert.Equal(new Vector2(0f, -70f), moved.rectTransform.anchoredPosition);
        Assert.Equal(0f, sized.rectTransform.offsetMax.y);

        TextMeshProUGUI text = ((Component)Get(popup, "introPage")).GetComponentInChildren<TextMeshProUGUI>();
        Rect rect = text.rectTransform.rect;
        // The pointer is placed just inside the right edge of the intro text, at its vertical
        // centre, and converted to world space. The link handler is called with a null event, so
        // it works out which link was clicked from this mouse position.
        Input.SetMousePosition(text.transform.TransformPoint(new Vector3(rect.xMax - 0.1f, rect.center.y)));
        Assert.Contains("InAppBrowser.OpenURL: http://studio.example/privacypolicy.html", Printed(() => text.GetComponent<CustomConsentDialogLinkHandler>().OnPointerClick(null)));

        Assert.False(RubyFramework.HasInterstitial());
        Scenes.FrameworkSettings.AdUnitDetails.InterstitialAdUnit = "";
        string ok = Printed(popup.IntroOKButtonPressed);
        // Pressing OK on the intro page grants ads and analytics together, as a single update
        // event.
        Assert.Equal(new[] { (true, true) }, updates);
        Assert.Contains("[MoPub] SDK initialized", ok);
        Assert.Contains("[MoPub] banner banner shown", ok);
        Assert.True(RubyFramework.HasGDPRConsent());
        // Once consent is given, the consent banner hides, the moved element returns to zero and
        // the sized element gains its 50.
        Assert.False(banner.gameObject.activeSelf);
        Assert.Equal(Vector2.zero, moved.rectTransform.anchoredPosition);
        Assert.Equal(50f, sized.rectTransform.offsetMax.y);
    }

    [Fact]
    public void Ads_AfterStart_InterstitialHonoursConditionsOnceRewardedPaysOnlyOnRewardAndFailedLoadsBackOff()
    {
        Boot();
        // The Button on the RewardedVideoDisabler shows, through interactable, whether a rewarded
        // video is ready.
        Button video = Make<RewardedVideoDisabler>().GetComponent<Button>();
        List<string> calls = new List<string>();
        List<bool> rewards = new List<bool>();

        string shown = Printed(() =>
        {
            // Boot was less than 10 s ago, so the first-ad wait blocks this call. Its callback
            // still runs, which shows callbacks fire whether or not an ad is shown.
            RubyFramework.ShowInterstitial(() => calls.Add("too early"));
            Engine.Tick(10f);
            RubyFramework.ShowInterstitial(() => calls.Add("shown"));
            // Called right after a shown interstitial, this one is blocked by the interval and
            // counts as too soon.
            RubyFramework.ShowInterstitial(() => calls.Add("too soon"));
            RubyFramework.ShowBanner();
            // From here on, loads fail. The first rewarded call still plays the video that loaded
            // earlier and pays true. The second finds nothing loaded and reports false.
            MoPubAndroid.FailLoads = true;
            RubyFramework.ShowRewardedVideo(rewards.Add);
            RubyFramework.ShowRewardedVideo(rewards.Add);
            // Over 7.1 s the failed loads retry with a growing delay: four failures are logged,
            // and the last one schedules a retry in 4 s.
            Engine.Tick(7.1f);
        });
        Assert.Equal(new[] { "too early", "shown", "too soon" }, calls);
        Assert.Equal(1, Count(shown, "[MoPub] interstitial interstitial shown"));
        Assert.Equal(0, Count(shown, "[MoPub] banner banner shown"));
        Assert.Equal(new[] { true, false }, rewards);
        Assert.Equal(4, Count(shown, "rewarded video rewarded failed to load"));
        Assert.Contains("RewardedVideoAd: Retrying in 4s", shown);
        Assert.False(video.interactable);

        MoPubAndroid.FailLoads = false;
        // 8 s is longer than the pending 4 s retry, so the load now succeeds and the button is
        // enabled again.
        Engine.Tick(8f);
        Assert.True(video.interactable);
        // With a null callback the video goes through the activity path, which prints showVideo.
        // With a callback it goes through the service, which does not.
        string activity = Printed(() => RubyFramework.ShowRewardedVideo(null)), service = Printed(() => RubyFramework.ShowRewardedVideo(rewards.Add));
        Assert.Contains("showVideo", activity);
        Assert.DoesNotContain("[MoPub] rewarded video", activity);
        Assert.DoesNotContain("showVideo", service);
    }

    [Fact]
    public void Purchases_UnpaidThenApprovedPremium_LoadingClosesFailureLoggedRewardTrackedAndMarketGreysOut()
    {
        Boot();
        // The market's serialized fields are filled by name, because the component reads them in
        // Init.
        PopupIapMarket market = Make<PopupIapMarket>(m => Set(m, "noAdsButton", NewButton("NoAds", Vector3.one), "premiumPackButton", NewButton("Premium", Vector3.one),
            "noAdsPriceText", Ui<TextMeshProUGUI>("NoAdsPrice", Vector3.one), "hearts10PriceText", Ui<TextMeshProUGUI>("HeartsPrice", Vector3.one),
            "premiumBuyNowText", Ui<TextMeshProUGUI>("BuyNow", Vector3.one), "premiumPriceText", Ui<TextMeshProUGUI>("PremiumPrice", Vector3.one),
            "premiumBeforePriceText", Ui<TextMeshProUGUI>("Before", Vector3.one), "buyButtonAnimation", Ui<DG.Tweening.DOTweenAnimation>("Buy", Vector3.one)));
        // The RemoveAdsButton gets a Button so the test can check that a premium purchase greys it
        // out.
        Button removeAds = Make<RemoveAdsButton>(r => r.gameObject.AddComponent<Button>()).GetComponent<Button>();
        market.Init();
        Engine.Step();
        string Text(string field) => ((TMP_Text)Get(market, field)).text;
        // The fourth text is the premium "before" price, shown struck through with a TMP <s> tag.
        Assert.Equal(new[] { "$2.99", "$0.99", "$4.99", "$<s>18.46" }, new[] { Text("noAdsPriceText"), Text("hearts10PriceText"), Text("premiumPriceText"), Text("premiumBeforePriceText") });

        bool loadingWhileWaiting = false;
        // The new handler is combined before the existing one, so it runs first. It records
        // whether the loading popup is still alive when the failure arrives, before any handler
        // closes it. Find returns a UnityEngine.Object, which converts to true only while that
        // object exists.
        RubyFramework.OnPurchaseFailure = (Action<string, PurchaseFailureReason>)((id, reason) => loadingWhileWaiting = Find<PopupLoading>()) + RubyFramework.OnPurchaseFailure;
        string unpaid = Printed(market.OnHeartsButtonClick);
        Assert.True(loadingWhileWaiting);
        Assert.Contains("[UnityIAP] Purchase of com.garnono.pixelshot.hearts10 not paid", unpaid);
        Assert.Contains("Purchase of product ID: com.garnono.pixelshot.hearts10 failsed because: UserCancelled", unpaid);
        Assert.Null(Find<PopupLoading>());

        List<PurchaseTypes> completed = new List<PurchaseTypes>();
        PurchaseManager.Instance.OnPurchaseComplete += completed.Add;
        double rubies = UserDataManager.Instance.Currency;
        // Only the next purchase is paid. Without this call the simulated store leaves the
        // purchase unpaid and reports UserCancelled, as in the hearts purchase above.
        StandardPurchasingModule.ApproveNextPurchase();
        string paid = Printed(market.OnPremiumBuyButtonClick);
        // The premium pack gives 1000 currency and brings the heart count to 20.
        Assert.Equal(rubies + 1000, UserDataManager.Instance.Currency);
        Assert.Equal(20, UserDataManager.Instance.HeartCount);
        Assert.Contains(PurchaseTypes.PremiumPack, completed);
        Assert.True(RubyFramework.IsPremium());
        Assert.Contains("[MoPub] banner banner destroyed", paid);
        // The revenue event is sent only after the purchase has been verified.
        InOrder(paid, "Verifying purchase of com.garnono.pixelshot.bundlepack", "[Adjust] event tb573z, revenue");
        Assert.Null(Find<PopupLoading>());
        Assert.Equal(new[] { "PURCHASED", "PURCHASED" }, new[] { Text("noAdsPriceText"), Text("premiumBuyNowText") });
        Assert.False(((Button)Get(market, "premiumPackButton")).interactable || removeAds.interactable);
        Assert.Contains("User is premium, not displaying banner", Printed(RubyFramework.ShowBanner));
        Assert.Contains("Restore purchases is not supported on this platform.", Printed(RubyFramework.RestorePurchases));
    }

    [Fact]
    public void AnalyticsAndRemoteConfig_EventsGatedOnAnalyticsConsentAndDefaultsServed()
    {
        // A German player who answered before: ads allowed, analytics refused.
        PlayerPrefs.SetInt("ShouldAskForConsent", 0);
        // With ads consent stored and the ask flag cleared, boot asks nothing and starts with ads
        // allowed but analytics refused.
        PlayerPrefs.SetInt("AdsConsent", 1);
        Boot("de-DE");
        // 10 s covers the first-ad wait, so the interstitial below can show.
        Engine.Tick(10f);
        void Purchase() { StandardPurchasingModule.ApproveNextPurchase(); PurchaseManager.Purchase(PurchaseTypes.Hearts10); }

        string refused = Printed(() => { RubyFramework.TrackCustomEvent("abc123"); RubyFramework.ShowInterstitial(); Purchase(); });
        Assert.Contains("[MoPub] interstitial interstitial shown", refused);
        Assert.DoesNotContain("[Facebook] LogAppEvent", refused);
        // With analytics refused the ad still shows, but no analytics or attribution events are
        // sent for the custom event, the ad or the purchase.
        Assert.DoesNotContain("[Adjust]", refused);

        RubyFramework.ShowGDPRPopup();
        CustomConsentDialogPopup popup = Find<CustomConsentDialogPopup>();
        // This turns on the analytics checkbox on the reopened popup. Accepting then stores
        // consent for both ads and analytics.
        popup.AnalyticsCheckboxChange(true);
        popup.SettingsAcceptButtonPressed();
        // 25.1 s is more than the 25 s ads interval from remote config, so the second interstitial
        // is not blocked.
        Engine.Tick(25.1f);
        string given = Printed(() => { RubyFramework.TrackCustomEvent("abc123"); RubyFramework.ShowInterstitial(); Purchase(); });
        foreach (string sent in new[] { "[Adjust] event abc123", "[Facebook] LogAppEvent interstitial_shown", "[Adjust] event 7bkact" })
            Assert.Contains(sent, given);
        InOrder(given, "Verifying purchase of com.garnono.pixelshot.hearts10", "[Adjust] event ww5ftm, revenue");

        RubyRemoteConfig remote = RubyServices.GetService<RubyRemoteConfig>();
        // These are the remote-config defaults: a 25 s ads interval, 3 games between ads and a 10
        // s first-ad wait. The other tests' timings depend on these values.
        Assert.Equal(new[] { 25, 3, 10, 1 }, new[] { remote.GetAdsInterval(), remote.GetMaxGamesBetweenAds(), remote.GetMaxSecondsForFirstAd(), Scenes.Framework.GetPinataGameplay() });
    }

    [Fact]
    public void ReviewPrompt_FifthCall_ShowsRatingWhoseOkOpensStoreAndStopsTheNag()
    {
        Boot();
        // The first four calls show nothing; the fifth opens the rating popup.
        for (int i = 0; i < 4; i++)
            ReviewManager.CheckAndShowReviewNag("");
        Assert.Null(Find<PopupRating>());
        ReviewManager.CheckAndShowReviewNag("");
        PopupRating popup = Find<PopupRating>();

        Assert.Contains("OpenURL: market://details?id=" + Application.identifier, Printed(popup.OnOkPressed));
        Assert.Null(Find<PopupRating>());
        // After OK has sent the player to the store, even twenty more calls never open the prompt
        // again.
        for (int i = 0; i < 20; i++)
            ReviewManager.CheckAndShowReviewNag("");
        Assert.Null(Find<PopupRating>());
    }

    [Fact]
    public void Settings_SoundHapticAndFanOut_TogglePersistedStateSpritesAndButtons()
    {
        Boot();
        SettingsHandler settings = Find<SettingsHandler>();
        Image sound = (Image)Get(settings, "soundButtonImage"), haptic = (Image)Get(settings, "hapticButtonImage");
        // The settings tap fans the sound and haptic buttons out over 0.3 s.
        settings.OnSettingsButtonTap();
        Engine.Tick(0.3f);
        Assert.True(sound.gameObject.activeSelf && haptic.gameObject.activeSelf);
        Assert.Equal(Vector3.one, sound.transform.localScale);

        settings.OnSoundButtonTap();
        settings.OnHapticButtonTap();
        // Muting sets the listener volume to 0 and stores 1 under soundSetting, and both buttons
        // switch to their off sprites.
        Assert.True(SoundManager.Mute && RubyHapticManager.IsDisabled);
        Assert.Equal(0f, AudioListener.volume);
        Assert.Equal(1, PlayerPrefs.GetInt("soundSetting"));
        Assert.Same(Get(settings, "soundOffSprite"), sound.sprite);
        Assert.Same(Get(settings, "hapticOffSprite"), haptic.sprite);
        settings.OnSettingsButtonTap();
        Engine.Tick(0.3f);
        Assert.False(sound.gameObject.activeSelf || haptic.gameObject.activeSelf);
        // Open, then start closing and interrupt it after 0.1 s, then tap again. Reversing
        // mid-close leaves both buttons open.
        settings.OnSettingsButtonTap();
        Engine.Tick(0.3f);
        settings.OnSettingsButtonTap();
        Engine.Tick(0.1f);
        settings.OnSettingsButtonTap();
        Engine.Tick(0.3f);
        Assert.True(sound.gameObject.activeSelf && haptic.gameObject.activeSelf);

        Sprite[] sprites = { Scenes.Icon(), Scenes.Icon(), Scenes.Icon(), Scenes.Icon() };
        SettingsGroupUIHandler group = SettingsGroup(sprites);
        Engine.Step();
        Button Button(string field) => (Button)Get(group, field);
        // Under "en-US" no consent is asked, so the group's consent button stays hidden.
        Assert.False(Button("consentButton").gameObject.activeSelf);
        // Haptics were disabled earlier in this test, so the new group starts on the haptic-off
        // sprite, sprites[1].
        Assert.Same(sprites[1], Button("hapticButton").image.sprite);
        group.OnSettingsButtonClick();
        // The second click comes before the opening animation has run and does not close the
        // group: after 0.4 s it is open.
        group.OnSettingsButtonClick();
        Engine.Tick(0.4f);
        Assert.True(Button("soundButton").interactable);
        Assert.Equal(Vector3.one, Button("restorePurchasesButton").transform.localScale);
        group.OnSoundButtonClick();
        group.OnHapticButtonClick();
        // The group's toggles undo the earlier mute and haptic disable. The volume returns to 1
        // and the sound button shows the on sprite, sprites[2].
        Assert.False(SoundManager.Mute || RubyHapticManager.IsDisabled);
        Assert.Equal(1f, AudioListener.volume);
        Assert.Same(sprites[2], Button("soundButton").image.sprite);
        Assert.Contains("Restore purchases is not supported on this platform.", Printed(group.OnRestorePurchasesButtonClick));
        // Closing makes the buttons non-interactable and shrinks them back to zero scale.
        group.OnSettingsButtonClick();
        Engine.Tick(0.4f);
        Assert.False(Button("soundButton").interactable);
        Assert.Equal(Vector3.zero, Button("hapticButton").transform.localScale);
    }

    [Fact]
    public void Sounds_PlaySoundAndButtonClick_PooledRepeatsWithinLimitDroppedAndOnlyInteractableButtonsClick()
    {
        Boot();
        // Each play returns a pooled SoundObject whose clip is named after the AudioTypes value.
        SoundObject first = SoundManager.PlaySound(AudioTypes.ButtonClick);
        Assert.True(first.gameObject.activeSelf);
        Assert.Equal(AudioTypes.ButtonClick.ToString(), first.Clip.name);
        // Playing the same type again at once is dropped and returns null.
        Assert.Null(SoundManager.PlaySound(AudioTypes.ButtonClick));
        // After 0.5 s the clip has ended and its object is deactivated. The next play reuses that
        // same object.
        Engine.Tick(0.5f);
        Assert.False(first.gameObject.activeSelf);
        Assert.Same(first, SoundManager.PlaySound(AudioTypes.ButtonClick));

        ButtonClickSoundHandler click = Ui<ButtonClickSoundHandler>("Click", Vector3.one, typeof(Button));
        Engine.Tick(0.1f);
        click.OnPointerDown(null);
        Assert.Null(SoundManager.PlaySound(AudioTypes.ButtonClick));
        Engine.Tick(0.1f);
        click.GetComponent<Button>().interactable = false;
        // A non-interactable button's pointer-down plays nothing, so a direct play right after it
        // still succeeds.
        click.OnPointerDown(null);
        Assert.NotNull(SoundManager.PlaySound(AudioTypes.ButtonClick));
    }

    // ================================================
    // RULES
    // ================================================
    [Fact]
    public void InterstitialConditions_FirstWaitIntervalRewardedDelayAndGames_DecideWhetherAnAdMayShow()
    {
        // The conditions read their timings from the remote-config service, so it is registered
        // here without a boot.
        RubyServices.AddService(new RubyRemoteConfig());
        InterstitialAdDisplayConditions first = new InterstitialAdDisplayConditions(), later = new InterstitialAdDisplayConditions();
        // The first-ad wait is 10 s: at 9.9 s the ad is refused, and at 11.9 s it is allowed.
        Engine.Tick(9.9f);
        Assert.False(first.AreConditionsMet());
        Engine.Tick(2f);
        Assert.True(first.AreConditionsMet());
        Assert.False(later.AreConditionsMet());

        // After an interstitial, three games alone are not enough while the 25 s interval is still
        // running.
        first.InterstitialDisplayed();
        for (int i = 0; i < 3; i++)
            first.GamePlayed();
        Assert.False(first.AreConditionsMet());
        first.InterstitialDisplayed();
        Engine.Tick(25.1f);
        Assert.True(first.AreConditionsMet());
        // A rewarded video that was shown (true) blocks the next interstitial. Three more games
        // then allow it again, matching the limit of 3 games between ads.
        first.RewardedVideoDisplayed(true);
        first.RewardedVideoDisplayed(false);
        Assert.False(first.AreConditionsMet());
        for (int i = 0; i < 3; i++)
            first.GamePlayed();
        Assert.True(first.AreConditionsMet());
    }

    [Fact]
    public void Purchase_StoreNeverAnswers_LoadingPopupClosesAfterThirtySeconds()
    {
        Boot();
        // Marking the store listener uninitialized means the purchase never gets an answer. The
        // loading popup closes on its 30 s timeout: it is still there at 29.5 s and gone at 30.5
        // s.
        Set(Get(RubyServices.GetService<RubyIAPService>(), "storeListener"), "isInitialized", false);
        PurchaseManager.Purchase(PurchaseTypes.NoAds);
        Engine.Tick(29.5f);
        Assert.NotNull(Find<PopupLoading>());
        Engine.Tick(1f);
        Assert.Null(Find<PopupLoading>());
        Assert.False(RubyFramework.IsPremium());
    }

    [Fact]
    public void Purchase_PremiumTwiceHeartsTwice_PremiumRewardedOnceHeartsEachTime()
    {
        Boot();
        double rubies = UserDataManager.Instance.Currency;
        foreach (PurchaseTypes type in new[] { PurchaseTypes.PremiumPack, PurchaseTypes.PremiumPack, PurchaseTypes.Hearts10, PurchaseTypes.Hearts10 })
        {
            StandardPurchasingModule.ApproveNextPurchase();
            PurchaseManager.Purchase(type);
        }
        // The currency rose by 1000 only once, so the second premium pack paid nothing. A heart
        // count of 40 means both heart packs were credited on top of the premium hearts.
        Assert.Equal(rubies + 1000, UserDataManager.Instance.Currency);
        Assert.Equal(40, UserDataManager.Instance.HeartCount);
        Assert.Equal(0, Debug.ErrorCount);
    }

    [Fact]
    public void Consent_InGermanyNextNextThenAcceptWithOneRefused_ShowsWarningClosesWithThatConsentAndSettingsReopenIt()
    {
        Boot("de-DE");
        CustomConsentDialogPopup popup = Find<CustomConsentDialogPopup>();
        List<(bool, bool)> updates = new List<(bool, bool)>();
        RubyFramework.OnGDPRUpdate += (ads, analytics) => updates.Add((ads, analytics));
        // Intro, then details, then settings. Each page change waits 0.3 s for the transition.
        popup.IntroNextButtonPressed();
        Engine.Tick(0.3f);
        popup.DetailNextButtonPressed();
        Engine.Tick(0.3f);
        Assert.Same(Get(popup, "settingsPage"), Get(popup, "currentPage"));
        popup.AdsCheckboxChange(false);
        popup.AnalyticsCheckboxChange(true);
        // Checkbox changes are written to PlayerPrefs at once, before anything is accepted.
        Assert.Equal(new[] { 0, 1 }, new[] { PlayerPrefs.GetInt("AdsConsent"), PlayerPrefs.GetInt("AnalyticsConsent") });
        popup.SettingsAcceptButtonPressed();
        Engine.Tick(0.3f);
        // Accepting with ads refused goes to the warning page. No update fires until the player
        // confirms it.
        Assert.Same(Get(popup, "warningPage"), Get(popup, "currentPage"));
        Assert.Empty(updates);

        Assert.Contains("[MoPub] consent revoked", Printed(popup.WarningIUnderstandButtonPressed));
        Assert.Equal(new[] { (false, true) }, updates);
        Assert.False(RubyFramework.HasAdsConsent());
        SettingsGroupUIHandler group = SettingsGroup(Scenes.Icon(), Scenes.Icon(), Scenes.Icon(), Scenes.Icon());
        Engine.Step();
        // In a consent region the group shows the consent button. Clicking it reopens the popup
        // straight on the settings page.
        Assert.True(((Button)Get(group, "consentButton")).gameObject.activeSelf);
        group.OnConsentButtonClick();
        Engine.Tick(0.3f);
        popup = Find<CustomConsentDialogPopup>();
        Assert.Same(Get(popup, "settingsPage"), Get(popup, "currentPage"));

        // The next launch keeps the answer and asks nothing.
        Object.DestroyImmediate(Scenes.Framework.gameObject);
        // Destroying the framework object and booting again acts as the next launch. The stored
        // answer is used, no popup opens and a no-consent line is logged.
        Assert.Contains("User is not giving consent", Boot("de-DE"));
        Assert.Null(Find<CustomConsentDialogPopup>());
        Assert.False(RubyFramework.HasAdsConsent());
        Assert.True(RubyFramework.HasAnalyticsConsent());
    }

    [Fact]
    public void ReviewNag_AfterFirstPrompt_EveryTenthCallAndRefusedShowsCountTowardsTheNext()
    {
        Boot();
        for (int i = 0; i < 5; i++)
            ReviewManager.CheckAndShowReviewNag("");
        // Refusing the first prompt starts the count towards the next one.
        Find<PopupRating>().OnNoThanksPressed();
        for (int i = 0; i < 9; i++)
            ReviewManager.CheckAndShowReviewNag("");
        Assert.Null(Find<PopupRating>());
        // This tenth call, passed false, opens nothing. The call after it opens the prompt.
        ReviewManager.CheckAndShowReviewNag("", false);
        Assert.Null(Find<PopupRating>());
        ReviewManager.CheckAndShowReviewNag("");
        Assert.NotNull(Find<PopupRating>());
    }
}
