using UnityEngine;

namespace Biometrics
{
	/// <summary>
	/// This class is the responsible for saving sensors.
	/// </summary>
	class LoggerSensorTimeF : BiometricLoggerTimeSensor<float> {

		void Awake() {
			base.Awake();
		}

    public override float getValueToStore() {
      // An index of -1 means no sensor is bound, so NaN is logged instead of reading the array.
      if (indexSensor == -1) {
        return float.NaN;
      }
      return coreComponentScript.getSensorValues()[indexSensor];
    }
	}
}
