/*
 * Evaluates subclass rules every frame over rolling windows of the core's readings. Awake finds
 * the core, disabling the component when it is missing, sizes the windows by
 * numberOfSamplesToStore and calls awakeExtraActions. It then starts a thread that waits for the
 * core, fills the emotion counts and per-sensor statistics, and sets isReadyForChecks. From then
 * on, Update pushes the current emotion, arousal, valence, sensor values, time and next queued
 * event into this state and calls checkConditionsAndTriggerActions, whose rules read it through
 * the protected getters. triggerEvent queues events from any thread, and Update takes one per
 * frame.
 */
using System.Collections.Generic;
using UnityEngine;
using System;
using System.Threading;

namespace Biometrics
{
    public abstract class BiometricsRulesetBase : MonoBehaviour
    {
        private BiometricsCore coreScript;

        //Keeps track of emotions
        private SortedList<string, int> emotionCount;

        //Keeps track of received emotions
        public int numberOfSamplesToStore = 50;
        /// <summary>
        /// The window of recent emotions; its Capacity, set in Awake, is the window length, and
        /// emotionCount holds how often each emotion appears in it.
        /// </summary>
        private List<string> emotionsCaptured;

        //Keeps track of max and min arousal and valence
        private float highestArousal = float.MinValue;
        /// <summary>
        /// These extremes cover everything since checks began: values leaving the window do not
        /// change them, and they keep their starting values until the first reading.
        /// </summary>
        private float lowestArousal = float.MaxValue;

        /// <summary>
        /// The sum of the arousal values in the window, updated as values enter and leave.
        /// </summary>
        private float averageAuxArousal = 0;
        private List<float> arousalCaptured;

        private float highestValence = float.MinValue;
        private float lowestValence = float.MaxValue;

        private float averageAuxValence = 0;
        private List<float> valenceCaptured;


        //Keeps track of sensor information
        private List<List<float>> sensorValuesCaptured;
        /// <summary>
        /// One entry per sensor, indexed like the core's sensor values; these are placeholders
        /// until performRemainingConfigurations replaces them.
        /// </summary>
        private List<float> highestValueSensor;
        private List<float> lowestValueSensor;
        private List<float> averageValueSensorAux;


        //Keeps track of timing
        private float absoluteTime;
        /// <summary>
        /// Frame time summed since the last resetRelativeTime, counted only while checks are
        /// running.
        /// </summary>
        private float relativeTime;

        //Keeps track of events
        private List<string> eventsToProcess;
        private string currentReceivedEvent = String.Empty;
        private string previousReceivedEvent = String.Empty;
        /// <summary>
        /// Guards eventsToProcess between triggerEvent callers and Update.
        /// </summary>
        private Mutex eventAccess;

        /// <summary>
        /// Written by the configuration thread and read by Update on the main thread, hence
        /// volatile.
        /// </summary>
        private volatile bool isReadyForChecks = false;

        /// <summary>
        /// The reciprocal of the window length, e.g. 0.02 for 50 samples, used by every average
        /// getter.
        /// </summary>
        private float averageAuxiliaryDivision;

        protected abstract void checkConditionsAndTriggerActions();

        protected abstract void awakeExtraActions();

        protected void Awake()
        {
            try
            {
                coreScript = GameObject.FindGameObjectWithTag("BiometricsCore").GetComponent<BiometricsCore>();
            }
            catch (NullReferenceException)
            {
                // FindGameObjectWithTag gives null when no object carries the tag, so GetComponent
                // throws; disabling the component keeps Update from running.
                Debug.LogError("Biometrics core has not found. Suspending Rule System.");
                enabled = false;
                return;
            }

            emotionCount = new SortedList<string, int>(StringComparer.InvariantCultureIgnoreCase);
            // Count never exceeds Capacity, because each update removes the oldest entry before
            // adding once the window is full; Capacity therefore stays at numberOfSamplesToStore.
            emotionsCaptured = new List<string>(numberOfSamplesToStore);

            arousalCaptured = new List<float>(numberOfSamplesToStore);
            valenceCaptured = new List<float>(numberOfSamplesToStore);

            sensorValuesCaptured = new List<List<float>>(numberOfSamplesToStore);
            highestValueSensor = new List<float>();
            lowestValueSensor = new List<float>();
            averageValueSensorAux = new List<float>();

            eventsToProcess = new List<string>();
            eventAccess = new Mutex();

            averageAuxiliaryDivision = 1f / numberOfSamplesToStore;

            awakeExtraActions();

            // The wait for the core runs off the main thread, so Awake does not block the frame.
            new Thread(performRemainingConfigurations).Start();
        }

