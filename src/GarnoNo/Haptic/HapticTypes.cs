namespace GarnoNo.Haptic
{
    /// <summary>
    /// Strengths of haptic feedback: a light tick for selections, a firmer one for impacts.
    /// </summary>
    public enum HapticTypes
    {
        Selection,
        MediumImpact
    }
}
