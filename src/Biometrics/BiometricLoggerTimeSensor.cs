/*
 * A version of the time-limited logger that turns sensorToLog into an index while the run is being
 * prepared, after the core is ready. An empty or unknown name logs an error and returns false, so
 * that run starts no worker and no timer.
 */
using System;
using UnityEngine;

namespace Biometrics
{
    public abstract class BiometricLoggerTimeSensor<T> : BiometricsLoggerTime<T>
    {
        public String sensorToLog = String.Empty;

        protected int indexSensor = -1;

        protected void Awake()
        {
            base.Awake();
        }

        protected override bool extraOperations()
        {
            if (sensorToLog.Equals(String.Empty))
            {
                Debug.LogError("No sensor was specified...");
                return false;
            }

            int indexOfSensors = BiometricsAuxiliary.findElementInList(coreComponentScript.getSensorsDescriptionOrName(), sensorToLog);

            if (indexOfSensors == -1)
            {
                Debug.LogError("The specified sensor was not found...");
                return false;
            }

            indexSensor = indexOfSensors;

            Debug.Log("Time Sensors");
            return true;
        }

        public void setSensorToCollect(String nameOfSensor)
        {
            // Only stores the name; it is looked up at the next startCollectingData.
            sensorToLog = nameOfSensor;
        }

        public String getSensorToCollect()
        {
            return sensorToLog;
        }
    }
}
