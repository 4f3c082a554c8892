/// <summary>
/// Prize wheel rewards, in the order of RewardManager's sprite list.
/// </summary>
public enum RewardType
{
    Heart,
    MoreRuby,
    Ruby,
    Surprise,
    Sticker
}
