/*
 * Drives the game frame by frame under xUnit and checks what a player or the saved data would see:
 * level progression and reloads, throwing at targets, the sling animation, the admin panel,
 * palette colouring, currency, the pinata bonus, UI fades, and rules such as level order and input
 * parsing. Each test boots with Boot, lets the scene start with Frames, advances time with Step,
 * Tick or Until, then reads singletons, scene objects or private fields through Get. The static
 * properties look up the MonoSingleton instance on every access, so after a reload they see the
 * new instance. Several tests end by requiring Debug.ErrorCount to be zero, so any error logged
 * during the run fails them.
 */
using System;
using System.Linq;
using GarnoNo;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

public class GameJobsTests : GameTest
{
    private static readonly Color Red = new Color(1f, 0f, 0f);
    private static UserDataManager User => MonoSingleton<UserDataManager>.Instance;
    private static GameManager Game => MonoSingleton<GameManager>.Instance;
    /// <summary>
    /// Name of the current LevelHandler object, which the tests compare with scene names such as
    /// "Level2".
    /// </summary>
    private static string Level => MonoSingleton<LevelHandler>.Instance.name;
    /// <summary>
    /// Index 0 is the palette the game shows by default in these tests; index 1 is the one chosen
    /// through the colour override dropdown.
    /// </summary>
    private static ColorPalette Palette(int i) => Scenes.Colors.ColorPalette[i];

    /// <summary>Boots the game at a zero-based saved level; the level loads with the next frames.</summary>
    private static void Boot(int level = 0)
    {
        Scenes.Boot();
        // The saved level is zero-based: 0 loads "Level1" and 1 loads "Level2".
        User.CurrentLevel = level;
    }

    /// <summary>Runs the frames a (re)load takes: game scene Start, then the level's Start.</summary>
    private static GameManager Frames()
    {
        // Called after every boot, reload, next, replay or skip, before Level or BallCount is
        // read, so the new level's objects exist.
        for (int i = 0; i < 3; i++)
            Engine.Step();
        return Game;
    }

    private static void Until(Func<bool> done, float seconds = 5f)
    {
        // Steps in sixtieths of a second and checks done before each step, so at the default five
        // seconds it runs about 300 steps. On timeout it returns quietly and the assert that
        // follows reports the failure.
        for (float t = 0; t < seconds && !done(); t += 1f / 60f)
            Engine.Step();
    }

    private static void Near(Color expected, Color actual) =>
        Assert.True(Mathf.Abs(expected.r - actual.r) + Mathf.Abs(expected.g - actual.g) + Mathf.Abs(expected.b - actual.b) + Mathf.Abs(expected.a - actual.a) < 0.02f, $"{expected} != {actual}");

    private static void Near(Vector3 expected, Vector3 actual, float tolerance = 0.02f) =>
        Assert.True(Vector3.Distance(expected, actual) < tolerance, $"{expected} != {actual}");

    /// <summary>
    /// Finds the screen as a direct child of "Canvas" by name and reads its CanvasGroup alpha; the
    /// screen tests map names to alphas through it.
    /// </summary>
    private static float Alpha(string screen) => GameObject.Find("Canvas").transform.Find(screen).GetComponent<CanvasGroup>().alpha;

    /// <summary>
    /// Adds a MeshFilter with the shared test mesh and tints it, so handlers that read or recolour
    /// a mesh have one; GetMeshColor reads the tint back.
    /// </summary>
    private static MeshFilter MeshOf(GameObject go, Color color)
    {
        MeshFilter filter = go.AddComponent<MeshFilter>();
        filter.sharedMesh = Scenes.Mesh();
        filter.ChangeMeshColor(color);
        return filter;
    }

    /// <summary>Throws the rest of the balls down past the targets and lets them drop.</summary>
    private static void Lose()
    {
        // A downward throw sends each ball away from the targets, so every ball is spent without a
        // hit; the one-second tick lets the last ones fall and the loss register.
        while (Game.BallCount > 0)
            Game.ThrowBall(new Vector2(0f, -12f));
        Engine.Tick(1f);
    }

    // ================================================
    // JOBS
    // ================================================
    [Fact]
    public void LevelProgression_NextReplaySkip_ReloadTheGameWithTheDecidedLevel()
    {
        Boot();
        Frames();
        // Saved level 0 loads Level1.
        Assert.Equal("Level1", Level);
        // NextsLevel moves the saved level from 0 to 1, and the following frames load Level2.
        Object.FindObjectOfType<NextLevel>().NextsLevel();
        Frames();
        Assert.Equal(("Level2", 1), (Level, User.CurrentLevel));

        EventsHandler events = MonoSingleton<EventsHandler>.Instance;
        // The timer runs during play and the replay tap stops it at once, before the reload
        // frames, while the saved level stays at 1.
        Assert.True((bool)Get(events, "isTimerRunning"));
        Object.FindObjectOfType<ReplayButtonHandler>().OnReplayButtonTap();
        Assert.False((bool)Get(events, "isTimerRunning"));
        Frames();
        Assert.Equal(("Level2", 1), (Level, User.CurrentLevel));

        Game.SkipLevel();
        Frames();
        Assert.Equal(("Level3", 2), (Level, User.CurrentLevel));
        Game.SkipLevel();
        Frames();
        // After Level3 the scene names wrap to Level1 while the saved index keeps counting to 3;
        // index 3 is still not a boss level.
        Assert.Equal(("Level1", 3, false), (Level, User.CurrentLevel, MonoSingleton<LevelManager>.Instance.IsBossLevel));
        Game.SkipLevel();
        Frames();
        // Index 4 is the first boss level.
        Assert.Equal(("Boss1", true), (Level, MonoSingleton<LevelManager>.Instance.IsBossLevel));
        // After five reloads only one LevelHandler exists, so each reload replaces the old level.
        Assert.Single(Object.FindObjectsOfType<LevelHandler>());
        Assert.Equal(0, Debug.ErrorCount);
    }