        public bool isExecutingRules()
        {
            return isReadyForChecks;
        }

        protected void Update()
        {
            if (!isReadyForChecks)
            {
                return;
            }

            // All state is updated before the rules run, so the rules see this frame's readings.
            updateEmotion(coreScript.getCurrentEmotion());

            updateArousal(coreScript.getCurrentArousal());

            updateValence(coreScript.getCurrentValence());

            updateSensorsData(coreScript.getSensorValues());

            updateTime();

            updateEvents();

            //Verify if conditions are done and make actions.
            checkConditionsAndTriggerActions();
        }

        private void updateEmotion(string newEmotion)
        {
            // For example, with 50 stored, the 51st emotion removes the first one and lowers that
            // emotion's count by one.
            if (emotionsCaptured.Count >= emotionsCaptured.Capacity)
            {
                string oldEmotion = emotionsCaptured[0];
                emotionsCaptured.RemoveAt(0);

                emotionCount[oldEmotion] = emotionCount[oldEmotion] - 1;
            }

            emotionsCaptured.Add(newEmotion);
            // newEmotion must be one of the keys added from the core's available emotions; the
            // indexer throws KeyNotFoundException for any other.
            emotionCount[newEmotion] = emotionCount[newEmotion] + 1;
        }

        protected string getCurrentEmotion()
        {
            try
            {
                // With no emotion stored the index is -1, and its exception yields an empty
                // string.
                return emotionsCaptured[emotionsCaptured.Count - 1];
            }
            catch (ArgumentOutOfRangeException)
            {
                return String.Empty;
            }
        }

        protected string getPreviousEmotion()
        {
            try
            {
                // With fewer than two stored emotions this gives an empty string.
                return emotionsCaptured[emotionsCaptured.Count - 2];
            }
            catch (ArgumentOutOfRangeException)
            {
                return String.Empty;
            }
        }

        protected bool isMostCapturedEmotion(string emotionToCheck)
        {
            // True for every emotion tied at the top; with happy 3 and sad 3, both match.
            return getMostCapturedEmotion().Contains(emotionToCheck);
        }

        protected bool isLeastCapturedEmotion(string emotionToCheck)
        {
            return getLeastCapturedEmotion().Contains(emotionToCheck);
        }

        /// <summary>
        /// Makes two passes over the counts: the first finds the highest, the second collects each
        /// emotion that has it, in case-insensitive key order. Before setup the result is empty.
        /// </summary>
        protected List<string> getMostCapturedEmotion()
        {
            float highestCount = float.MinValue;

            //Find out what is the highest count
            for (int i = 0; i < emotionCount.Count; ++i)
            {
                float currentCount = emotionCount.Values[i];
                if (highestCount < currentCount)
                {
                    highestCount = currentCount;
                }
            }

            //Find out all the emotions that has such highestCount
            List<string> mostCapturedEmotions = new List<string>();
            for (int i = 0; i < emotionCount.Count; ++i)
            {
                if (emotionCount.Values[i] == highestCount)
                {
                    mostCapturedEmotions.Add(emotionCount.Keys[i]);
                }
            }

            return mostCapturedEmotions;
        }

        /// <summary>
        /// Emotions absent from the window have a count of 0, so while any exist they are the least
        /// captured.
        /// </summary>
        protected List<string> getLeastCapturedEmotion()
        {
            float lowestCount = float.MaxValue;

            //Find out what is the lowest count
            for (int i = 0; i < emotionCount.Count; ++i)
            {
                float currentCount = emotionCount.Values[i];
                if (lowestCount > currentCount)
                {
                    lowestCount = currentCount;
                }
            }

            //Find out all the emotions that has such lowestCount
            List<string> leastCapturedEmotions = new List<string>();
            for (int i = 0; i < emotionCount.Count; ++i)
            {
                if (emotionCount.Values[i] == lowestCount)
                {
                    leastCapturedEmotions.Add(emotionCount.Keys[i]);
                }
            }

            return leastCapturedEmotions;
        }

        private void updateArousal(float newArousal)
        {
            if (arousalCaptured.Count >= arousalCaptured.Capacity)
            {
                float oldArousal = arousalCaptured[0];
                arousalCaptured.RemoveAt(0);

                //update the Average
                averageAuxArousal -= oldArousal;
            }

            if (newArousal > highestArousal)
            {
                highestArousal = newArousal;
            }
            if (newArousal < lowestArousal)
            {
                lowestArousal = newArousal;
            }

            arousalCaptured.Add(newArousal);
            averageAuxArousal += newArousal;
        }

