/// <summary>
/// What a market item shows: selected, owned, or the way it can still be unlocked.
/// </summary>
public enum MarketState
{
    Selected,
    Unlocked,
    Buy,
    Watch,
    LockedSecret,
    FollowRuby,
    PremiumPack
}
