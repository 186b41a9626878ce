/*
 * Samples a value on a background thread at a fixed interval and keeps the results in a
 * size-limited list. Awake finds the core by tag, creates the list and, when startAutomatically is
 * set, starts the worker. startCollecting and stopCollecting set or clear keepRunning, then start
 * a new worker or join the current one. On each pass the worker sleeps, skips the reading while
 * the core isn't ready, applies the behaviour chosen for a full list, and then adds
 * getValueToStore's result under the mutex that the count, index and copy readers also take.
 */
using UnityEngine;
using System.Threading;
using System.Collections.Generic;
using System;

namespace Biometrics
{
    public abstract class BiometricsLoggerBase<T> : MonoBehaviour
    {
        protected BiometricsCore coreComponentScript;

        [SerializeField]
        private bool startAutomatically;

        [SerializeField]
        protected List<T> samples;

        private Thread sampleCollector;

        private bool keepRunning;

        public abstract T getValueToStore();

        /// <summary>
        /// Specifies how the samples list will behave when maximum number of samples is reached. 
        /// Default behaviour: DISCARD_SAMPLES.
        /// </summary>
        [SerializeField]
        protected MaximumSamplesBehaviour behaviorWhenMaxSamplesReached = MaximumSamplesBehaviour.DISCARD_SAMPLES;

        /// <summary>
        /// Stores what is the maximum number of samples to the samples list.
        /// </summary>
        public int maximumNumberOfSamples = 1500;

        /// <summary>
        /// Stores how many milliseconds must be waited in between readings.
        /// </summary>
        [SerializeField]
        protected int millisecondsBetweenReadings = 1000;

        private readonly Mutex mutex = new Mutex();

        protected void Awake()
        {
            coreComponentScript = GameObject.FindGameObjectWithTag("BiometricsCore").GetComponent<BiometricsCore>();

            samples = new List<T>();

            // Created unstarted so that isCollecting can read IsAlive before any start; an
            // unstarted thread reports false.
            sampleCollector = new Thread(performAction);

            if (startAutomatically)
            {
                keepRunning = true;
                sampleCollector.Start();
            }
        }

        // The worker is stopped with the component, so that no thread samples for it once it is
        // destroyed.
        private void OnDestroy()
        {
            stopCollecting();
        }

        public void stopCollecting()
        {
            // Makes repeated stops, including the one from OnDestroy, do nothing.
            if (!keepRunning)
            {
                return;
            }

            keepRunning = false;

            try
            {
                // Join blocks the caller until the worker leaves its loop, which can take up to
                // one sleep of millisecondsBetweenReadings.
                sampleCollector.Join();
            }
            catch (Exception) { }
        }

        public void startCollecting()
        {
            if (keepRunning)
            {
                return;
            }

            // A Thread object can only be started once, so each start needs a new one.
            sampleCollector = new Thread(performAction);

            keepRunning = true;
            sampleCollector.Start();
        }

        public bool isCollecting()
        {
            return keepRunning && sampleCollector.IsAlive;
        }

        public int getNumberOfSamples()
        {
            mutex.WaitOne();
            int copy = samples.Count;
            mutex.ReleaseMutex();

            return copy;
        }

        public T getSampleAt(int position)
        {
            mutex.WaitOne();
            T copy = samples[position];
            mutex.ReleaseMutex();

            return copy;
        }

        public List<T> getCopyOfSamples()
        {
            mutex.WaitOne();
            // A snapshot the caller can iterate while the worker keeps adding.
            List<T> copy = new List<T>(samples);
            mutex.ReleaseMutex();

            return copy;
        }

        public List<T> getSamples()
        {
            // Returns the live list rather than a copy; stopping first keeps the worker from
            // writing to it until startCollecting runs again.
            stopCollecting();
            return samples;
        }

        public void clearSamples()
        {
            mutex.WaitOne();
            samples.Clear();
            mutex.ReleaseMutex();
        }

        public bool startsAutomatically()
        {
            return startAutomatically;
        }

        public MaximumSamplesBehaviour getMaximumSamplesBehaviour()
        {
            return behaviorWhenMaxSamplesReached;
        }

        public void setMaximumSamplesBehaviour(MaximumSamplesBehaviour behaviour)
        {
            behaviorWhenMaxSamplesReached = behaviour;
        }

        public int getMaximumNumberOfSamples()
        {
            return maximumNumberOfSamples;
        }

        public void setMaximumNumberOfSamples(int maxNumberOfSamples)
        {
            maximumNumberOfSamples = maxNumberOfSamples;
        }

        public int getMillisecondsBetweenReadings()
        {
            return millisecondsBetweenReadings;
        }

        public void setMillisecondsBetweenReadings(int milliseconds)
        {
            // Zero or negative values are ignored and the previous interval stays.
            if(milliseconds <= 0)
            {
                return;
            }

            millisecondsBetweenReadings = milliseconds;
        }

        private void performAction()
        {
            while (keepRunning)
            {
                // The sleep comes before the reading, so with 1000 ms the first sample is taken
                // about one second after the start.
                Thread.Sleep(millisecondsBetweenReadings);

                if (!coreComponentScript.isReadyToReceiveRequests())
                {
                    continue;
                }

                bool reachedMaxSamples = samples.Count >= maximumNumberOfSamples;

                if (reachedMaxSamples){

                    // Skips this reading but keeps the loop alive, so sampling resumes once
                    // clearSamples makes room.
                    if (behaviorWhenMaxSamplesReached.Equals(MaximumSamplesBehaviour.DO_NOTHING))
                    {
                        continue;
                    }

                    if (behaviorWhenMaxSamplesReached.Equals(MaximumSamplesBehaviour.STOP_LOGGING))
                    {
                        // Ends the loop at its next check; the samples already stored are kept.
                        keepRunning = false;
                        continue;
                    }
                }

                mutex.WaitOne();

                // DISCARD_SAMPLES drops the oldest entry so the list stays at its maximum, e.g.
                // with a maximum of 1500 the 1501st reading removes index 0. The count is read again
                // here, since clearSamples may have emptied the list meanwhile.
                if (samples.Count >= maximumNumberOfSamples && behaviorWhenMaxSamplesReached.Equals(MaximumSamplesBehaviour.DISCARD_SAMPLES))
                {
                    samples.RemoveAt(0);
                }

                // getValueToStore runs while the mutex is held, so readers wait until it returns.
                T sample = getValueToStore();

                samples.Add(sample);
                mutex.ReleaseMutex();
            }
        }
    }
}
