using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Net.Sockets;
using System.Threading;
using UnityEngine;

namespace Biometrics
{
    /// <summary>
    /// Receives emotion, valence, arousal and sensor values from the biometrics service and answers
    /// rule sets, receivers and loggers. The service sends the available emotions, then the
    /// sensors' descriptions or names, then one reading a line ("Rage,-0.6,0.9,800,72"), all
    /// comma-separated. Values are read on a background thread and guarded by one lock.
    /// </summary>
    public class BiometricsCore : MonoBehaviour
    {
        public string host = "localhost";

        public int port = 5555;

        private readonly object valuesLock = new object();

        private bool isReady;

        private List<string> availableEmotions = new List<string>();
        private List<string> sensorsDescriptionOrName = new List<string>();

        private string currentEmotion = String.Empty;
        private string previousEmotion = String.Empty;
        private float currentValence;
        private float currentArousal;
        private List<float> sensorValues = new List<float>();

        private void Awake()
        {
            Thread receiver = new Thread(receiveFromService);
            // The process may end while the service is still sending.
            receiver.IsBackground = true;
            receiver.Start();
        }

        private void receiveFromService()
        {
            try
            {
                using (TcpClient client = new TcpClient(host, port))
                using (StreamReader reader = new StreamReader(client.GetStream()))
                {
                    List<string> emotions = new List<string>(reader.ReadLine().Split(','));
                    List<string> sensors = new List<string>(reader.ReadLine().Split(','));
                    lock (valuesLock)
                    {
                        availableEmotions = emotions;
                        sensorsDescriptionOrName = sensors;
                    }

                    // Once the service closes, the last reading stays.
                    string reading;
                    while ((reading = reader.ReadLine()) != null)
                    {
                        storeReading(reading.Split(','));
                    }
                }
            }
            catch (SocketException e)
            {
                Debug.LogError("Biometrics service at " + host + ":" + port + " could not be reached: " + e.Message);
            }
            catch (IOException) { }
        }

        private void storeReading(string[] fields)
        {
            List<float> values = new List<float>();
            for (int i = 3; i < fields.Length; ++i)
            {
                values.Add(float.Parse(fields[i], CultureInfo.InvariantCulture));
            }

            lock (valuesLock)
            {
                // The previous emotion is the one before the last change.
                if (fields[0] != currentEmotion)
                {
                    previousEmotion = currentEmotion;
                    currentEmotion = fields[0];
                }
                currentValence = float.Parse(fields[1], CultureInfo.InvariantCulture);
                currentArousal = float.Parse(fields[2], CultureInfo.InvariantCulture);
                sensorValues = values;
                isReady = true;
            }
        }

        /// <summary>
        /// True once the first reading is in.
        /// </summary>
        public bool isReadyToReceiveRequests()
        {
            lock (valuesLock)
            {
                return isReady;
            }
        }

        public string getCurrentEmotion()
        {
            lock (valuesLock)
            {
                return currentEmotion;
            }
        }

        public string getPreviousEmotion()
        {
            lock (valuesLock)
            {
                return previousEmotion;
            }
        }

        public float getCurrentValence()
        {
            lock (valuesLock)
            {
                return currentValence;
            }
        }

        public float getCurrentArousal()
        {
            lock (valuesLock)
            {
                return currentArousal;
            }
        }

        /// <summary>
        /// A new list each call, in the order of getSensorsDescriptionOrName.
        /// </summary>
        public List<float> getSensorValues()
        {
            lock (valuesLock)
            {
                return new List<float>(sensorValues);
            }
        }

        public List<string> getAvailableEmotions()
        {
            lock (valuesLock)
            {
                return availableEmotions;
            }
        }

        public List<string> getSensorsDescriptionOrName()
        {
            lock (valuesLock)
            {
                return sensorsDescriptionOrName;
            }
        }
    }
}