    [Fact]
    public void Play_ThrownBallHitsAllTargets_ComboShakesAndLevelCompletes()
    {
        // Saved index 1 is Level2, which starts with three balls.
        Boot(1);
        GameManager game = Frames();
        string events = "";
        game.OnGameOver += won => events += "over " + won + ";";
        game.OnLevelComplete += won => events += "complete " + won + ";";
        UnbreakableTarget[] blocks = Object.FindObjectsOfType<UnbreakableTarget>();
        Assert.Equal(3, game.BallCount);

        // An upward throw spawns a ball that is thrown, collides, trails, spins, uses the first
        // ball mesh, plays the throw sound and takes one ball from the count.
        game.ThrowBall(new Vector2(0f, 12f));
        PlayerHandler ball = Object.FindObjectOfType<PlayerHandler>();
        Assert.True(ball.IsThrown && ball.CircleCollider.enabled && ball.trailRenderer.emitting);
        Assert.Equal(RigidbodyType2D.Dynamic, ball.rigidbody2d.bodyType);
        Assert.NotEqual(0f, ball.rigidbody2d.angularVelocity);
        Assert.Same(Scenes.Balls[0].Mesh, ball.GetComponent<MeshFilter>().sharedMesh);
        Assert.Contains(Object.FindObjectsOfType<SoundObject>(), s => s.AudioType == AudioTypes.ThrowTheBall);
        Assert.Equal(2, game.BallCount);
        Engine.Step();
        // One step after the throw the recorded velocity still points up at more than 10 units per
        // second.
        Assert.True(ball.GetComponent<LastVelocityDetector>().LastVelocity.y > 10f);

        // Waits until every unbreakable block has woken from sleep. By then they are dynamic, all
        // breakable targets are gone, and the combo counter reads 2.
        Until(() => blocks.All(b => !b.IsSleeping));
        Assert.All(blocks, b => Assert.Equal(RigidbodyType2D.Dynamic, b.rigidbody2d.bodyType));
        Assert.Empty(Object.FindObjectsOfType<BreakableTarget>());
        Assert.Equal(2, MonoSingleton<ComboManager>.Instance.comboCounter);
        Transform camera = Camera.main.transform;
        Vector3 rest = camera.localPosition;
        // A manual hit shakes the camera within one step, so its local position leaves its rest
        // value.
        game.TargetHit(blocks[0]);
        Engine.Step();
        Assert.NotEqual(rest, camera.localPosition);
        // Creating and destroying a ShakeHandler must leave the OnCameraShake listener count as it
        // was, so a destroyed handler keeps no subscription.
        int shakers = game.OnCameraShake.GetInvocationList().Length;
        Object.Destroy(Make<ShakeHandler>().gameObject);
        Engine.Step();
        Assert.Equal(shakers, game.OnCameraShake.GetInvocationList().Length);

        Until(() => events.Length > 0);
        // Game over fires before level complete, both with true, and every target is gone.
        Assert.Equal("over True;complete True;", events);
        Assert.Empty(Object.FindObjectsOfType<TargetHandler>());

        // A hand-built breakable target flagged as TNT, with a red child mesh for the game to
        // recolour.
        BreakableTarget tnt = Make<BreakableTarget>(t => { t.gameObject.AddComponent<SpriteRenderer>(); Set(t, "isTnt", true, "childMesh", MeshOf(Child(t, "Mesh"), Red)); });
        tnt.SendMessage("OnTriggerEnter2D", ball.CircleCollider);
        Engine.Step();
        // Unity's overloaded == reports a destroyed object as null, so this checks the trigger
        // destroyed the TNT within one step and set off the explosion sound.
        Assert.True(tnt == null);
        Assert.Contains(Object.FindObjectsOfType<SoundObject>(), s => s.AudioType == AudioTypes.Explosion);
        ObstacleHandler obstacle = Make<ObstacleHandler>(h => { h.gameObject.AddComponent<Rigidbody2D>(); Set(h, "childMesh", MeshOf(Child(h, "Mesh"), Red)); });
        // A new obstacle starts kinematic, and its red mesh is recoloured to the palette's bar
        // colour.
        Assert.Equal(RigidbodyType2D.Kinematic, obstacle.rigidbody2d.bodyType);
        Near(Palette(0).BarColor, ((MeshFilter)Get(obstacle, "childMesh")).GetMeshColor());
        obstacle.transform.localScale = Vector3.one * 2f;
        // RevertBack restores a scale of one and makes the obstacle dynamic.
        obstacle.RevertBack();
        Assert.Equal((Vector3.one, RigidbodyType2D.Dynamic), (obstacle.transform.localScale, obstacle.rigidbody2d.bodyType));
        Joint2D joint = null;
        // Builds a wrecking ball from a child "Ball" with a body and joint and a child "Link" with
        // a ChainHandler.
        WreckingBallHandler wrecking = Make<WreckingBallHandler>(h => { joint = Child(h, "Ball", typeof(Rigidbody2D), typeof(Joint2D)).GetComponent<Joint2D>(); Set(h, "ball", joint.GetComponent<Rigidbody2D>()); Child(h, "Link", typeof(ChainHandler)); });
        Engine.Tick(0.2f);
        // While the joint holds, the ball stays at height 0.
        Assert.Equal(0f, joint.transform.position.y, 3);
        // Sending the joint-break message to the link must unparent the ball and disable its
        // joint; after half a second the ball has fallen below -0.5.
        wrecking.transform.Find("Link").SendMessage("OnJointBreak2D", joint);
        Engine.Tick(0.5f);
        Assert.True(joint.transform.parent == null && !joint.enabled && joint.transform.position.y < -0.5f);
        Assert.Equal(0, Debug.ErrorCount);
    }

