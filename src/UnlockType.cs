/// <summary>
/// How a ball or pattern is unlocked.
/// </summary>
public enum UnlockType
{
    Default,
    Ruby,
    Video,
    Secret,
    FollowRuby,
    PremiumPack
}
