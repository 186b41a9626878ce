/*
 * Binds a sampling logger to one named sensor of the core. The sensor's index is looked up on a
 * background thread once the core accepts requests, and only then does collection start. Awake and
 * setSensorToCollect both stop the logger and empty it before the lookup, so no sample is taken
 * while indexSensor is still -1 or still points at an earlier sensor. Each lookup thread is stored
 * in checker, and a lookup that a newer one has replaced exits without touching the index.
 */
using System;
using UnityEngine;
using System.Threading;

namespace Biometrics
{
    public abstract class BiometricLoggerSensor <T> : BiometricsLoggerBase<T>
    {
        private Thread checker;
        public string sensorToLog = String.Empty;

        /// <summary>
        /// Stays -1 until checkSensorExistence_AUX finds sensorToLog in the core's sensor list.
        /// </summary>
        protected int indexSensor = -1;

        protected void Awake()
        {
            base.Awake();

            try
            {
                // When startAutomatically is set, base.Awake may already have started sampling
                // before the sensor index is known; stopping here waits for that worker to end.
                stopCollecting();
            }
            catch (Exception) { }

            try
            {
                clearSamples();
            }
            catch (Exception e)
            {
                Debug.Log(e.Message);
            }

            // With automatic start and no sensor name, the logger stays stopped and only a warning
            // is logged.
            if (sensorToLog == String.Empty && startsAutomatically())
            {
                Debug.LogWarning("Don't forget to specify which sensor to log.");
                return;
            }

            checkSensorExistence();
        }

        public void setSensorToCollect(String nameOfSensor)
        {
            sensorToLog = nameOfSensor;

            try
            {
                stopCollecting();
            }
            catch (Exception) { }

            try
            {
                clearSamples();
            }
            catch (Exception) { }

            checkSensorExistence();
        }

        private void checkSensorExistence()
        {
            checker = new Thread(checkSensorExistence_AUX);
            checker.Start();
        }

        private void checkSensorExistence_AUX()
        {
            while (!coreComponentScript.isReadyToReceiveRequests())
            {
                // Polls every 10 ms until the core is ready.
                Thread.Sleep(10);
            }

            // A lookup replaced by a later setSensorToCollect leaves the sensor to the later one.
            if (Thread.CurrentThread != checker)
            {
                return;
            }

            int indexOfSensors = BiometricsAuxiliary.findElementInList(coreComponentScript.getSensorsDescriptionOrName(), sensorToLog);

            if (indexOfSensors == -1)
            {
                Debug.LogError("The specified sensor was not found...");
            }
            else
            {
                indexSensor = indexOfSensors;
                if (startsAutomatically())
                {
                    startCollecting();
                }
            }
        }
    }
}
