/// <summary>
/// The game's sounds. SoundManager indexes its clip and mixer group lists by these values, so
/// the order must match those lists.
/// </summary>
public enum AudioTypes
{
    ButtonClick,
    WooshSmall,
    ThrowTheBall,
    BallHitWalls,
    ImpactOnTarget,
    TargetHitFloor,
    GlassBreak,
    Explosion
}