        protected float getAverageArousal()
        {
            // For example, a sum of 25 with a window of 50 gives 0.5.
            return averageAuxArousal * averageAuxiliaryDivision;
        }

        protected float getCurrentArousal()
        {
            try
            {
                return arousalCaptured[arousalCaptured.Count - 1];
            }
            catch (ArgumentOutOfRangeException)
            {
                // Returns 0 while nothing is stored.
                return 0;
            }
        }

        protected float getPreviousArousal()
        {
            try
            {
                return arousalCaptured[arousalCaptured.Count - 2];
            }
            catch (ArgumentOutOfRangeException)
            {
                return 0;
            }
        }

        protected float getHighestArousal()
        {
            return highestArousal;
        }

        protected float getLowestArousal()
        {
            return lowestArousal;
        }

        private void updateValence(float newValence)
        {
            // Uses the same window, sum and extremes scheme as updateArousal.
            if (valenceCaptured.Count >= valenceCaptured.Capacity)
            {
                float oldValence = valenceCaptured[0];
                valenceCaptured.RemoveAt(0);

                //update the Average
                averageAuxValence -= oldValence;
            }

            if (newValence > highestValence)
            {
                highestValence = newValence;
            }
            if (newValence < lowestValence)
            {
                lowestValence = newValence;
            }

            valenceCaptured.Add(newValence);
            averageAuxValence += newValence;
        }

        protected float getAverageValence()
        {
            return averageAuxValence * averageAuxiliaryDivision;
        }

        protected float getCurrentValence()
        {
            try
            {
                return valenceCaptured[valenceCaptured.Count - 1];
            }
            catch (ArgumentOutOfRangeException)
            {
                return 0;
            }
        }

        protected float getPreviousValence()
        {
            try
            {
                return valenceCaptured[valenceCaptured.Count - 2];
            }
            catch (ArgumentOutOfRangeException)
            {
                return 0;
            }
        }

        protected float getHighestValence()
        {
            return highestValence;
        }

        protected float getLowestValence()
        {
            return lowestValence;
        }

        private void updateSensorsData(List<float> updatedSensorsData)
        {
            // Uses the same window scheme as arousal, kept per sensor index.
            if (sensorValuesCaptured.Count >= sensorValuesCaptured.Capacity)
            {
                List<float> oldSensorData = sensorValuesCaptured[0];
                sensorValuesCaptured.RemoveAt(0);

                //update the Average
                for (int i = 0; i < oldSensorData.Count; ++i)
                {
                    averageValueSensorAux[i] -= oldSensorData[i];
                }
            }

            //Compare with highest and lowest
            for (int i = 0; i < updatedSensorsData.Count; ++i)
            {
                // Indexes the statistic lists, which hold as many entries as the core reported
                // sensors at setup.
                if (updatedSensorsData[i] > highestValueSensor[i])
                {
                    highestValueSensor[i] = updatedSensorsData[i];
                }
                if (updatedSensorsData[i] < lowestValueSensor[i])
                {
                    lowestValueSensor[i] = updatedSensorsData[i];
                }
            }

            //Update Average
            for (int i = 0; i < updatedSensorsData.Count; ++i)
            {
                averageValueSensorAux[i] += updatedSensorsData[i];
            }

            sensorValuesCaptured.Add(updatedSensorsData);
        }

        protected float getAverageSensorData(String idSensor)
        {
            // An index of -1 means the name matched no sensor; NaN lets rules tell this apart from
            // a real reading of 0.
            int index = convertSensorToInt(idSensor);

            if (index == -1)
            {
                Debug.LogError("Sensor with ID \"" + idSensor + "\" was not found.");
                return float.NaN;
            }

            return getAverageSensorData(index);
        }

        private float getAverageSensorData(int index)
        {
            return averageValueSensorAux[index] * averageAuxiliaryDivision;
        }

        protected float getSensorCurrentValue(String idSensor)
        {
            int index = convertSensorToInt(idSensor);

            if (index == -1)
            {
                Debug.LogError("Sensor with ID \"" + idSensor + "\" was not found.");
                return float.NaN;
            }

            return getSensorCurrentValue(index);
        }

