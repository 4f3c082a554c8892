using GarnoNo;

/// <summary>
/// Root of a level scene. At start it colours the level's targets and hands their hit and drop
/// events on to the GameManager, which then starts the level.
/// </summary>
public class LevelHandler : MonoSingleton<LevelHandler>
{
    // ================================================
    // UNITY EVENTS
    // ================================================
    private void Start()
    {
        TargetHandler[] targets = GetComponentsInChildren<TargetHandler>();
        GameManager gameManager = MonoSingleton<GameManager>.Instance;

        foreach (TargetHandler target in targets)
        {
            target.SetColor();
            target.OnTargetHit += gameManager.TargetHit;
            target.OnTargetDrop += gameManager.TargetDropped;
        }

        gameManager.StartLevel(targets);
    }
}
