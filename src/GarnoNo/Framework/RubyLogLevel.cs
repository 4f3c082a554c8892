namespace GarnoNo.Framework
{

    /// How much RubyLog writes in the editor; each level includes the ones before it.

    public enum RubyLogLevel
    {
        None,
        Error,
        Warning,
        Info
    }
}