        private float getSensorCurrentValue(int index)
        {
            try
            {
                // Returns 0 when nothing is stored or when the index exceeds that reading's sensor
                // count.
                return sensorValuesCaptured[sensorValuesCaptured.Count - 1][index];
            }
            catch (ArgumentOutOfRangeException)
            {
                return 0;
            }
        }

        protected float getSensorPreviousValue(String idSensor)
        {
            int index = convertSensorToInt(idSensor);

            if (index == -1)
            {
                Debug.LogError("Sensor with ID \"" + idSensor + "\" was not found.");
                return float.NaN;
            }

            return getSensorPreviousValue(index);
        }

        private float getSensorPreviousValue(int index)
        {
            try
            {
                return sensorValuesCaptured[sensorValuesCaptured.Count - 2][index];
            }
            catch (ArgumentOutOfRangeException)
            {
                return 0;
            }
        }

        protected float getSensorHighestValue(String idSensor)
        {
            int index = convertSensorToInt(idSensor);

            if (index == -1)
            {
                Debug.LogError("Sensor with ID \"" + idSensor + "\" was not found.");
                return float.NaN;
            }

            return getSensorHighestValue(index);
        }

        private float getSensorHighestValue(int index)
        {
            return highestValueSensor[index];
        }

        protected float getSensorLowestValue(String idSensor)
        {
            int index = convertSensorToInt(idSensor);

            if (index == -1)
            {
                Debug.LogError("Sensor with ID \"" + idSensor + "\" was not found.");
                return float.NaN;
            }

            return getSensorLowestValue(index);
        }

        private float getSensorLowestValue(int index)
        {
            return lowestValueSensor[index];
        }

        private int convertSensorToInt(String sensorID)
        {
            // Matches names exactly and case-sensitively, unlike the emotion keys; FindIndex gives
            // -1 when none match.
            return coreScript.getSensorsDescriptionOrName().FindIndex((name) =>
            {
                return name.Equals(sensorID);
            });
        }

        private void updateTime()
        {
            relativeTime += Time.deltaTime;
            // Time.time counts seconds since the game started, while relativeTime counts only
            // frames seen after setup.
            absoluteTime = Time.time;
        }

        public void resetRelativeTime()
        {
            // The next Update starts summing frame time again from 0.
            relativeTime = 0;
        }

        protected float getAbsoluteTime()
        {
            return absoluteTime;
        }

        protected float getRelativeTime()
        {
            return relativeTime;
        }

        private void updateEvents()
        {
            // One event is taken per frame: three events triggered in one frame are taken over the
            // next three frames, each step moving the earlier one to previousReceivedEvent.
            if (eventsToProcess.Count > 0)
            {
                eventAccess.WaitOne();

                previousReceivedEvent = currentReceivedEvent;
                currentReceivedEvent = eventsToProcess[0];
                eventsToProcess.RemoveAt(0);

                eventAccess.ReleaseMutex();
            }
        }

        public void triggerEvent(string eventName)
        {
            eventAccess.WaitOne();
            // Queues the event for Update; eventAccess guards the list, so any thread may call
            // this.
            eventsToProcess.Add(eventName);
            eventAccess.ReleaseMutex();
        }

        protected String getCurrentEvent()
        {
            // Keeps returning the same event on later frames until another one is taken.
            return currentReceivedEvent;
        }

        protected String getPreviousEvent()
        {
            return previousReceivedEvent;
        }

        private void performRemainingConfigurations()
        {
            // Polls once per second.
            while (!coreScript.isReadyToReceiveRequests()) {
                Thread.Sleep(1000);
            }

            List<String> emotionsAvailable = coreScript.getAvailableEmotions();
            for (int i = 0; i < emotionsAvailable.Count; ++i)
            {
                // Add throws on a duplicate key, so the available emotions must differ even when
                // case is ignored.
                emotionCount.Add(emotionsAvailable[i], 0);
            }

            // The sensor count is fixed here from a single reading of the core's values.
            int numberOfSensors = coreScript.getSensorValues().Count;

            highestValueSensor = new List<float>(numberOfSensors);
            lowestValueSensor = new List<float>(numberOfSensors);
            averageValueSensorAux = new List<float>(numberOfSensors);

            for (int i = 0; i < numberOfSensors; ++i)
            {
                highestValueSensor.Add(float.MinValue);
                lowestValueSensor.Add(float.MaxValue);

                averageValueSensorAux.Add(0);
            }

            // Set last, so Update starts using the tables only after they are filled.
            isReadyForChecks = true;
        }
    }
}