    [Fact]
    public void Sling_PullTurnsSizesAndShakes_ResetSpringsBack()
    {
        Boot();
        Frames();
        // Builds a sling by hand: a blob at local (0, 1) with an aim line, a ball holder and two
        // width curves, and a ball collider as PlayerBall.
        SlingAnimationHandler sling = Make<SlingAnimationHandler>(s =>
        {
            GameObject blob = Child(s, "Blob");
            blob.transform.localPosition = new Vector3(0f, 1f);
            Set(s, "blob", Set(blob.AddComponent<AimBlobHandler>(), "line", Child(blob.transform, "Line", typeof(LineRenderer)).GetComponent<LineRenderer>(),
                "ballHolderSpriteRenderer", Child(blob.transform, "Holder", typeof(SpriteRenderer)).GetComponent<SpriteRenderer>(),
                "minCurve", new AnimationCurve(new Keyframe(0f, 0.1f), new Keyframe(1f, 0.2f)), "maxCurve", new AnimationCurve(new Keyframe(0f, 0.5f), new Keyframe(1f, 1f))));
            s.PlayerBall = Child(s, "Ball", typeof(CircleCollider2D)).GetComponent<CircleCollider2D>();
        });
        Engine.Step();
        AimBlobHandler blob = (AimBlobHandler)Get(sling, "blob");
        LineRenderer line = (LineRenderer)Get(blob, "line");
        // At rest the line's y scale is 0.05 and it starts in the palette's aim blob colour.
        Assert.Equal(0.05f, line.transform.localScale.y, 3);
        Near(Palette(0).UIColorss.AimBlob, line.startColor);

        // A pull of 0.5 at 30 degrees rotates the sling to 30 and stretches the line to 0.775. The
        // end colour moves 15% toward white, the holder shrinks to half, and the ball sits at 1 -
        // 2 × 0.775 = -0.55 while the blob stays at rest.
        sling.UpdateLine(30f, 0.5f);
        Engine.Step();
        Assert.Equal(30f, sling.transform.eulerAngles.z, 2);
        Assert.Equal(0.775f, line.transform.localScale.y, 3);
        Assert.Equal(0.6f, line.widthCurve.keys[1].value, 3);
        Near(Color.Lerp(Palette(0).UIColorss.AimBlob, Color.white, 0.15f), line.endColor);
        Near(Vector3.one * 0.5f, ((SpriteRenderer)Get(blob, "ballHolderSpriteRenderer")).transform.localScale);
        Near(new Vector3(0f, 1f - 2f * 0.775f), sling.PlayerBall.transform.localPosition);
        Near(new Vector3(0f, 1f), blob.transform.localPosition);

        // A full pull moves the blob itself; ResetSling must spring angle, line and blob back
        // within 0.6 s.
        sling.UpdateLine(-20f, 1f);
        Engine.Step();
        Assert.NotEqual(new Vector3(0f, 1f), blob.transform.localPosition);
        sling.ResetSling();
        Engine.Tick(0.6f);
        // StayInAngle brings the Euler angle into a signed range, so a rest angle read as 360
        // still compares as 0.
        Assert.Equal(0f, Helper.StayInAngle(sling.transform.eulerAngles.z), 2);
        Assert.Equal(0.05f, line.transform.localScale.y, 3);
        Near(new Vector3(0f, 1f), blob.transform.localPosition);

        // A five-point arc with xDistance 2; OnValidate is sent by hand to build the line.
        SlingLineGenerator generator = Make<SlingLineGenerator>(g => { g.gameObject.AddComponent<LineRenderer>(); g.xDistance = 2f; g.pointCount = 5; });
        generator.SendMessage("OnValidate", null);
        LineRenderer arc = generator.GetComponent<LineRenderer>();
        Assert.Equal(5, arc.positionCount);
        // The points run evenly from x = -2 to 2 and dip to -1 in the middle; index 1 expects y =
        // -√0.5 ≈ -0.707, which is -sin 45°.
        Near(new Vector3(-2f, 0f), arc.GetPosition(0));
        Near(new Vector3(-1f, -Mathf.Sqrt(0.5f)), arc.GetPosition(1));
        Near(new Vector3(0f, -1f), arc.GetPosition(2));
        Near(new Vector3(2f, 0f), arc.GetPosition(4));
        Assert.Equal(0, Debug.ErrorCount);
    }

