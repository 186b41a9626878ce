namespace Biometrics
{
    /// <summary>
    /// How a receiver collects the emotion: not at all, on every poll, only on a change, or both.
    /// </summary>
    public enum EmotionCollectProcess
    {
        NONE,
        CONTINUOUS,
        UPDATE,
        BOTH
    }
}
