namespace GarnoNo.Framework
{

    /// What a rewarded video was asked for; RubyFramework.Android_video picks its reward or failure
    /// branch by it.

    public enum AdMode
    {
        Autoplay,
        Ball,
        Bonus,
        Continue,
        Extra,
        Pattern,
        Skin,
        Skip,
        Spin,
        Tap
    }
}