    [Fact]
    public void AdminPanel_SixthClickShowsIt_ApplyStoresOverridesAndReloads()
    {
        Boot();
        Frames();
        GameObject.Find("AdminButton").GetComponent<Button>().onClick.Invoke();
        Engine.Step();
        AdminPanelHandler admin = Object.FindObjectOfType<AdminPanelHandler>();
        GameObject content = (GameObject)Get(admin, "content");
        // Five activation clicks leave the panel hidden; only the sixth shows it.
        for (int i = 0; i < 5; i++)
            admin.SendMessage("OnActivationButtonClick", null);
        Assert.False(content.activeSelf);
        admin.SendMessage("OnActivationButtonClick", null);
        Assert.True(content.activeSelf);

        admin.SendMessage("OnBallAmountOverrideToggle", true);
        admin.SendMessage("OnBallAmountChange", "5");
        admin.SendMessage("OnLevelOverrideToggle", true);
        admin.SendMessage("OnLevelChange", "2");
        admin.SendMessage("OnColorOverrideToggle", true);
        ColorOverrideHandler colors = Object.FindObjectOfType<ColorOverrideHandler>();
        // The colour dropdown offers two options, one per palette.
        Assert.Equal(2, colors.Dropdown.options.Count);
        colors.Dropdown.value = 1;
        // Editing the fields and toggles alone must not touch the saved overrides; they are stored
        // only on Apply.
        Assert.False(User.IsBallAmountOverride || User.IsLevelOverride || User.IsColorOverride);

        admin.SendMessage("OnApplyButtonClick", null);
        GameManager game = Frames();
        // The level input is one-based: entering 2 gives saved index 1 and Level2, and the 5 balls
        // take effect after the reload.
        Assert.Equal(("Level2", 1, 5), (Level, User.CurrentLevel, game.BallCount));
        Assert.Equal(1, User.ColorOverrideDropdownIndex);
        // The stored dropdown index 1 selects palette 1 for the background.
        Near(Palette(1).BackgroundColor, MonoSingleton<LevelColorManager>.Instance.GetBackgroundColor());
        Assert.Equal(0, Debug.ErrorCount);
    }

    [Fact]
    public void Colours_HandlersTakeTheLevelPalette_TweensRunAsDescribed()
    {
        Boot(1);
        Material boss = new Material(Shader.Find("Standard"));
        // Made before the level's frames run, so the handler takes part in the level start with
        // the boss material.
        Make<BackgroundMoveHandler>(h => Set(h, "bossMaterial", boss));
        Frames();
        ColorPalette palette = Palette(0);
        // Targets take the palette's target colours in order, as listed by
        // GetComponentsInChildren.
        Assert.Equal(palette.TargetColor, Object.FindObjectOfType<LevelHandler>().GetComponentsInChildren<TargetHandler>()
            .Select(t => ((MeshFilter)Get(t, "childMesh")).GetMeshColor()).ToList());
        // On a normal level the boss material stays fully transparent.
        Assert.Equal(0f, boss.color.a);
        SpriteRenderer background = Make<BackgroundColorHandler>(h => h.gameObject.AddComponent<SpriteRenderer>()).spriteRenderer;
        MeshRenderer background3D = Make<BackgroundColorHandler3D>(h => h.gameObject.AddComponent<MeshRenderer>().sharedMaterial = new Material(Shader.Find("Standard"))).meshRenderer;
        Image bar = Make<BarColorHandler>(h => h.gameObject.AddComponent<Image>()).image;
        Image ui = Make<UIColorHandler>(h => h.gameObject.AddComponent<Image>()).image;
        MeshFilter sprite3D = null;
        // Its sprite is red and its mesh white, so a red mesh after a step shows the sprite colour
        // was copied over.
        Make<ObjectSpriteTo3DHandler>(h =>
        {
            h.gameObject.AddComponent<SpriteRenderer>().color = Red;
            Set(h, "meshFiler", sprite3D = MeshOf(h.gameObject, Color.white));
        });
        Engine.Step();
        Near(palette.BackgroundColor, background.color);
        Near(palette.BackgroundColor, background3D.sharedMaterial.color);
        Near(palette.BarColor, bar.color);
        Near(palette.UIColor, ui.color);
        Near(Red, sprite3D.GetMeshColor());

        Color blue = new Color(0f, 0f, 1f);
        MeshFilter fading = MeshOf(new GameObject("Fading"), blue);
        // Starts a fade on a blue mesh; after 0.3 s the mesh must show the packed colour given
        // through ToColor.
        ColorFade fade = fading.gameObject.AddComponent<ColorFade>();
        fade.StartColorFade(fading);
        // Darken with a one-second animation toward value 0.5 halves the blue channel at about 1 s
        // and is back to full blue at about 2 s.
        MeshFilter darken = Make<Darken>(d => { MeshOf(d.gameObject, blue); Set(d, "animTime", 1f, "targetValueV", 0.5f); }).meshFilter;
        // The colour animation waits 0.5 s: blue at 0.3 s, red by 0.7 s.
        MeshColorAnimation animation = Make<MeshColorAnimation>(a => { MeshOf(a.gameObject, blue); Set(a, "delay", 0.5f, "colorToFade", Red); });
        // StepMover steps of 0.5 s are expected at (1, 2) near 1 s, (0, 2) near 1.5 s and the
        // origin by 3 s, each within 0.1.
        StepMover mover = Make<StepMover>(m => Set(m, "moveByX", 1f, "moveByY", 2f, "stepDuration", 0.5f));
        Engine.Tick(0.3f);
        Near(((uint)0xf6eddcff).ToColor(), fading.GetMeshColor());
        Near(blue, animation.meshFilter.GetMeshColor());
        // Moving the faded object down to y = -3 must bring back its original blue within 0.4 s.
        fading.transform.position = new Vector3(0f, -3f);
        Engine.Tick(0.4f);
        Near(blue, fading.GetMeshColor());
        Near(Red, animation.meshFilter.GetMeshColor());
        Engine.Tick(0.31f);
        Near(new Color(0f, 0f, 0.5f), darken.GetMeshColor());
        Near(new Vector3(1f, 2f), mover.transform.position, 0.1f);
        Engine.Tick(0.5f);
        Near(new Vector3(0f, 2f), mover.transform.position, 0.1f);
        Engine.Tick(0.5f);
        Near(blue, darken.GetMeshColor());
        Engine.Tick(1f);
        Near(Vector3.zero, mover.transform.position, 0.1f);

        // Saved index 4 is the boss level, where all targets are white and the boss material takes
        // the boss star colour and scrolls its texture offset.
        User.CurrentLevel = 4;
        Game.ReloadLevel();
        Make<BackgroundMoveHandler>(h => Set(h, "bossMaterial", boss));
        Frames();
        Assert.All(Object.FindObjectsOfType<TargetHandler>(), t => Near(Color.white, ((MeshFilter)Get(t, "childMesh")).GetMeshColor()));
        Near(palette.BossStarColor, boss.color);
        Engine.Tick(0.5f);
        Assert.NotEqual(Vector2.zero, boss.GetTextureOffset("_MainTex"));
        Assert.Equal(0, Debug.ErrorCount);
    }

