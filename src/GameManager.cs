using System.Collections.Generic;
using GarnoNo;
using GarnoNo.Framework;
using GarnoNo.Rating;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SceneManagement;

/// <summary>
/// Runs a level's play: asks the LevelManager for the level, counts the balls, fires the thrown
/// ones, follows the targets the LevelHandler hands on and raises the game's events. A level is
/// complete when its last target has dropped, and lost when the balls are spent with targets left.
/// </summary>
public class GameManager : MonoSingleton<GameManager>
{
    // ================================================
    // INSPECTOR VARIABLES
    // ================================================
    [SerializeField]
    private string gameScene = "Game";

    [SerializeField]
    private int ballAmount = 3;

    /// <summary>
    /// Where a thrown ball leaves from; this object's position when unset.
    /// </summary>
    [SerializeField]
    private Transform throwPoint;

    /// <summary>
    /// Holds the ball while it is pulled back and springs back as it leaves.
    /// </summary>
    [SerializeField]
    private SlingAnimationHandler sling;

    [SerializeField]
    private UIHandler uiHandler;

    /// <summary>
    /// Where the extra-ball bonus text shows.
    /// </summary>
    [SerializeField]
    private InGameUIHandler inGameUI;

    // ================================================
    // PUBLIC EVENTS
    // ================================================
    public UnityAction OnGameStarted;
    public UnityAction OnBossLevelStarted;
    public UnityAction<TargetHandler> OnObstacleHit;
    /// <summary>
    /// Raised once, when no target is left asleep.
    /// </summary>
    public UnityAction OnFinalTargetHit;
    public UnityAction<bool> OnLevelComplete;
    /// <summary>
    /// True when the level is complete, false when the balls ran out.
    /// </summary>
    public UnityAction<bool> OnGameOver;
    public UnityAction<float> OnCameraShake;
    public UnityAction<float> OnCameraShakeAdd;

    // ================================================
    // GETTER/SETTERS
    // ================================================
    public bool IsAdInProgress { get; set; }

    public int BallCount { get; private set; }

    // ================================================
    // PRIVATE VARIABLES
    // ================================================
    private readonly List<TargetHandler> targets = new List<TargetHandler>();
    private readonly List<PlayerHandler> thrownBalls = new List<PlayerHandler>();
    private bool isPlaying;
    private bool isFinalTargetHit;

    // ================================================
    // UNITY EVENTS
    // ================================================
    private void Start()
    {
        MonoSingleton<LevelManager>.Instance.LoadCurrentLevel();
    }

    /// <summary>
    /// The level is lost once the balls are spent, none is still in flight and every target left
    /// is asleep; a falling target still drops, and may complete the level.
    /// </summary>
    private void Update()
    {
        if (!isPlaying || BallCount > 0)
        {
            return;
        }

        thrownBalls.RemoveAll(ball => ball == null || !ball.IsThrown || !ball.gameObject.activeSelf);
        targets.RemoveAll(target => target == null);

        if (thrownBalls.Count > 0 || targets.Exists(target => !target.IsSleeping))
        {
            return;
        }

        GameOver();
    }

    // ================================================
    // PUBLIC FUNCTIONS
    // ================================================
    /// <summary>
    /// Called by the LevelHandler once its targets are ready.
    /// </summary>
    public void StartLevel(IEnumerable<TargetHandler> levelTargets)
    {
        targets.Clear();
        targets.AddRange(levelTargets);
        thrownBalls.Clear();
        isFinalTargetHit = false;

        UserDataManager userData = MonoSingleton<UserDataManager>.Instance;
        BallCount = userData.IsBallAmountOverride ? userData.BallAmountOverride : ballAmount;
        isPlaying = true;

        RubyFramework.OnGameStarted();

        OnGameStarted?.Invoke();
        uiHandler.Transition(UIHandlerType.MainMenu, UIHandlerType.InGame);

        if (MonoSingleton<LevelManager>.Instance.IsBossLevel)
        {
            OnBossLevelStarted?.Invoke();
        }
    }

