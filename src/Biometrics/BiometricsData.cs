/*
 * Holds one package of biometric readings: an emotion label, valence and arousal numbers, optional
 * collection and receipt timestamps, sensor readings kept as text, and a list of event strings.
 * ToString and ToStringWithTimes flatten a package into one comma-separated line.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Biometrics
{
  // Class representing packages of biometric data (from Unity to Java Unified API).
  public class BiometricsData {

    private string timeDataWasCollected;
    private string timeDataWasReceived;

    private string emotion { get; set; }

    private float valence { get; set; }

    private float arousal { get; set; }

    private List<string> sensorValues;

    private List<string> eventsToStore;

    public BiometricsData() {
      emotion = string.Empty;
      sensorValues = new List<string>();
      eventsToStore = new List<string>();
    }

    public BiometricsData(string emotionToStore, float valenceToStore, float arousalToStore) {
      emotion = emotionToStore;
      valence = valenceToStore;
      arousal = arousalToStore;

      sensorValues = new List<string>();
      eventsToStore = new List<string>();
    }

    public BiometricsData(string emotionToStore, float valenceToStore, float arousalToStore, string timeDataCollected, string timeDataReceived) {
      emotion = emotionToStore;
      valence = valenceToStore;
      arousal = arousalToStore;
      timeDataWasCollected = timeDataCollected;
      timeDataWasReceived = timeDataReceived;

      sensorValues = new List<string>();
      eventsToStore = new List<string>();
    }

    public BiometricsData(string emotionToStore, float valenceToStore, float arousalToStore, string timeDataCollected, string timeDataReceived, List<string> eventsToRegister) {
      emotion = emotionToStore;
      valence = valenceToStore;
      arousal = arousalToStore;
      timeDataWasCollected = timeDataCollected;
      timeDataWasReceived = timeDataReceived;

      sensorValues = new List<string>();
      // Keeps the caller's list itself rather than a copy, so addNewEvents later appends to that
      // same list, and a null argument makes addNewEvents and ToString throw.
      eventsToStore = eventsToRegister;
    }


    /// <summary>
    /// Each value is turned into text when it is stored, so later changes to a mutable object do
    /// not show up in the output.
    /// </summary>
    public void storeNewSensorValue<T>(T value) {
      sensorValues.Add(value.ToString());
    }

    public void addNewEvents(List<string> newEvents) {
      eventsToStore.AddRange(newEvents);
    }

    /// <summary>
    /// Clears the emotion, valence, arousal and sensor values, but leaves the timestamps and the
    /// event list as they were.
    /// </summary>
    public void resetData() {
      emotion = string.Empty;
      valence = 0f;
      arousal = 0f;
      sensorValues = new List<string>();
    }

    public string ToStringWithTimes() {
      // Constructors without timestamps leave both null, which concatenates as empty text, so the
      // line then starts with ", , ".
      string dataAndTimes = timeDataWasCollected + ", " + timeDataWasReceived + ", ";
      dataAndTimes += ToString();

      return dataAndTimes;
    }

    public override string ToString() {
      // Example: Calm, 0.5, 0.2 with sensor values 3 and 7 and events a and b gives "Calm, 0.5,
      // 0.2, 3, 7, a b ". The float separator follows the current culture.
      string data = emotion + ", " + valence + ", " + arousal + ", ";

      for (int i = 0; i < sensorValues.Count; i++) {
        data += sensorValues[i] + ", ";
      }

      for(int i = 0; i < eventsToStore.Count; i++) {
        data += eventsToStore[i] + " "; 
      }

      return data;
    }
  }
}