    [Fact]
    public void Currency_AddCurrencyPersistsAndPanelCountsUp_IconShowsWhenAffordable()
    {
        Boot();
        // The new-item icon starts hidden while the balance is 0.
        GameObject icon = Make<MarketNewIconHandler>().gameObject;
        Frames();
        TextMeshProUGUI text = GameObject.Find("CurrencyText").GetComponent<TextMeshProUGUI>();
        Assert.Equal("0", text.text);
        Assert.False(icon.activeSelf);
        double delta = 0;
        // Records the amount each currency update reports.
        User.OnCurrencyUpdate += (amount, instant) => delta = amount;

        // A non-instant add reports 150, saves it as the string "150" and shows the icon at once,
        // while the text counts up: half a second in it reads between 60 and 90.
        User.AddCurrency(150, false);
        Assert.Equal((150d, "150"), (delta, PlayerPrefs.GetString("Currency")));
        Assert.True(icon.activeSelf);
        Engine.Tick(0.5f);
        Assert.InRange(int.Parse(text.text), 60, 90);
        Engine.Tick(0.2f);
        User.AddCurrency(50, false);
        Engine.Tick(1.1f);
        Assert.Equal("200", text.text);
        // AddCurrency with no second argument updates the text at once.
        User.AddCurrency(10);
        Assert.Equal("210", text.text);
        // With the panel's parent inactive, even a non-instant change of -200 must set the text
        // straight to 10, and a balance of 10 hides the icon.
        text.transform.parent.gameObject.SetActive(false);
        User.AddCurrency(-200, false);
        Assert.Equal("10", text.text);
        Assert.False(icon.activeSelf);
        Assert.Equal(0, Debug.ErrorCount);
    }

    [Fact]
    public void Pinata_HitFlashesAndBursts_RubiesPayOnTheFloorAndRopeFollows()
    {
        Boot();
        Frames();
        MonoSingleton<LevelManager>.Instance.LoadPinataLevel();
        Engine.Step();
        PinataManager manager = MonoSingleton<PinataManager>.Instance;
        PinataHandler pinata = manager.GetComponentInChildren<PinataHandler>();
        // The manager holds its own pinata instance, not the prefab from Scenes.
        Assert.NotSame(Scenes.Pinata, pinata);
        Assert.True(pinata.gameObject.activeInHierarchy);
        Material flash = (Material)Get(manager, "pinataFlashMat");

        // Turns off the normal level so the throw can only hit the pinata.
        MonoSingleton<LevelHandler>.Instance.gameObject.SetActive(false);
        Game.ThrowBall(new Vector2(0f, 12f));
        Until(() => Object.FindObjectsOfType<PinataRuby>().Length > 0, 1f);
        // Within a second the hit spawns three rubies and two bricks, and the flash material shows
        // alpha between 0.3 and 0.5 that fades to 0 within 0.3 s.
        Assert.Equal(3, Object.FindObjectsOfType<PinataRuby>().Length);
        Assert.Equal(2, Object.FindObjectsOfType<PinataBrick>().Length);
        Assert.InRange(flash.color.a, 0.3f, 0.5f);
        Engine.Tick(0.3f);
        Assert.Equal(0f, flash.color.a);

        // Rubies pay out when they land: each shows "+1", three land for a total of 3, and the
        // bricks are gone.
        Until(() => User.Currency > 0);
        Assert.Contains(Object.FindObjectsOfType<HitRubyText>(), t => ((TMP_Text)Get(t, "scoreText")).text == "+1");
        Engine.Tick(1f);
        Assert.Equal(3d, User.Currency);
        Assert.Empty(Object.FindObjectsOfType<PinataBrick>());

        Transform body = (Transform)Get(pinata, "body");
        // A body at (1, 1) lies √2 ≈ 1.414 from the pinata origin at 45°, so the rope's x scale
        // must equal that distance and its z rotation that angle.
        body.localPosition = new Vector3(1f, 1f);
        Engine.Step();
        Transform rope = pinata.GetComponentInChildren<PinataRopeHandler>().transform;
        Assert.Equal(Mathf.Sqrt(2f), rope.localScale.x, 3);
        Assert.Equal(45f, rope.localEulerAngles.z, 1);
        Assert.Equal(0, Debug.ErrorCount);
    }

