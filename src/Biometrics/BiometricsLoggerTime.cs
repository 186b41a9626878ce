/*
 * Samples a value on a background thread, as the interval logger does, but each run lasts
 * runTimeMilliseconds. startCollectingData sets keepRunning and starts checkAndPrepare on an
 * auxiliary thread. That method waits for the core, builds a System.Timers.Timer whose Elapsed
 * event calls stopCollectingData, runs the extraOperations hook, and then starts the worker and
 * the timer. keepRunning is checked between these steps, so a stop during preparation ends it
 * before sampling begins. Readers of the samples take the same mutex as the worker.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using System.Threading;
using System.Timers;

namespace Biometrics
{
    public abstract class BiometricsLoggerTime<T> : MonoBehaviour
    {
        /// <summary>
        /// The length of a run and the timer's interval; startCollectingData refuses to start when
        /// it is zero or negative.
        /// </summary>
        public long runTimeMilliseconds;

        protected BiometricsCore coreComponentScript;

        [SerializeField]
        protected List<T> samples;

        private Thread auxiliaryThread;
        private Thread workerThread;

        /// <summary>
        /// Built anew in each checkAndPrepare, so it stays null until the first run gets past the
        /// wait for the core.
        /// </summary>
        private System.Timers.Timer timer;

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

        /// <summary>
        /// Hook run on the auxiliary thread after the core is ready; returning false ends the
        /// preparation without starting the worker or the timer.
        /// </summary>
        protected virtual bool extraOperations()
        {
            Debug.Log("Time");
            return true;
        }

        private void checkAndPrepare()
        {
            // Polls once per second, and also gives up when a stop arrives during the wait.
            while (!coreComponentScript.isReadyToReceiveRequests() && keepRunning)
            {
                Thread.Sleep(1000);
            }
            if (!keepRunning)
            {
                return;
            }

            timer = new System.Timers.Timer(runTimeMilliseconds);

            // Elapsed fires on a thread-pool thread; with 60000 the run stops about a minute after
            // the timer starts.
            timer.Elapsed += OnTimerStopAction;

            // These checks cut preparation short if stopCollectingData cleared keepRunning between
            // steps.
            if (!keepRunning)
            {
                return;
            }

            if (!extraOperations())
            {
                return;
            }

            if (!keepRunning)
            {
                return;
            }

            workerThread = new Thread(performAction);

            if (!keepRunning)
            {
                return;
            }

            workerThread.Start();
            // The timer starts right after the worker, so the run time is counted from the start
            // of sampling.
            timer.Start();
        }

        /// <summary>
        /// Here stopCollectingData runs on the timer's thread, so its joins don't block the main
        /// thread.
        /// </summary>
        private void OnTimerStopAction(System.Object source, ElapsedEventArgs e)
        {
            stopCollectingData();
        }

        private void performAction()
        {
            while (keepRunning)
            {
                Thread.Sleep(millisecondsBetweenReadings);

                bool reachedMaxSamples = samples.Count >= maximumNumberOfSamples;

                if (reachedMaxSamples)
                {

                    if (behaviorWhenMaxSamplesReached.Equals(MaximumSamplesBehaviour.DO_NOTHING))
                    {
                        continue;
                    }

                    if (behaviorWhenMaxSamplesReached.Equals(MaximumSamplesBehaviour.STOP_LOGGING))
                    {
                        // Stopping the timer as well keeps Elapsed from calling stopCollectingData
                        // after the run has ended on its own.
                        keepRunning = false;
                        timer.Stop();
                        return;
                    }

                }

                mutex.WaitOne();

                if (samples.Count >= maximumNumberOfSamples && behaviorWhenMaxSamplesReached.Equals(MaximumSamplesBehaviour.DISCARD_SAMPLES))
                {
                    samples.RemoveAt(0);
                }

                T sample = getValueToStore();

                samples.Add(sample);
                mutex.ReleaseMutex();
            }
        }

        protected void Awake()
        {
            coreComponentScript = GameObject.FindGameObjectWithTag("BiometricsCore").GetComponent<BiometricsCore>();

            samples = new List<T>();

            // Both threads exist from Awake onward, so isCollecting and the joins in
            // stopCollectingData find objects before any start.
            auxiliaryThread = new Thread(checkAndPrepare);
            workerThread = new Thread(performAction);
        }

        public virtual void startCollectingData()
        {
            if (keepRunning)
            {
                //Log already running
                return;
            }

            //Check if time is possible
            if (runTimeMilliseconds <= 0)
            {
                Debug.LogWarning("Logger cannot be executed if runTimeMilliseconds is less or equal to 0.");
                return;
            }

            //Start the thread
            keepRunning = true;

            // A new thread each time, since a Thread object can only be started once.
            auxiliaryThread = new Thread(checkAndPrepare);

            try
            {
                auxiliaryThread.Start();
            }
            catch(Exception) { }
        }

        // The threads and the timer are stopped with the component, so that none samples for it
        // once it is destroyed.
        private void OnDestroy()
        {
            stopCollectingData();
        }

        public void stopCollectingData()
        {
            if (!keepRunning)
            {
                return;
            }

            keepRunning = false;
            // Null when no run has yet reached the timer's creation.
            if (timer != null)
            {
                timer.Stop();
            }

            try
            {
                // Each join can wait up to one one-second poll of the core or one reading
                // interval.
                auxiliaryThread.Join();
            }
            catch (Exception) { }

            try
            {
                workerThread.Join();
            }
            catch (Exception) { }
        }

        public bool isCollecting()
        {
            // True while a run is being prepared or is sampling.
            return keepRunning && (workerThread.IsAlive || auxiliaryThread.IsAlive);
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
            List<T> copy = new List<T>(samples);
            mutex.ReleaseMutex();

            return copy;
        }

        public List<T> getSamples()
        {
            stopCollectingData();
            return samples;
        }

        public void clearSamples()
        {
            mutex.WaitOne();
            samples.Clear();
            mutex.ReleaseMutex();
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
            if (milliseconds <= 0)
            {
                return;
            }

            millisecondsBetweenReadings = milliseconds;
        }

        public long getRunTimeMilliseconds()
        {
            return runTimeMilliseconds;
        }

        public void setRunTimeMilliseconds(long time)
        {
            // Not checked here; the new value is used by the timer built at the next start.
            runTimeMilliseconds = time;
        }
    }
}
