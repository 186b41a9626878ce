using UnityEngine;

namespace Biometrics
{
	/// <summary>
	/// This class is the responsible for saving valence.
	/// </summary>
	public class LoggerValenceTimed : BiometricsLoggerTime<float> {

		void Awake() {
			base.Awake();
		}

    /// <summary>
    /// Each stored sample is the current valence.
    /// </summary>
    public override float getValueToStore() {
      return coreComponentScript.getCurrentValence();
    }
	}
}
