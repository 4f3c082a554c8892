/*
 * Drives gameplay components through the test engine and checks what each visibly does: pooled
 * effects going back to their pool, popup timing, a one-shot camera blur, the on-screen joystick,
 * hold-to-repeat taps, the upgrade tabs, text gradients, notification texts, haptics and hue
 * interpolation. Each test builds its objects with Make, Child, Set and Get, often reading or
 * writing private fields by name. It then moves time with Engine.Tick or Engine.Step and asserts
 * on what it reads back. Most tests end by asserting that Debug.ErrorCount is zero, so any error
 * logged along the way fails them. The error-path tests instead assert an exact error count.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using GarnoNo;
using GarnoNo.Haptic;
using GarnoNo.Popup;
using GarnoNo.UIGradient;
using GarnoNo.Upgrade;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;
using SplatterEffect = GarnoNo.Splatter.Splatter;

public class CoreJobsTests : GameTest
{
    private static readonly Color Red = new Color(1f, 0f, 0f), Green = new Color(0f, 1f, 0f), Blue = new Color(0f, 0f, 1f);
    /// <summary>
    /// One event object is shared by every pointer call; the tests only pass it along and never
    /// read it back.
    /// </summary>
    private static readonly PointerEventData Pointer = new PointerEventData(null);

    /// <summary>The scene builder's pooled template, its particles playing for half a second.</summary>
    private static T Prefab<T>(params Type[] types) where T : PoolableObject
    {
        T template = Scenes.Pool<T>(types);
        // Shortens every particle system on the template to 0.5 s, so the effects end within the
        // 0.55 s the pooling test ticks.
        foreach (ParticleSystem system in template.GetComponents<ParticleSystem>())
        {
            ParticleSystem.MainModule main = system.main;
            main.duration = 0.5f;
        }
        return template;
    }

    private static ObjectPooler Pooler(params PoolableObject[] templates)
    {
        // The pooler's templates field is private, so it is filled by name through Set in Make's
        // setup callback.
        return Make<ObjectPooler>(p => Set(p, "templates", templates.ToList()));
    }

    /// <summary>
    /// Adds a child named after T that carries the extra types listed ahead of T, then T itself,
    /// and returns that T.
    /// </summary>
    private static T Ui<T>(Component parent, params Type[] types) where T : Component => Child(parent, typeof(T).Name, types.Append(typeof(T)).ToArray()).GetComponent<T>();

    /// <summary>
    /// Turns colours into their printed text, so whole colour lists can be compared with one
    /// Assert.Equal on string arrays.
    /// </summary>
    private static string[] Rgba(IEnumerable<Color> colors) => colors.Select(c => c.ToString()).ToArray();

    // ================================================
    // JOBS
    // ================================================
    [Fact]
    public void PooledEffects_PlayThenReturnInactiveToPool_NextCallReusesThem()
    {
        // One template per effect type, each with the component that effect drives: particles,
        // world text, UI text or a sprite.
        ObjectPooler pooler = Pooler(Prefab<TargetShatterParticle>(typeof(ParticleSystem)), Prefab<ExplosionParticleHandler>(typeof(ParticleSystem)),
            Prefab<HitScoreText>(typeof(TextMeshPro)), Prefab<ExtraBallBonus>(typeof(TextMeshProUGUI)), Prefab<SplatterEffect>(typeof(SpriteRenderer)));
        // Parent the bonus text attaches to while it shows; later checks confirm the text returns
        // under the pooler.
        Transform target = new GameObject("Target").transform;

        TargetShatterParticle.ShatterParticleAt(Vector3.one, Red);
        ExplosionParticleHandler.ExplosionAt(Vector2.zero, 1.5f);
        HitScoreText.ScoreTextAt(Vector3.up * 2f, 7);
        ExtraBallBonus.ScoreTextAt(target, 3);
        // The splatter is taken from the pool directly rather than through a static helper, and
        // fades with its own coroutine.
        SplatterEffect splatter = pooler.GetPooledObject<SplatterEffect>();
        splatter.SetColor(Green);
        splatter.StartCoroutine(splatter.FadeOut(0.1f, 0.2f));

        TargetShatterParticle shatter = Object.FindObjectOfType<TargetShatterParticle>();
        ExplosionParticleHandler explosion = Object.FindObjectOfType<ExplosionParticleHandler>();
        HitScoreText score = Object.FindObjectOfType<HitScoreText>();
        ExtraBallBonus bonus = Object.FindObjectOfType<ExtraBallBonus>();
        Assert.True(shatter.particleSystem.isPlaying && explosion.particleSystem.isPlaying);
        Assert.Equal(Red, shatter.particleSystem.main.startColor.color);
        // The shatter lands offset from the passed (1, 1, 1) by (0, 0.15, -0.1).
        Assert.True(shatter.transform.position == new Vector3(1f, 1.15f, 0.9f));
        // The explosion's scale is twice the 1.5 passed in.
        Assert.True(explosion.transform.localScale == Vector3.one * 3f);
        Assert.Equal("+7", ((TMP_Text)Get(score, "scoreText")).text);
        Assert.Equal("+3", ((TMP_Text)Get(bonus, "scoreText")).text);
        Assert.Same(target, bonus.transform.parent);

        // Halfway through, the score text is still active and still near full scale.
        Engine.Tick(0.25f);
        Assert.True(score.transform.localScale.x > 0.9f && score.gameObject.activeSelf);
        // After 0.55 s in all, past the 0.5 s particle duration set in Prefab, every effect must
        // have deactivated itself.
        Engine.Tick(0.3f);
        foreach (PoolableObject effect in new PoolableObject[] { shatter, explosion, score, bonus, splatter })
        {
            Assert.False(effect.gameObject.activeSelf, effect.name);
        }
        // The score text rose from y = 2 into the range 2.5 to 3.5 and shrank to zero scale. The
        // bonus text is back under the pooler, and the splatter has fully faded.
        Assert.InRange(score.transform.position.y, 2.5f, 3.5f);
        Assert.Equal(0f, score.transform.localScale.x, 3);
        Assert.Same(pooler.transform, bonus.transform.parent);
        Assert.Equal(0f, splatter.spriteRenderer.color.a);

        // Second round of calls: the same instances must be reactivated instead of new ones being
        // made.
        TargetShatterParticle.ShatterParticleAt(Vector3.zero, Blue);
        HitScoreText.ScoreTextAt(Vector3.zero, 9);
        ExtraBallBonus.ScoreTextAt(target, 4);
        Assert.True(shatter.gameObject.activeSelf && score.gameObject.activeSelf && bonus.gameObject.activeSelf);
        Assert.Same(splatter, pooler.GetPooledObject<SplatterEffect>());
        // Five effects were made in round one. A total of five children across the pooler and the
        // target, where the bonus sits again, shows that nothing new was instantiated.
        Assert.Equal(5, pooler.transform.childCount + target.childCount);
        Assert.Equal(0, Debug.ErrorCount);
    }

    [Fact]
    public void Popups_InputDisablerPointerUp_ShowsBlockerFor035Seconds_HideClosesFirstOfType()
    {
        GameObject plain = Engine.MakePrefab(new GameObject("Plain"));
        Image backdrop = Child(plain.transform, "Backdrop", typeof(Image)).GetComponent<Image>();
        backdrop.color = new Color(0f, 0f, 0f, 0.8f);
        // The templates are prefabs placed in the manager's private popupTemplates list.
        PopupBase[] templates = { Engine.MakePrefab(new GameObject("Blocker")).AddComponent<PopupInputDisabler>(), Set(plain.AddComponent<PopupBase>(), "background", backdrop) };
        PopupManager manager = Make<PopupManager>(m => Set(m, "popupTemplates", templates.ToList()));
        InputDisabler disabler = Make<InputDisabler>();

        // A pointer-up on the disabler raises the blocker popup. It is present and at full scale
        // at 0.3 s, and closed and destroyed by 0.4 s.
        disabler.OnPointerUp(Pointer);
        Engine.Tick(0.3f);
        PopupInputDisabler blocker = manager.GetComponentInChildren<PopupInputDisabler>();
        Assert.True(manager.HasActivePopup() && blocker.gameObject.activeInHierarchy);
        Assert.True(blocker.transform.localScale == Vector3.one);
        Engine.Tick(0.1f);
        Assert.False(manager.HasActivePopup());
        // Relies on Unity's destroyed-object equality: the kept reference compares equal to null
        // once the popup object is destroyed.
        Assert.True(blocker == null);

        // With the Selectable not interactable, the same pointer-up opens nothing.
        disabler.GetComponent<Selectable>().interactable = false;
        disabler.OnPointerUp(Pointer);
        Assert.False(manager.HasActivePopup());

        // Two blockers can be open at once. Each Hide<T> closes one and returns true, and a Hide
        // with none left returns false.
        manager.Show<PopupInputDisabler>(0f, true);
        manager.Show<PopupInputDisabler>(1f);
        Assert.Equal(2, manager.ActivePopupCount);
        Assert.True(manager.Hide<PopupInputDisabler>());
        Assert.Equal(1, manager.ActivePopupCount);
        Assert.True(manager.Hide<PopupInputDisabler>());
        Assert.False(manager.Hide<PopupInputDisabler>());
        // Shown with the instant flag, the backdrop ends at alpha 1; the one delayed by 0.5 s
        // keeps the prefab's 0.8.
        PopupBase instant = manager.Show<PopupBase>(0f, true), delayed = manager.Show<PopupBase>(0.5f);
        Engine.Tick(1.1f);
        Assert.Equal(1f, ((Image)Get(instant, "background")).color.a);
        Assert.Equal(0.8f, ((Image)Get(delayed, "background")).color.a, 3);
        Assert.Equal(0, Debug.ErrorCount);
    }

    [Fact]
    public void Popups_BlurOnce_CapturesIntoImageThenTurnsCamerasOff_OnAgainWhenDisabled()
    {
        // Two cameras that the blur captures and then switches off.
        Camera[] cameras = { new GameObject("Back").AddComponent<Camera>(), new GameObject("Front").AddComponent<Camera>() };
        RawImage image = null;
        // The RawImage is a child of the blur and starts disabled until the first capture.
        BlurOnce blur = Make<BlurOnce>(b =>
        {
            image = Ui<RawImage>(b);
            Set(b, "cameraList", cameras.ToList());
            Set(b, "image", image);
            Set(b, "material", new Material(Shader.Find("Standard")));
        });
        Assert.False(image.enabled);

        // At 0.15 s the capture is in the image, and both cameras are still on with no render
        // target left on them.
        Engine.Tick(0.15f);
        Assert.True(image.enabled && image.texture != null);
        Assert.True(cameras.All(c => c.enabled && c.targetTexture == null));
        // By 0.5 s in total, both cameras have been turned off.
        Engine.Tick(0.35f);
        Assert.True(cameras.All(c => !c.enabled));

        // Deactivating the blur turns the cameras back on. Reactivating it makes a new capture,
        // and the old texture then reads as destroyed.
        blur.gameObject.SetActive(false);
        Assert.True(cameras.All(c => c.enabled));
        Texture first = image.texture;
        blur.gameObject.SetActive(true);
        Engine.Tick(0.15f);
        Assert.True(first == null && image.texture != null);
        Assert.Equal(0, Debug.ErrorCount);
    }

    [Fact]
    public void Joystick_FollowsTouch_DragsBasePastFollowRange_SmoothsToZero_OKeyTogglesIt()
    {
        Make<InputManager>();
        Canvas canvas = new GameObject("Canvas", typeof(Canvas)).GetComponent<Canvas>();
        // The canvas is given the screen's size before the joystick is placed under it.
        canvas.GetComponent<RectTransform>().sizeDelta = new Vector2(Screen.width, Screen.height);
        OnScreenJoystick joystick = Make<OnScreenJoystick>(j =>
        {
            j.gameObject.AddComponent<RectTransform>();
            // worldPositionStays is false, so the joystick keeps its local values under the
            // canvas.
            j.transform.SetParent(canvas.transform, false);
            Set(j, "joystickHead", Ui<Image>(j));
            Set(j, "joystickBase", Ui<Image>(j));
        });
        RectTransform area = joystick.GetComponent<RectTransform>();

        // A touch at (500, 500) activates the joystick and moves its area to the touch point.
        Input.SetMousePosition(new Vector3(500f, 500f));
        Input.SetMouseButton(0, true);
        Engine.Step();
        Assert.Same(joystick, InputManager.Instance.OnScreenJoystick);
        Assert.Equal((true, "(500.00, 500.00)"), (joystick.IsJoystickActive, area.anchoredPosition.ToString()));
        // Moving 25 px right reads as Horizontal 0.5.
        Input.SetMousePosition(new Vector3(525f, 500f));
        Engine.Step();
        Assert.Equal(0.5f, joystick.Horizontal, 3);
        // Moving 200 px up saturates Vertical at 1 and drags the base up to y = 625, which is 75
        // px short of the touch.
        Input.SetMousePosition(new Vector3(500f, 700f));
        Engine.Step();
        Assert.Equal(1f, joystick.Vertical, 3);
        Assert.Equal("(500.00, 625.00)", area.anchoredPosition.ToString());

        // On release the raw value drops to 0 at once, while the smoothed Vertical is still
        // between 0.5 and 0.99. It reaches exactly 0 within 5 s.
        Input.SetMouseButton(0, false);
        Engine.Step();
        Assert.True(joystick.IsSmoothing && joystick.VerticalRaw == 0f);
        Assert.InRange(joystick.Vertical, 0.5f, 0.99f);
        Engine.Tick(5f);
        Assert.False(joystick.IsSmoothing);
        Assert.Equal(0f, joystick.Vertical);

        // With O held, a new press leaves the joystick both disabled and inactive.
        Input.SetKey(KeyCode.O, true);
        Input.SetMouseButton(0, true);
        Engine.Step();
        Assert.False(joystick.IsJoystickEnabled || joystick.IsJoystickActive);
        Assert.Equal(0, Debug.ErrorCount);
    }

    [Fact]
    public void HoldButton_TapFiresOnce_HoldRepeatsFasterEachTime_ReleaseAddsNoTap()
    {
        ButtonHoldController hold = Make<ButtonHoldController>();
        // Each tap is recorded with its first flag and the frame it fired on, so the gaps between
        // repeats can be measured.
        List<(bool first, int frame)> taps = new List<(bool, int)>();
        hold.OnHoldTap += first => taps.Add((first, Time.frameCount));

        // A press and release with no time between them, followed by ButtonTapped, gives exactly
        // one tap flagged first.
        hold.OnPointerDown(Pointer);
        hold.OnPointerUp(Pointer);
        hold.ButtonTapped();
        Assert.Equal(new[] { true }, taps.Select(t => t.first));

        // A 1 s hold: every tap after the one already recorded comes from repeating.
        hold.OnPointerDown(Pointer);
        Engine.Tick(1f);
        hold.OnPointerUp(Pointer);
        hold.ButtonTapped();
        // Gap i counts frames since the previous tap, because item i of taps.Skip(1) is taps[i +
        // 1] and so taps[i] is the tap before it. The first gap is counted from Time.frameCount -
        // 60, which the test takes as the press frame after Tick(1f).
        int[] gaps = taps.Skip(1).Select((t, i) => t.frame - (i == 0 ? Time.frameCount - 60 : taps[i].frame)).ToArray();
        Assert.True(taps.Skip(1).All(t => !t.first));
        // Repeats come 25, then 15, then 5 frames apart, then every 2 frames. None is flagged
        // first, so the ButtonTapped after release added no extra first tap.
        Assert.Equal(new[] { 25, 15, 5, 2, 2 }, gaps.Take(5));

        taps.Clear();
        // Holds of up to 0.27 s give one first tap each and no repeats: five holds make five taps.
        foreach (float held in new[] { 0.1f, 0.1f, 0.1f, 0.1f, 0.27f })
        {
            hold.OnPointerDown(Pointer);
            Engine.Tick(held);
            hold.OnPointerUp(Pointer);
            hold.ButtonTapped();
        }
        Assert.True(taps.All(t => t.first) && taps.Count == 5);
    }

    [Fact]
    public void UpgradesScreen_BuildsTabs_ReopensSavedTab_GlowsAffordable_ShowsPriceOrMax_RaisesOnUpgrade()
    {
        UpgradeInfo[] infos =
        {
            new UpgradeInfo { Key = "speed", Id = 10, BasePrice = 1500, Description = "+{0}%" },
            new UpgradeInfo { Key = "power", Id = 11, BasePrice = 10, MaxLevel = 2, Description = "" },
            new UpgradeInfo { Key = "luck", Id = 12, BasePrice = 1e6, Description = "" }
        };
        // Saved levels: power is at its MaxLevel of 2, speed is at 1, and luck has none.
        PlayerPrefs.SetInt("UpgradeLevel_power", 2);
        PlayerPrefs.SetInt("UpgradeLevel_speed", 1);
        // Tab order follows this list, so the tabs read ids 10, 11 and 12.
        Make<UpgradeManager>(m => m.UpgradeInfo = new ReorderableUpgradeList { List = infos.Select(i => new UpgradeUserDetail { Setup = i }).ToList() });
        TabDetail detail = Make<TabDetail>(d =>
        {
            foreach (string text in new[] { "levelText", "typeText", "typeDescText", "feeText" })
                Set(d, text, Ui<TextMeshProUGUI>(d));
            Set(d, "tabLine", Ui<Image>(d));
            Set(d, "upgradeButton", Ui<Button>(d, typeof(Image)));
            Set(d, "upgradeWithAdButton", Ui<Button>(d, typeof(Image)));
        });
        GameObject tab = new GameObject("Tab", typeof(Image), typeof(CanvasGroup));
        TabItem item = tab.AddComponent<TabItem>();
        Set(item, "tabImage", Ui<Image>(item));
        Set(item, "canvasGroup", tab.GetComponent<CanvasGroup>());
        Set(item, "rectTransform", tab.GetComponent<RectTransform>());
        Set(item, "notificationIcon", Ui<Image>(item).gameObject);
        // The tab becomes a prefab template, and the handler places one copy per upgrade under
        // tabParent.
        Engine.MakePrefab(tab);
        UpgradeHandler handler = Make<UpgradeHandler>(h =>
        {
            Set(h, "tabDetail", detail);
            Set(h, "tabObject", tab);
            Set(h, "tabParent", h.transform);
        });
        List<(int, bool)> upgrades = new List<(int, bool)>();
        handler.OnUpgrade += (id, free) => upgrades.Add((id, free));
        TabItem[] tabs = handler.GetComponentsInChildren<TabItem>();
        string Shown(string field) => ((TMP_Text)Get(detail, field)).text;
        bool Glows(TabItem t) => ((GameObject)Get(t, "notificationIcon")).activeSelf;
        // One frame runs before the first checks.
        Engine.Step();

        Assert.Equal(new[] { 10, 11, 12 }, tabs.Select(t => t.GetId()));
        Assert.True(tabs[0].IsActiveTab);
        // Speed's tab opens first. With saved level 1 it shows Level 2 and a 2.2K fee from its
        // 1500 base price, and its description shows 10 put in for {0}.
        Assert.Equal(("2.2K", "Level 2", "+10%"), (Shown("feeText"), Shown("levelText"), Shown("typeDescText")));
        tabs[2].OnTabTap();
        // With 5000 owned, only speed's tab glows; neither maxed power nor 1M luck does.
        handler.OwnedAmount = 5000;
        Assert.Equal(new[] { true, false, false }, tabs.Select(Glows));
        // Setting OwnedAmount again leaves exactly one tween on the first tab's image, which Kill
        // counts and removes.
        handler.OwnedAmount = 5500;
        Assert.Equal(1, DG.Tweening.DOTween.Kill(tabs[0].image));
        // Luck's tab, tapped just before, shows its 1M fee at Level 1, and maxed power shows '-'
        // and MAX.
        Assert.Equal(("1M", "Level 1"), (Shown("feeText"), Shown("levelText")));
        tabs[1].OnTabTap();
        Assert.Equal(("-", "MAX"), (Shown("feeText"), Shown("levelText")));

        // After a manual switch to tab 0 and a disable/enable cycle, the tab last tapped, power,
        // is the one restored.
        handler.ChangeTabManually(0);
        handler.gameObject.SetActive(false);
        handler.gameObject.SetActive(true);
        Assert.True(tabs[1].IsActiveTab && !tabs[0].IsActiveTab);
        // Both upgrade buttons raise OnUpgrade with the shown tab's id: false for the plain button
        // and true for the ad button.
        detail.OnUpgradeButtonTap();
        detail.OnUpgradeWithAdButtonTap();
        Assert.Equal(new[] { (11, false), (11, true) }, upgrades);
        tabs[0].OnTabTap();
        // Back on speed's tab with 6000 owned, one tween is running on the upgrade button's image.
        handler.OwnedAmount = 6000;
        Assert.Equal(1, DG.Tweening.DOTween.Kill(((Button)Get(detail, "upgradeButton")).image));
        Assert.Equal(0, Debug.ErrorCount);
    }

    [Fact]
    public void TextGradient_TintsEachQuadAlongAngle_SetDirtyRebuildsEachFrame()
    {
        Image image = null;
        UITextGradient gradient = Make<UITextGradient>(g =>
        {
            image = g.gameObject.AddComponent<Image>();
            // SetDirty rebuilds the image's mesh each frame, and the image's alpha of 0.5 carries
            // into every gradient colour.
            g.gameObject.AddComponent<SetDirty>().m_graphic = image;
            image.color = new Color(1f, 1f, 1f, 0.5f);
            g.m_angle = 90f;
            g.m_color1 = Red;
            g.m_color2 = Blue;
        });
        // At 90 degrees the image's four vertices read Blue, Red, Red, Blue.
        Assert.Equal(Rgba(new[] { Blue, Red, Red, Blue }.Select(c => c.ChangeAlpha(0.5f))), Rgba(image.vertices.Select(v => v.color)));

        // Eight white vertices, making two text quads of four vertices each.
        VertexHelper text = new VertexHelper();
        for (int i = 0; i < 8; i++)
            text.AddVert(UIVertex.simpleVert);
        gradient.m_angle = 0f;
        gradient.ModifyMesh(text);
        UIVertex vertex = new UIVertex();
        Color[] colors = Enumerable.Range(0, 8).Select(i => { text.PopulateUIVertex(ref vertex, i); return vertex.color; }).ToArray();
        // At 0 degrees each quad is graded on its own, giving Red, Red, Blue, Blue twice, rather
        // than one gradient across all eight vertices.
        Assert.Equal(Rgba(new[] { Red, Red, Blue, Blue, Red, Red, Blue, Blue }), Rgba(colors));

        // A colour change with no explicit rebuild still shows after one frame, through SetDirty.
        gradient.m_color1 = Green;
        Engine.Step();
        Assert.Equal(Rgba(new[] { Green.ChangeAlpha(0.5f) }), Rgba(new[] { image.vertices[0].color }));
    }

    [Fact]
    public void NotificationTexts_TitlesShuffledOnceEach_EmojiBothSides_DescriptionMatches()
    {
        // One text per Emojis value, titled T<n> and described D<n> with n the enum's number, so
        // each description names its entry.
        NotificationText[] texts = Enum.GetValues(typeof(Emojis)).Cast<Emojis>()
            .Select(e => new NotificationText { Emoji = e, Title = "T" + (int)e, Description = "D" + (int)e }).ToArray();
        // The daily list is the same texts reversed, so the daily checks depend on pairing, not on
        // order.
        NotificationSettings settings = Scenes.Asset<NotificationSettings>("notificationTexts", texts, "dailyNotificationTexts", texts.Reverse().ToArray());
        Make<SettingsManager>(m => Set(m, "notificationSettings", settings));
        string[] emojis = { "💸", "🤔", "😎", "🎉", "🕒" };

        SettingsManager.NotificationSettings.Initialize();
        List<string> seen = new List<string>();
        // As many draws as there are texts must show each description once, each title written as
        // emoji, T<n>, emoji with the same n as its description.
        for (int i = 0; i < texts.Length; i++)
        {
            string title = SettingsManager.NotificationSettings.GetTitle();
            string description = SettingsManager.NotificationSettings.GetDescription();
            int id = int.Parse(description.Substring(1));
            Assert.Equal(emojis[id] + " T" + id + " " + emojis[id], title);
            seen.Add(description);
        }
        Assert.Equal(texts.Select(t => t.Description).OrderBy(d => d), seen.OrderBy(d => d));

        // Each daily title's second word, T<n>, must match its description D<n>.
        for (int i = 0; i < 10; i++)
        {
            string daily = SettingsManager.NotificationSettings.GetDailyNotificationTitle();
            Assert.Equal(daily.Split(' ')[1].Replace('T', 'D'), SettingsManager.NotificationSettings.GetDailyDescription());
        }
    }

    [Fact]
    public void Haptics_DisabledSettingPersists_HapticVibratesOnlyWhileEnabled()
    {
        // A fresh temp file per run, deleted in finally, keeps saved prefs from carrying over
        // between tests.
        string file = Path.Combine(Path.GetTempPath(), "haptic-" + Guid.NewGuid() + ".json");
        try
        {
            PlayerPrefs.FilePath = file;
            // While haptics are enabled, a haptic call prints Vibrate.
            Assert.Equal("Vibrate", Printed(() => RubyHapticManager.Haptic(HapticTypes.Selection)).Trim());
            RubyHapticManager.IsDisabled = true;
            // After clearing prefs and pointing at the same file again, IsDisabled still reads
            // true, and a haptic call prints nothing.
            PlayerPrefs.DeleteAll();
            PlayerPrefs.FilePath = file;
            Assert.True(RubyHapticManager.IsDisabled);
            Assert.Equal("", Printed(() => RubyHapticManager.Haptic(HapticTypes.MediumImpact)));
        }
        finally
        {
            File.Delete(file);
        }
    }

    [Fact]
    public void ObjectPooler_ReusesOnlyInactive_MatchesName_UnknownTypeLogsErrorAndReturnsNull()
    {
        HitScoreText template = Prefab<HitScoreText>(typeof(TextMeshPro));
        HitRubyText named = Prefab<HitRubyText>(typeof(TextMeshPro));
        // The second template is renamed, so lookup by name can be tested.
        named.name = "Big";
        ObjectPooler pooler = Pooler(template, named);

        // Two requests while the first object is still active give two objects; after Deactivate,
        // the first is handed out again.
        HitScoreText first = pooler.GetPooledObject<HitScoreText>();
        HitScoreText second = pooler.GetPooledObject<HitScoreText>();
        Assert.NotSame(first, second);
        first.Deactivate();
        Assert.Same(first, pooler.GetPooledObject<HitScoreText>());
        Assert.NotNull(pooler.GetPooledObject<HitRubyText>("Big"));
        Assert.Equal(0, Debug.ErrorCount);

        // An unmatched name and a type with no template each return null and log one error, two in
        // all.
        Assert.Null(pooler.GetPooledObject<HitRubyText>("Small"));
        Assert.Null(pooler.GetPooledObject<ExtraBallBonus>());
        Assert.Equal(2, Debug.ErrorCount);
    }

    [Fact]
    public void PopupManager_UnknownType_LogsErrorAndReturnsNull()
    {
        // With an empty template list, Show of any type returns null, logs one error and leaves no
        // popup active.
        PopupManager manager = Make<PopupManager>(m => Set(m, "popupTemplates", new List<PopupBase>()));
        Assert.Null(manager.Show<PopupInputDisabler>());
        Assert.Equal(1, Debug.ErrorCount);
        Assert.False(manager.HasActivePopup());
    }

    /// <summary>
    /// Hue wraps around. Halfway from 0.9 to 0.1 passes through 1.0 and lands at 0. A quarter of
    /// the way from 0.1 to 0.9 goes back 0.05 of the short 0.2 gap, giving 0.05. Halfway from 0.2
    /// to 0.4 is simply 0.3.
    /// </summary>
    [Theory]
    [InlineData(0.9f, 0.1f, 0.5f, 0f)]
    [InlineData(0.1f, 0.9f, 0.25f, 0.05f)]
    [InlineData(0.2f, 0.4f, 0.5f, 0.3f)]
    public void ColorHSV_Lerp_TakesShortWayRoundHue(float from, float to, float t, float expected)
    {
        float hue = ColorHSV.Lerp(new ColorHSV(from, 1f, 1f), new ColorHSV(to, 1f, 1f), t).h;
        Assert.Equal(expected, hue, 3);
    }
}