    /// <summary>
    /// Extra balls after the balls ran out let the player go on with the level, back on the
    /// in-game screen.
    /// </summary>
    public void AddExtraBall(int amount)
    {
        BallCount += amount;
        ExtraBallBonus.ScoreTextAt(inGameUI.transform, amount);

        if (!isPlaying && BallCount > 0 && targets.Count > 0)
        {
            isPlaying = true;
            uiHandler.Transition(UIHandlerType.Continue, UIHandlerType.InGame);
        }
    }

    /// <summary>
    /// Spends a ball and fires a pooled one; nothing happens without a ball, or during an ad.
    /// The player's drag: the ball sits in the sling pulled back against the throw, and leaves
    /// from the throw point as the sling springs back.
    /// </summary>
    public void ThrowBall(Vector2 velocity)
    {
        if (!isPlaying || BallCount <= 0 || IsAdInProgress)
        {
            return;
        }

        BallCount--;

        PlayerHandler ball = MonoSingleton<ObjectPooler>.Instance.GetPooledObject<PlayerHandler>();
        ball.transform.SetParent(sling.transform, false);
        sling.PlayerBall = ball.CircleCollider;
        sling.UpdateLine(Helper.DirectionToDegree(velocity) - 90f, Mathf.InverseLerp(0, SettingsManager.Settings.MaximumThrowSpeed, velocity.magnitude));
        sling.PlayerBall = null;
        sling.ResetSling();

        ball.transform.position = throwPoint != null ? throwPoint.position : transform.position;
        ball.FireBall(velocity);
        thrownBalls.Add(ball);
    }

    public void TargetHit(TargetHandler target)
    {
        HitScoreText.ScoreTextAt(target.transform.position, SettingsManager.Settings.PointPerTarget);
        OnObstacleHit?.Invoke(target);
        CheckFinalTarget();
    }

    public void TargetDropped(TargetHandler target)
    {
        targets.Remove(target);
        CheckFinalTarget();

        if (isPlaying && targets.Count == 0)
        {
            LevelComplete();
        }
    }

    /// <summary>
    /// Reloads the game scene, so the LevelManager decides the level anew.
    /// </summary>
    public void ReloadLevel()
    {
        SceneManager.LoadScene(gameScene);
    }

    /// <summary>
    /// A skipped level is left behind like a completed one, so the next starts without helpers.
    /// </summary>
    public void SkipLevel()
    {
        FindObjectOfType<PlayerHelper>().ResetHelpingOptions(true);
        MonoSingleton<UserDataManager>.Instance.CurrentLevel++;
        ReloadLevel();
    }

    // ================================================
    // PRIVATE FUNCTIONS
    // ================================================
    private void CheckFinalTarget()
    {
        if (isFinalTargetHit || targets.Exists(target => target != null && target.IsSleeping))
        {
            return;
        }

        isFinalTargetHit = true;
        OnFinalTargetHit?.Invoke();
    }

    /// <summary>
    /// Game over comes first, so listeners that clear state on completion run last. Each
    /// completed level counts towards the review prompt.
    /// </summary>
    private void LevelComplete()
    {
        isPlaying = false;
        OnGameOver?.Invoke(true);
        OnLevelComplete?.Invoke(true);
        uiHandler.Transition(UIHandlerType.InGame, ResultScreen(UIHandlerType.LevelCompleted));
        ReviewManager.CheckAndShowReviewNag(SettingsManager.Settings.ITunesURL);
    }

    private void GameOver()
    {
        isPlaying = false;
        OnGameOver?.Invoke(false);
        MonoSingleton<UserDataManager>.Instance.LastPlayedLevel = MonoSingleton<UserDataManager>.Instance.CurrentLevel;
        uiHandler.Transition(UIHandlerType.InGame, ResultScreen(UIHandlerType.Continue));
    }

    /// <summary>
    /// A game that ends with the piñata bonus level loaded shows the bonus screen instead.
    /// </summary>
    private UIHandlerType ResultScreen(UIHandlerType screen)
    {
        return MonoSingleton<PinataManager>.Instance != null ? UIHandlerType.BonusCompleted : screen;
    }
}
