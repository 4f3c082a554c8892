/*
 * Integration tests that drive the market, reward, ad-video and purchase flows through a booted
 * scene. Each test boots, acts through the same taps and SendMessage calls a player or plugin
 * would make, then asserts on the shared singletons (MarketManager, UserDataManager,
 * RewardManager, GameManager) and on the Scenes assets, whose states change during the test. An ad
 * result arrives through Video, and what it grants depends on framework.game, the AdMode left by
 * the last watch tap or assigned directly. Engine.Tick advances time so animations and timed
 * payouts run. Most tests end by checking Debug.ErrorCount, which counts the errors logged during
 * the test.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using GarnoNo;
using GarnoNo.Framework;
using GarnoNo.Popup;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

public class MarketJobsTests : GameTest
{
    /// <summary>
    /// Ticks 0.05 seconds after booting so the first frame's work has run before a test starts
    /// acting.
    /// </summary>
    private static RubyFramework Boot()
    {
        RubyFramework framework = Scenes.Boot();
        Engine.Tick(0.05f);
        return framework;
    }

    /// <summary>
    /// Sends the result as the Android plugin would, by message to the RubyFramework object.
    /// Success tests use the default "1" and failure tests pass "0".
    /// </summary>
    private static void Video(string code = "1") => GameObject.Find("RubyFramework").SendMessage("Android_video", code);

    /// <summary>
    /// Built through Make, so details is set while the object is inactive, before it wakes. The
    /// item is also parented to the given list.
    /// </summary>
    private static T Item<T>(Transform list, Object details) where T : Component => Make<T>(i =>
    {
        i.transform.SetParent(list);
        Set(i, "details", details);
    });

    /// <summary>
    /// Clicks a market item found by its object name, such as "Ball2". GameObject.Find only returns
    /// active objects.
    /// </summary>
    private static void Tap(string item) => GameObject.Find(item).SendMessage("OnItemButtonTap", null);

    /// <summary>
    /// The true argument includes inactive children, so panels that are hidden at boot are still
    /// found under the Canvas.
    /// </summary>
    private static T Ui<T>() where T : Component => (T)GameObject.Find("Canvas").GetComponentInChildren(typeof(T), true);

    // ================================================
    // JOBS
    // ================================================
    [Fact]
    public void Market_SelectBallAndPattern_CurrentDetailsWallAndPooledBallFollow_BallImageAnimatesAndStops()
    {
        Boot();
        MarketManager market = MarketManager.Instance;
        // The handler gets its MeshRenderer during setup. The Step then lets it apply the current
        // pattern's wall material.
        MeshRenderer wall = Make<SelectedPatternHandler>(w => w.gameObject.AddComponent<MeshRenderer>()).meshRenderer;
        Engine.Step();
        Assert.Same(Scenes.Balls[0], market.CurrentBallDetails);
        Assert.Same(Scenes.Patterns[0].WallMaterial, wall.sharedMaterial);

        market.SelectBall(2);
        // The flag is set before the selection, so selecting pattern 2 tints the wall with the bar
        // color. Selecting pattern 0 afterwards sets the color back to white.
        Scenes.Patterns[2].WillUseThemeColor = true;
        market.SelectPattern(2);
        Assert.Equal((MarketState.Unlocked, MarketState.Selected), (Scenes.Balls[0].State, Scenes.Balls[2].State));
        Assert.Same(Scenes.Balls[2], market.CurrentBallDetails);
        Assert.Same(Scenes.Patterns[2], market.CurrentPatternDetails);
        Assert.Same(Scenes.Patterns[2].WallMaterial, wall.sharedMaterial);
        Assert.Equal(LevelColorManager.Instance.GetBarColor(), wall.sharedMaterial.color);
        market.SelectPattern(0);
        Assert.Equal(Color.white, wall.sharedMaterial.color);

        // A ball taken from the pool after SelectBall(2) wears ball 2's mesh, material and
        // sticker.
        PlayerHandler ball = ObjectPooler.Instance.GetPooledObject<PlayerHandler>();
        Assert.Same(Scenes.Balls[2].Mesh, ((MeshFilter)Get(ball, "meshFilter")).sharedMesh);
        Assert.Same(Scenes.Balls[2].Material, ball.PlayerMaterial);
        Assert.Same(Scenes.Balls[2].Sticker, ball.PlayerMaterial.mainTexture);

        MarketBallItemImageController image = Make<MarketBallItemImageController>();
        image.StartAnimation();
        // The pulse is at scale 1 at 1.2 seconds and at 1.08 at 1.5 seconds. After a stop and 0.5
        // seconds it is back at Vector3.one, which Unity compares approximately.
        Engine.Tick(1.2f);
        Assert.Equal(1f, image.transform.localScale.x, 3);
        Engine.Tick(0.3f);
        Assert.Equal(1.08f, image.transform.localScale.x, 3);
        image.StopAnimation();
        Engine.Tick(0.5f);
        Assert.True(image.transform.localScale == Vector3.one);
        Assert.Equal(0, Debug.ErrorCount);
    }

    [Fact]
    public void AndroidVideo_SuccessForEachAdMode_ReachesItsReward()
    {
        RubyFramework framework = Boot();
        UserDataManager user = UserDataManager.Instance;
        // The ruby button leaves 75 rubies. The later bonus check measures its change from
        // whatever total is current.
        Make<PopupIapMarket>().OnRubyButtonClick();
        Assert.Equal(75, user.Currency);
        Transform list = new GameObject("List").transform;
        // Ball 2's item is never tapped. It must still be Buy after the other items' videos.
        Item<BallMarketItem>(list, Scenes.Balls[2]);
        BallMarketItem ball = Item<BallMarketItem>(list, Scenes.Balls[1]);
        PatternMarketItem pattern = Item<PatternMarketItem>(list, Scenes.Patterns[2]);
        // Each pass first asserts both items are still Watch, so one video is not enough. After
        // the second video both reach Selected with WatchedVideos at 2.
        for (int i = 0; i < 2; i++)
        {
            Assert.Equal((MarketState.Watch, MarketState.Watch), (Scenes.Balls[1].State, Scenes.Patterns[2].State));
            ball.OnWatchButtonTap();
            Video();
            pattern.OnWatchButtonTap();
            Video();
        }
        Assert.Equal((2, 2), (Scenes.Balls[1].WatchedVideos, Scenes.Patterns[2].WatchedVideos));
        Assert.Equal((MarketState.Selected, MarketState.Selected), (Scenes.Balls[1].State, Scenes.Patterns[2].State));
        Assert.Equal(MarketState.Buy, Scenes.Balls[2].State);

        // On success the popup destroys itself, so the Unity null check sees it as null, and its
        // secret pattern becomes the current one.
        PopupSecretSkin skin = Make<PopupSecretSkin>(p => Set(p, "secretPattern", Scenes.Patterns[1]));
        skin.OnWatchButtonTap();
        Video();
        Assert.True(skin == null);
        Assert.Same(Scenes.Patterns[1], MarketManager.Instance.CurrentPatternDetails);

        int rewards = 0;
        RewardManager.Instance.OnApplyReward += () => rewards++;
        // A watched spin pays out only once the wheel stops. The 4.1-second tick covers the spin,
        // and the reward is counted exactly once.
        PopupManager.Instance.Show<PopupDailySpin>().OnWatchButtonTap();
        Video();
        Engine.Tick(4.1f);
        Assert.Equal(1, rewards);

        double currency = user.Currency;
        // A bonus video adds 50 rubies. A continue video adds 3 balls and hides the continue
        // panel.
        Ui<BonusCompletedUIHandler>().OnWatchButtonTap();
        Video();
        Assert.Equal(currency + 50, user.Currency);
        int balls = GameManager.Instance.BallCount;
        ContinueUIHandler continueUI = Ui<ContinueUIHandler>();
        continueUI.OnContinueButtonTap();
        Video();
        Assert.Equal(balls + 3, GameManager.Instance.BallCount);
        Assert.False(continueUI.gameObject.activeSelf);

        // Assigning the mode directly picks the reward without a tap. Autoplay raises
        // AutoModePower to one above the configured maximum.
        framework.game = AdMode.Autoplay;
        Video();
        Assert.Equal(SettingsManager.Settings.AutoModeMaxPower + 1, user.AutoModePower);

        EventsHandler events = EventsHandler.Instance;
        // In Tap mode the level advances to 1, but the level timer is not cleared. Compare Skip
        // mode, where the skip test sees it at 0.
        framework.game = AdMode.Tap;
        Video();
        Assert.Equal(1, user.CurrentLevel);
        Assert.True((float)Get(events, "levelTime") > 4f);
        Assert.Equal(0, Debug.ErrorCount);
    }

    [Fact]
    public void PrizeWheel_FreeSpinTurnsWheelAndAppliesReward_NotifFadesOutThenInAfterCooldown()
    {
        Boot();
        // The img field is given an Image during setup. At boot the free spin is ready, so the
        // fully transparent notification fades in to alpha 1 within 0.3 seconds.
        Image notif = Make<SpinReadyNotifHandler>(n => Set(n, "img", n.gameObject.AddComponent<Image>())).GetComponent<Image>();
        notif.color = new Color(1f, 1f, 1f, 0f);
        int rewards = 0;
        RewardManager.Instance.OnApplyReward += () => rewards++;
        Engine.Tick(0.3f);
        Assert.Equal(1f, notif.color.a, 3);

        PopupDailySpin spin = PopupManager.Instance.Show<PopupDailySpin>();
        double rubies = UserDataManager.Instance.Currency;
        int hearts = UserDataManager.Instance.HeartCount;
        // A free spin hides the notification and uses up the free spin. The reward is applied
        // once, about four seconds later.
        spin.OnFreeSpinButtonTap();
        Engine.Tick(0.3f);
        Assert.Equal(0f, notif.color.a, 3);
        Assert.False(FreeSpinCountdownManager.Instance.IsFreeSpinAvailable());
        Engine.Tick(4f);
        Assert.Equal(1, rewards);
        List<RewardDetails> slices = (List<RewardDetails>)Get(spin, "slices");
        // The winning slice comes from the wheel angle as round(z / (360 / count)) mod count. With
        // 8 slices that is 45 degrees each: z = 135 gives 3, and z = 350 gives round(7.78) = 8,
        // which wraps to 0.
        RewardDetails won = slices[Mathf.RoundToInt(((Transform)Get(spin, "wheel")).localEulerAngles.z / (360f / slices.Count)) % slices.Count];
        // Only heart rewards change hearts, and only Ruby or MoreRuby rewards change currency.
        Assert.Equal(won.RewardType == RewardType.Heart ? hearts + won.Amount : hearts, UserDataManager.Instance.HeartCount);
        Assert.Equal(won.RewardType == RewardType.Ruby || won.RewardType == RewardType.MoreRuby ? rubies + won.Amount : rubies, UserDataManager.Instance.Currency);

        // Backdating the stored UTC ticks by FreeSpinCooldown ends the cooldown, so the
        // notification fades back in within 0.5 seconds.
        PlayerPrefs.SetString("LastFreeSpinTime", DateTime.UtcNow.AddSeconds(-SettingsManager.Settings.FreeSpinCooldown).Ticks.ToString());
        Engine.Tick(0.5f);
        Assert.Equal(1f, notif.color.a, 3);
        Assert.Equal(0, Debug.ErrorCount);
    }

    [Fact]
    public void SkipButton_ShownAfterReplay_TapAsksForSkipVideo_SuccessStampsTimeAndSkipsLevel()
    {
        RubyFramework framework = Boot();
        // Each round throws three balls downward, waits two seconds and taps replay. The skip
        // button stays hidden before both rounds and appears only after the second replay.
        for (int replay = 0; replay < 2; replay++)
        {
            Assert.False(Ui<InGameUIHandler>().transform.Find("SkipButton").gameObject.activeSelf);
            for (int i = 0; i < 3; i++)
            {
                GameManager.Instance.ThrowBall(new Vector2(0f, -12f));
            }
            Engine.Tick(2f);
            Ui<ReplayButtonHandler>().OnReplayButtonTap();
            Engine.Tick(0.05f);
        }
        InGameUIHandler inGame = Ui<InGameUIHandler>();
        Assert.True(inGame.transform.Find("SkipButton").gameObject.activeSelf);

        EventsHandler events = EventsHandler.Instance;
        // The one-second wait makes levelTime nonzero, so the reset to 0 after the skip video can
        // be seen.
        Engine.Tick(1f);
        inGame.OnSkipButtonTap();
        Assert.Equal(AdMode.Skip, framework.game);
        Video();
        Assert.Equal(0f, (float)Get(events, "levelTime"));
        Assert.Equal(1, UserDataManager.Instance.CurrentLevel);
        // One frame after the skip, the new level has 3 balls again and the skip button is hidden.
        Engine.Tick(0.05f);
        Assert.Equal((3, false), (GameManager.Instance.BallCount, Ui<InGameUIHandler>().transform.Find("SkipButton").gameObject.activeSelf));
        Assert.Equal(0, Debug.ErrorCount);
    }

    [Fact]
    public void MarketBuy_ConfirmedRubyBallSpendsItsPriceAndIsWorn_OwnedBallTapSelectsItAgain()
    {
        Boot();
        // Starting from 150 rubies, a confirmed Ball 2 purchase leaves 50, so its price is 100.
        // The upward throw then spawns a player wearing the new mesh.
        UserDataManager.Instance.AddCurrency(150);
        Tap("Ball2");
        Object.FindObjectOfType<PopupBallConfirmation>().OnConfirmButtonTap();
        Assert.Equal((50d, MarketState.Selected), (UserDataManager.Instance.Currency, Scenes.Balls[2].State));
        GameManager.Instance.ThrowBall(new Vector2(0f, 12f));
        Assert.Same(Scenes.Balls[2].Mesh, ((MeshFilter)Get(Object.FindObjectOfType<PlayerHandler>(), "meshFilter")).sharedMesh);

        // Selecting Ball 0 drops the owned Ball 2 to Unlocked. Tapping Ball 2 again selects it
        // directly, with no confirmation popup.
        Tap("Ball0");
        Assert.Equal(MarketState.Unlocked, Scenes.Balls[2].State);
        Tap("Ball2");
        Assert.Equal(MarketState.Selected, Scenes.Balls[2].State);
        Assert.Null(Object.FindObjectOfType<PopupBallConfirmation>());
    }

    [Fact]
    public void MarketBuy_RubiesShortOfThePrice_SpendNothingAndTheItemStaysBuy_CancelCloses()
    {
        Boot();
        // With 99.4 rubies, confirming the pattern spends nothing and leaves it at Buy. Cancel
        // destroys the popup.
        UserDataManager.Instance.AddCurrency(99.4);
        Tap("Pattern3");
        PopupPatternConfirmation popup = Object.FindObjectOfType<PopupPatternConfirmation>();
        popup.OnConfirmButtonTap();
        Assert.Equal((99.4, MarketState.Buy), (UserDataManager.Instance.Currency, Scenes.Patterns[3].State));
        popup.OnCancelButtonTap();
        Assert.True(popup == null);
    }

    // ================================================
    // RULES
    // ================================================
    [Fact]
    public void Details_StateForEachUnlockType_UnlockAndSelectionChangeIt_PremiumBallFollowsPurchaseNotKey()
    {
        Boot();
        // One asset is made per UnlockType, in enum order, with ids from 10. The expected arrays
        // give the state for each position, and balls and patterns differ at positions 3 and 5.
        UnlockType[] types = (UnlockType[])Enum.GetValues(typeof(UnlockType));
        BallDetails[] balls = types.Select((t, i) => Scenes.Asset<BallDetails>("Id", 10 + i, "UnlockType", t)).ToArray();
        PatternDetails[] patterns = types.Select((t, i) => Scenes.Asset<PatternDetails>("Id", 10 + i, "UnlockType", t)).ToArray();
        Assert.Equal(new[] { MarketState.Selected, MarketState.Buy, MarketState.Watch, MarketState.Unlocked, MarketState.FollowRuby, MarketState.PremiumPack },
            balls.Select(b => b.State).ToArray());
        Assert.Equal(new[] { MarketState.Selected, MarketState.Buy, MarketState.Watch, MarketState.LockedSecret, MarketState.FollowRuby, MarketState.Unlocked },
            patterns.Select(p => p.State).ToArray());
        // Creating these assets logs exactly two errors, and the count is still 2 at the end.
        Assert.Equal(2, Debug.ErrorCount);

        // Id 11 is balls[1], so selecting it leaves balls[0] Unlocked. UnlockBall frees balls[2],
        // but the premium balls[5] stays PremiumPack.
        MarketManager.Instance.SelectBall(11);
        balls[2].UnlockBall();
        balls[5].UnlockBall();
        patterns[3].UnlockPattern();
        Assert.Equal((MarketState.Unlocked, MarketState.Selected, MarketState.Unlocked), (balls[0].State, balls[1].State, balls[2].State));
        Assert.Equal((MarketState.PremiumPack, MarketState.Unlocked), (balls[5].State, patterns[3].State));

        // The next purchase is approved, and two seconds of processing are allowed. After that the
        // premium ball becomes Unlocked.
        StandardPurchasingModule.ApproveNextPurchase();
        PurchaseManager.Purchase(PurchaseTypes.PremiumPack);
        Engine.Tick(2f);
        Assert.True(PurchaseManager.IsPremiumPackPurchased);
        Assert.Equal(MarketState.Unlocked, balls[5].State);
        Assert.Equal(2, Debug.ErrorCount);
    }

    [Fact]
    public void PopulateFortuneWheelSlices_Eight_OnePerGroupTwoEasyPresentEasiest_NoUnlockedSticker_NonRepeatableOnce()
    {
        Boot();
        RewardManager rewards = RewardManager.Instance;
        // The pool holds one ruby reward per group 0 to 3, plus a non-repeatable group-2 reward.
        // It also holds a sticker whose ball, Balls[0], is already unlocked.
        RewardDetails Reward(int group, bool repeatable = true) => Scenes.Asset<RewardDetails>("RewardType", RewardType.Ruby, "WinChanceGroup", (WinChanceGroup)group, "RepeatadlyPickable", repeatable);
        UnlockableRewardDetails sticker = Scenes.Asset<UnlockableRewardDetails>("RewardType", RewardType.Sticker, "RepeatadlyPickable", true, "UnlockableDetails", Scenes.Balls[0]);
        RewardDetails once = Reward(2, false);
        Set(rewards, "allRewards", new[] { sticker, Reward(0), Reward(1), once, Reward(2), Reward(3) });
        int withOnce = 0;
        for (int i = 0; i < 30; i++)
        {
            var slices = rewards.PopulateFortuneWheelSlices(8);
            // The group layout is the same every run, and slot 6 is always rewards.present. The
            // unlocked sticker never appears, and the non-repeatable reward fills at most one
            // slot. Over 30 runs it must appear more than once.
            Assert.Equal(new[] { 0, 1, 2, 3, 2, 2, 0, 3 }, slices.Select(s => (int)s.WinChanceGroup).ToArray());
            Assert.Same(rewards.present, slices[6]);
            Assert.DoesNotContain(sticker, slices);
            Assert.InRange(slices.Count(s => s == once), 0, 1);
            withOnce += slices.Contains(once) ? 1 : 0;
        }
        Assert.True(withOnce > 1);

        // Once the sticker points at the locked Balls[1], it becomes eligible and turns up in 30
        // wheels of 8.
        sticker.UnlockableDetails = Scenes.Balls[1];
        Assert.Contains(Enumerable.Range(0, 30).SelectMany(_ => rewards.PopulateFortuneWheelSlices(8)), s => s == sticker);
        Assert.Equal(0, Debug.ErrorCount);
    }

    [Fact]
    public void ApplyReward_HeartsAndRubiesAdded_StickerUnlocksAndSelectsItsBall_EachRaisesOnApplyReward()
    {
        Boot();
        int raised = 0;
        RewardManager.Instance.OnApplyReward += () => raised++;
        foreach (RewardDetails reward in Scenes.Rewards)
        {
            RewardManager.ApplyReward(reward);
        }
        // The scene rewards add up to 40 hearts and 100 rubies. Six raised events means one per
        // scene reward plus one for the sticker.
        Assert.Equal((40, 100.0), (UserDataManager.Instance.HeartCount, UserDataManager.Instance.Currency));

        RewardManager.ApplyReward(Scenes.Asset<UnlockableRewardDetails>("RewardType", RewardType.Sticker, "UnlockableDetails", Scenes.Balls[1]));
        Assert.True(Scenes.Balls[1].IsUnlocked);
        Assert.Same(Scenes.Balls[1], MarketManager.Instance.CurrentBallDetails);
        Assert.Equal(6, raised);
        Assert.Equal(0, Debug.ErrorCount);
    }

    [Fact]
    public void AndroidVideo_FailureCode_TapResumesTimerAndClearsAd_SkinAndSpinAskAgain_NothingGranted()
    {
        // FailLoads is set before boot, so ad loads fail from the start. An ad in progress stops
        // the events timer, and a failed Tap video clears the flag and restarts the timer.
        MoPubAndroid.FailLoads = true;
        RubyFramework framework = Boot();
        GameManager game = GameManager.Instance;
        EventsHandler events = EventsHandler.Instance;
        game.IsAdInProgress = true;
        Engine.Step();
        Assert.False((bool)Get(events, "isTimerRunning"));
        framework.game = AdMode.Tap;
        Video("0");
        Assert.Equal((false, true), (game.IsAdInProgress, (bool)Get(events, "isTimerRunning")));

        int rewards = 0;
        RewardManager.Instance.OnApplyReward += () => rewards++;
        PopupSecretSkin skin = Make<PopupSecretSkin>(p => Set(p, "secretPattern", Scenes.Patterns[1]));
        PopupDailySpin spin = PopupManager.Instance.Show<PopupDailySpin>();
        BallMarketItem ball = Item<BallMarketItem>(new GameObject("List").transform, Scenes.Balls[1]);
        // After a failed video the mode is forced to Extra. Tapping again must restore the mode
        // that the first tap set, so every watch button still asks for a video.
        foreach (Action tap in new Action[] { skin.OnWatchButtonTap, spin.OnWatchButtonTap, ball.OnWatchButtonTap })
        {
            tap();
            AdMode mode = framework.game;
            Video("0");
            framework.game = AdMode.Extra;
            tap();
            Assert.Equal(mode, framework.game);
        }
        // With loads failing, neither the ruby button nor the 4.5-second wait grants anything. The
        // popup survives, both items keep their locked states, and four errors are logged.
        Make<PopupIapMarket>().OnRubyButtonClick();
        Engine.Tick(4.5f);
        Assert.True(skin != null);
        Assert.Equal((MarketState.LockedSecret, MarketState.Watch), (Scenes.Patterns[1].State, Scenes.Balls[1].State));
        Assert.Equal((0, 0, 0.0), (rewards, UserDataManager.Instance.CurrentLevel, UserDataManager.Instance.Currency));
        Assert.Equal(4, Debug.ErrorCount);
    }
}
