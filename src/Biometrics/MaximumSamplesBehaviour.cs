namespace Biometrics
{
    /// <summary>
    /// What a logger does once its samples list holds maximumNumberOfSamples: drop the oldest,
    /// keep the list as it is, or stop logging.
    /// </summary>
    public enum MaximumSamplesBehaviour
    {
        DISCARD_SAMPLES,
        DO_NOTHING,
        STOP_LOGGING
    }
}
