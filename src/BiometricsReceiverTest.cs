/*
 * A receiver that logs a message from each callback, showing which callbacks the serialized
 * collection flags enable and, for emotion updates, the change from the previous emotion to the
 * current one.
 */
using UnityEngine;
using System.Collections.Generic;
using Biometrics;

class BiometricsReceiverTest : BiometricsReceiver
{
    protected override void OnUpdateArousal(float currentArousal)
    {
        Debug.Log("OnUpdateArousal() triggered!");
    }

    protected override void OnUpdateEmotion(string currentEmotion, string previousEmotion)
    {
        Debug.Log("OnUpdateEmotion() triggered: Went from: " + previousEmotion + " to:" + currentEmotion);
    }

    protected override void OnUpdateEmotionContinuous(string currentEmotion)
    {
        Debug.Log("OnUpdateEmotionCOntinous() triggered!");
    }

    protected override void OnUpdateSensorsValues(List<float> sensorValues)
    {
        Debug.Log("OnUpdateSensorValues() triggered!");
    }

    protected override void OnUpdateValence(float currentValence)
    {
        Debug.Log("OnUpdateValence() triggered!");
    }

    protected override void SetUpAwake()
    {
        // Runs before the receiver coroutine starts.
        Debug.Log("Awake has been done!");
    }
}