    [Fact]
    public void UiTransitions_FadesReturnTheirDelays_SmallHandlersDoWhatTheySay()
    {
        Boot();
        Frames();
        UIHandler ui = Object.FindObjectOfType<UIHandler>();
        CanvasGroup from = GameObject.Find("MainMenu").GetComponent<CanvasGroup>(), to = GameObject.Find("InGame").GetComponent<CanvasGroup>();
        // With a 0.1 s delay the transition reports 0.7 s, matching 0.1 plus two 0.3 s fades;
        // FadeOutSingle reports one 0.3 s fade.
        Assert.Equal(0.7f, ui.Transition(UIHandlerType.MainMenu, UIHandlerType.InGame, 0.1f), 3);
        Assert.Equal(0f, to.alpha);
        // At 0.35 s the old screen has faded out and the new one has not yet risen; by 0.75 s the
        // new one is opaque and interactable.
        Engine.Tick(0.35f);
        Assert.Equal((0f, 0f), (from.alpha, to.alpha));
        Engine.Tick(0.4f);
        Assert.Equal((1f, true), (to.alpha, to.interactable));
        Assert.Equal(0.5f, ui.TransitionTo(UIHandlerType.MainMenu, 0.2f), 3);
        Assert.Equal(0.3f, ui.FadeOutSingle(UIHandlerType.InGame), 3);

        // A loading screen at alpha 0.5 must rise to at least 0.9 in one step and be gone after
        // half a second.
        CanvasGroup loading = Make<LoadingUIHandler>(h => { h.gameObject.AddComponent<CanvasGroup>().alpha = 0.5f; h.gameObject.AddComponent<MenuFadeHandler>(); }).GetComponent<CanvasGroup>();
        CanvasGroup opaque = Make<BaseUIHandler>(h => h.gameObject.AddComponent<CanvasGroup>().alpha = 0.2f).GetComponent<CanvasGroup>();
        // The drag tutorial panel holds two hand children, "A" and "B"; after start the second, B,
        // is hidden.
        DragTutorialHandler drag = Make<DragTutorialHandler>(d => { d.gameObject.AddComponent<CanvasGroup>(); GameObject hand = Child(d, "Panel"); Child(hand.transform, "A"); Child(hand.transform, "B"); });
        GameObject disabled = Make<DisableOnStart>().gameObject;
        // On a 1080 × 2400 screen the notch handler insets the rect by 50 at the bottom and 70 at
        // the top, and the camera keeps its physical settings and 40° field of view.
        Screen.SetResolution(1080, 2400, true);
        RectTransform notch = Make<IPhoneXUIHandler>(h => h.gameObject.AddComponent<RectTransform>()).rectTransform;
        Camera camera = Make<CameraSizeHandler>(h => { Camera c = h.gameObject.AddComponent<Camera>(); c.usePhysicalProperties = true; c.fieldOfView = 40; }).GetComponent<Camera>();
        Engine.Step();
        Assert.Equal(1f, opaque.alpha);
        Assert.InRange(loading.alpha, 0.9f, 1f);
        Assert.False(drag.transform.GetChild(0).GetChild(1).gameObject.activeSelf || disabled.activeSelf);
        Assert.Equal((new Vector2(0, 50), new Vector2(0, -70)), (notch.offsetMin, notch.offsetMax));
        Assert.Equal((true, 40f), (camera.usePhysicalProperties, camera.fieldOfView));
        drag.FadeIn();
        Engine.Tick(0.5f);
        Assert.Equal(0f, loading.alpha);
        Assert.Equal(1f, drag.GetComponent<CanvasGroup>().alpha, 2);
        // Fades out, back in and out again; the last completed fade-out must deactivate the
        // tutorial.
        drag.FadeOut();
        Engine.Tick(0.2f);
        drag.FadeIn();
        Engine.Tick(0.55f);
        drag.FadeOut();
        Engine.Tick(0.55f);
        Assert.False(drag.gameObject.activeSelf);

        // On a 1536 × 2048 screen the camera size handler turns physical properties off.
        Screen.SetResolution(1536, 2048, true);
        camera = Make<CameraSizeHandler>(h => h.gameObject.AddComponent<Camera>().usePhysicalProperties = true).GetComponent<Camera>();
        Transform target = new GameObject("Target").transform;
        // Starts parented to its target; on start the follower must be detached, then track the
        // target along x while keeping z at -10.
        Camera2DFollow follow = Make<Camera2DFollow>(f => { f.transform.SetParent(target, false); f.transform.localPosition = new Vector3(0, 0, -10); f.Target = target; });
        ParticleSystem shine = Make<BossShine>(b => { ParticleSystem.MainModule main = b.gameObject.AddComponent<ParticleSystem>().main; main.duration = 0.5f; }).particleSystem;
        ParticleSystem confetti = Make<UIConfettiHandler>(c => Set(c, "glowParticles", c.gameObject.AddComponent<ParticleSystem>())).GetComponent<ParticleSystem>();
        TargetFragmentHandler fragment = Make<TargetFragmentHandler>(f => { f.gameObject.AddComponent<Rigidbody2D>(); f.gameObject.SetActive(false); });
        Engine.Step();
        Assert.Null(follow.transform.parent);
        Assert.False(camera.usePhysicalProperties);
        follow.SetInitialPosition(target.position);
        follow.StartFollowing();
        shine.GetComponent<BossShine>().Shine();
        // The confetti is delayed by 0.2 s, so it is not yet playing right after the call but is
        // by 0.6 s.
        confetti.GetComponent<UIConfettiHandler>().PlayConfetti(0.2f);
        fragment.Shatter();
        Assert.True(shine.isPlaying && fragment.gameObject.activeSelf && !confetti.isPlaying);
        // A shattered fragment is active and flies upward at no more than 25 units per second.
        Assert.True(fragment.rigidbody2d.velocity.y >= 0 && fragment.rigidbody2d.velocity.magnitude <= 25f);
        target.position = new Vector3(2f, 0f);
        Engine.Tick(0.6f);
        Assert.True(confetti.isPlaying);
        // The shine's half-second duration is over by 0.6 s and its object is then inactive.
        Assert.False(shine.gameObject.activeSelf);
        Assert.True(follow.transform.position.x > 0.5f);
        Assert.Equal(-10f, follow.transform.position.z, 2);
        Assert.Equal(0, Debug.ErrorCount);
    }

