using UnityEngine;

namespace Biometrics
{
	/// <summary>
	/// This class is the responsible for saving arousal.
	/// </summary>
	public class LoggerArousalTimed : BiometricsLoggerTime<float> {

		void Awake() {
			base.Awake();
		}

    /// <summary>
    /// Each stored sample is the current arousal.
    /// </summary>
    public override float getValueToStore() {
      return coreComponentScript.getCurrentArousal();
    }
	}
}
