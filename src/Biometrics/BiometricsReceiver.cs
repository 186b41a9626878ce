/*
 * Polls the core in a coroutine every secondsBetweenUpdates and passes emotion, valence, arousal
 * and sensor values to the abstract callbacks that the serialized flags select. Awake finds the
 * core by tag, seeds lastReadEmotion, runs the subclass's SetUpAwake and starts the coroutine.
 * OnEnable and OnDisable then start and stop it. doCoroutine keeps the loop running, and the
 * receiverRuns counter lets only the newest coroutine continue, so a quick stop and restart does
 * not leave two polling loops.
 */
using System.Collections.Generic;
using System.Collections;
using UnityEngine;

namespace Biometrics
{
    public abstract class BiometricsReceiver : MonoBehaviour
    {
        // Specifies if the EmotionalSystem will collect current or previous Emotion.

        [SerializeField]
        private EmotionCollectProcess collectEmotion;

        [SerializeField]
        private bool collectArousal;

        [SerializeField]
        private bool collectValence;

        [SerializeField]
        private bool collectSensorData;

        private BiometricsCore coreComponent;

        /// <summary>
        /// The last emotion passed to OnUpdateEmotion, compared with the core's current one on each
        /// pass.
        /// </summary>
        private string lastReadEmotion;

        private bool doCoroutine;

        private int receiverRuns;

        /// <summary>
        /// Seconds between passes; 0.16 gives about six passes per second.
        /// </summary>
        [SerializeField]
        float secondsBetweenUpdates = 0.16f;

        private void Awake()
        {
            coreComponent = GameObject.FindGameObjectWithTag("BiometricsCore").GetComponent<BiometricsCore>();
            // Seeding with the core's previous emotion means that if the current one already
            // differs, the first pass reports that change as (current, previous).
            lastReadEmotion = coreComponent.getPreviousEmotion();

            // SetUpAwake runs first, so the coroutine's first pass finds the subclass set up.
            SetUpAwake();
            StartReceiver();
        }

        // Unity ends the coroutine when the GameObject is deactivated, so polling stops with the
        // component and starts again when it is enabled.
        private void OnEnable()
        {
            // OnEnable also runs right after Awake; the doCoroutine check in StartReceiver keeps
            // it from starting a second loop.
            StartReceiver();
        }

        private void OnDisable()
        {
            StopReceiver();
        }

        private IEnumerator UpdateBiometricInformation()
        {
            // A coroutine still waiting from before a StopReceiver ends once a newer one starts.
            int run = ++receiverRuns;
            while (doCoroutine && run == receiverRuns)
            {
                //If receive emotional update every frame
                if (collectEmotion == EmotionCollectProcess.CONTINUOUS || collectEmotion == EmotionCollectProcess.BOTH)
                {
                    // Reported on every pass, whether the emotion changed or not.
                    OnUpdateEmotionContinuous(coreComponent.getCurrentEmotion());
                }

                //If only when emotion is updated
                if (collectEmotion == EmotionCollectProcess.UPDATE || collectEmotion == EmotionCollectProcess.BOTH)
                {
                    string emotionRead = coreComponent.getCurrentEmotion();
                    if(emotionRead != lastReadEmotion)
                    {
                        OnUpdateEmotion(emotionRead, lastReadEmotion);
                        lastReadEmotion = emotionRead;
                    }
                }

                //If valence is being collected
                if (collectValence)
                {
                    OnUpdateValence(coreComponent.getCurrentValence());
                }

                //If arousal is being collected
                if (collectArousal)
                {
                    OnUpdateArousal(coreComponent.getCurrentArousal());
                }

                //If sensor data is being collected
                if (collectSensorData)
                {
                    OnUpdateSensorsValues(coreComponent.getSensorValues());
                }

                // WaitForSeconds runs on scaled time, so Time.timeScale changes the polling rate.
                yield return new WaitForSeconds(secondsBetweenUpdates);
            }
        }

        protected abstract void SetUpAwake();

        protected abstract void OnUpdateEmotion(string currentEmotion, string previousEmotion);

        protected abstract void OnUpdateEmotionContinuous(string currentEmotion);

        protected abstract void OnUpdateValence(float currentValence);

        protected abstract void OnUpdateArousal(float currentArousal);

        protected abstract void OnUpdateSensorsValues(List<float> sensorValues);

        protected void StopReceiver()
        {
            // The loop ends at its next check, after the current wait.
            doCoroutine = false;
        }

        protected void StartReceiver()
        {
            if (!doCoroutine)
            {
                doCoroutine = true;
                StartCoroutine(UpdateBiometricInformation());
            }
        }

        protected void startCollectingEmotion(EmotionCollectProcess howToCollectIt)
        {
            // These setters take effect on the loop's next pass.
            collectEmotion = howToCollectIt;
        }

        protected void stopCollectingEmotion()
        {
            collectEmotion = EmotionCollectProcess.NONE;
        }

        protected void startCollectingArousal()
        {
            collectArousal = true;
        }

        protected void stopCollectingArousal()
        {
            collectArousal = false;
        }

        protected void startCollectingValence()
        {
            collectValence = true;
        }

        protected void stopCollectingValence()
        {
            collectValence = false;
        }

        protected void startCollectingSensorData()
        {
            collectSensorData = true;
        }

        protected void stopCollectingSensorData()
        {
            collectSensorData = false;
        }
    }
}