    [Fact]
    public void Screens_PlayOnInGame_ClearedShowsLevelCompleted_SpentShowsContinueUntilMoreBalls_PinataEndsOnBonus()
    {
        Boot();
        Frames();
        Engine.Tick(0.7f);
        // After the start fades only the InGame screen is visible.
        Assert.Equal(new[] { 0f, 1f, 0f, 0f, 0f }, new[] { "MainMenu", "InGame", "Continue", "LevelCompleted", "BonusCompleted" }.Select(Alpha));
        Game.ThrowBall(new Vector2(0f, 12f));
        Engine.Tick(3f);
        // An upward throw clears the level within three seconds and switches to the level
        // completed screen.
        Assert.Equal((0f, 1f), (Alpha("InGame"), Alpha("LevelCompleted")));

        Game.ReloadLevel();
        Frames();
        Lose();
        Engine.Tick(0.7f);
        Assert.Equal((0f, 1f), (Alpha("InGame"), Alpha("Continue")));
        // Adding a ball returns from the continue screen to play.
        Game.AddExtraBall(1);
        Engine.Tick(0.7f);
        Assert.Equal((1f, 0f), (Alpha("InGame"), Alpha("Continue")));
        MonoSingleton<LevelManager>.Instance.LoadPinataLevel();
        // Spending the balls on the pinata level ends on the bonus screen instead of the continue
        // screen.
        Lose();
        Engine.Tick(0.7f);
        Assert.Equal((0f, 1f), (Alpha("InGame"), Alpha("BonusCompleted")));
    }

    [Fact]
    public void TargetHit_ShowsPointPerTargetAtTheTarget()
    {
        Boot();
        Frames();
        Vector3 block = Object.FindObjectOfType<UnbreakableTarget>().transform.position;
        Game.ThrowBall(new Vector2(0f, 12f));
        Until(() => Object.FindObjectOfType<HitScoreText>() != null, 1f);
        HitScoreText score = Object.FindObjectOfType<HitScoreText>();
        Assert.Equal("+1", ((TMP_Text)Get(score, "scoreText")).text);
        // The score popup shows "+1" at the hit block's x position.
        Assert.Equal(block.x, score.transform.position.x, 2);
    }

    [Fact]
    public void ExtraBalls_ShowTheirAmountOnTheInGameScreen()
    {
        Boot();
        Frames();
        Game.AddExtraBall(2);
        ExtraBallBonus bonus = Object.FindObjectOfType<ExtraBallBonus>();
        // The extra-ball popup shows "+2" and is parented under the InGame screen.
        Assert.Equal(("+2", "InGame"), (((TMP_Text)Get(bonus, "scoreText")).text, bonus.transform.parent.name));
    }

    [Fact]
    public void ReviewPrompt_ShowsOnTheFifthCompletedLevel()
    {
        Boot();
        // Presets the rating wait count to 3: the first completion here shows no prompt, the
        // second does.
        PlayerPrefs.SetInt("Rating.WaitCount", 3);
        Frames();
        Game.ThrowBall(new Vector2(0f, 12f));
        Engine.Tick(3f);
        Assert.Null(Object.FindObjectOfType<PopupRating>());
        Object.FindObjectOfType<NextLevel>().NextsLevel();
        Frames();
        Game.ThrowBall(new Vector2(0f, 12f));
        Engine.Tick(3f);
        Assert.NotNull(Object.FindObjectOfType<PopupRating>());
    }

    [Fact]
    public void Throw_PullsTheSlingAgainstTheThrow_BallLeavesFromItsRestPoint_SlingSpringsBack()
    {
        Boot();
        Frames();
        SlingAnimationHandler sling = Object.FindObjectOfType<SlingAnimationHandler>();
        // Throwing at (-4, 10) turns the sling against the throw by up to atan(4 / 10) ≈ 21.8°,
        // while the ball leaves unparented from the sling's position.
        Game.ThrowBall(new Vector2(-4f, 10f));
        PlayerHandler ball = Object.FindObjectOfType<PlayerHandler>();
        Assert.Null(ball.transform.parent);
        Near(sling.transform.position, ball.transform.position);
        Assert.InRange(Helper.StayInAngle(sling.transform.eulerAngles.z), 5f, 21.8f);
        Engine.Tick(0.6f);
        Assert.Equal(0f, Helper.StayInAngle(sling.transform.eulerAngles.z), 2);
    }

    // ================================================
    // RULES
    // ================================================
    [Theory]
    [InlineData(6, "Level2", 0, 4, false)]
    public void LevelManager_SavedLevel_GivesIndexSegmentBossAndScene(int savedLevel, string scene, int segment, int index, bool boss)
    {
        // Saved index 5 follows Level1, Level2, Level3, Level1 and the boss at index 4, so it
        // loads Level2, and its level index is 4 because the boss is not counted.
        Boot(savedLevel - 1);
        Frames();
        LevelManager levels = MonoSingleton<LevelManager>.Instance;
        Assert.Equal((index, segment, boss, scene), (levels.LevelIndex, levels.SegmentIndex, levels.IsBossLevel, Level));
    }

