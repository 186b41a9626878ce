/*
 * A logger whose every sample is the core's current arousal, read on BiometricsLoggerBase's worker
 * thread.
 */
namespace Biometrics
{
    public class LoggerArousal : BiometricsLoggerBase<float>
    {
        
        // Use this for initialization
        void Awake()
        {
            base.Awake();
        }

        public override float getValueToStore()
        {
            return coreComponentScript.getCurrentArousal();
        }
    }
}