    [Fact]
    public void LevelOrder_PastTheEnd_GivesTheRepeatableOnesInTurn_OrAllWhenNoneRepeats()
    {
        // Builds a scene list where a trailing '*' marks a level as repeatable and is stripped
        // from the name.
        Reorderable_Scene List(params string[] names)
        {
            Reorderable_Scene list = new Reorderable_Scene();
            foreach (string name in names)
                list.List.Add(Set(new SceneField(), "sceneName", name.TrimEnd('*'), "canRepeat", name.EndsWith("*")));
            return list;
        }
        LevelOrder order = Scenes.Asset<LevelOrder>("levels", List("A", "B*", "C*"), "bossLevels", List("X", "Y"));
        // Index 1 is within the list and gives B; past the end only the repeatable levels follow
        // in turn, so 3, 4 and 5 give B, C and B.
        Assert.Equal(new[] { "B", "B", "C", "B" }, new[] { 1, 3, 4, 5 }.Select(i => order.GetLevel(i).SceneName));
        // Boss levels alternate with the index: odd gives Y, even gives X.
        Assert.Equal(new[] { "Y", "X", "Y" }, new[] { 1, 2, 3 }.Select(i => order.GetBossLevel(i).SceneName));
    }

    [Fact]
    public void LevelOverride_RewritesSavedProgress_LaterLevelsContinueFromIt()
    {
        // The override of 3 wins over saved index 7 and rewrites the saved index to 2; the next
        // level then continues from it to index 3.
        Boot(7);
        User.IsLevelOverride = true;
        User.LevelOverride = 3;
        Frames();
        Assert.Equal(("Level3", 2), (Level, User.CurrentLevel));
        User.IsLevelOverride = false;
        Object.FindObjectOfType<NextLevel>().NextsLevel();
        Frames();
        Assert.Equal(("Level1", 3), (Level, User.CurrentLevel));
    }

    [Theory]
    [InlineData(false, false, 0, "0")]
    [InlineData(false, false, 1500, "1500")]
    [InlineData(true, false, 1500, "1.5K")]
    [InlineData(false, true, 1234567, null)]
    public void CurrencyPanel_Formatting_ZeroAbbreviatedOrGrouped(bool abbreviate, bool format, double amount, string expected)
    {
        Make<UserDataManager>().AddCurrency(amount);
        TextMeshProUGUI text = new GameObject("Text").AddComponent<TextMeshProUGUI>();
        Make<CurrencyPanelHandler>(p => Set(p, "currencyText", text, "willAbbrivate", abbreviate, "willFormatCurrency", format));
        Engine.Step();
        // A null expectation means the grouped N0 format of the current culture.
        Assert.Equal(expected ?? amount.ToString("N0"), text.text);
    }

    [Fact]
    public void BallsSpent_LosesAndMarksTheLevel_ReplaysFlagSkipThenExtraBall_CompletionClears()
    {
        Boot();
        GameManager game = Frames();
        bool? won = null;
        game.OnGameOver += w => won = w;
        Lose();
        // Losing reports a lost game and records index 0 as the last played level.
        Assert.Equal((false, 0), (won, User.LastPlayedLevel));

        int[] balls = new int[3];
        bool[] skips = new bool[3];
        // Replays the lost level three times, losing the first two.
        for (int replay = 0; replay < 3; replay++)
        {
            Object.FindObjectOfType<ReplayButtonHandler>().OnReplayButtonTap();
            game = Frames();
            (balls[replay], skips[replay]) = (game.BallCount, GameObject.Find("SkipButton") != null);
            if (replay < 2)
                Lose();
        }
        // The skip button appears from the second replay, and the third replay adds a fourth ball.
        Assert.Equal(new[] { 3, 3, 4 }, balls);
        Assert.Equal(new[] { false, true, true }, skips);

        game.ThrowBall(new Vector2(0f, 12f));
        Until(() => Object.FindObjectsOfType<TargetHandler>().Length == 0);
        Engine.Tick(0.1f);
        Object.FindObjectOfType<NextLevel>().NextsLevel();
        game = Frames();
        // Completing the level and moving on resets the balls to three, hides skip and clears the
        // saved replay count.
        Assert.Equal((3, false), (game.BallCount, GameObject.Find("SkipButton") != null));
        Assert.Equal(0, PlayerPrefs.GetInt("ReplayCount"));
    }

    [Fact]
    public void AdminPanel_Inputs_EmptyLowOrNotANumberGiveThreeBallsAndLevelOne()
    {
        AdminPanelHandler admin = Make<AdminPanelHandler>();
        // Each case gives ball text, level text and the parsed values expected. Ball amounts below
        // the minimum fall back to 3 and levels below 1 to 1; empty, blank or non-numeric text
        // falls back to the same.
        foreach ((string balls, string level, int ballAmount, int levelNumber) in new[] { ("9", "4", 9, 4), ("1", "-4", 3, 1), ("", " ", 3, 1), ("-", "two", 3, 1) })
        {
            admin.OnBallAmountChange(balls);
            admin.OnLevelChange(level);
            Assert.Equal((ballAmount, levelNumber), ((int)Get(admin, "ballAmount"), (int)Get(admin, "level")));
        }
    }
}
