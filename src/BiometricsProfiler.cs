/*
 * Measures average arousal over a fixed period. SetUpAwake starts a timing coroutine, and each
 * arousal callback adds to arousalSum and dividedBy. After secondsToCollectInformation, the
 * coroutine stops the receiver, logs the mean and disables the component. Callbacks arrive only
 * when arousal collection is switched on.
 */
using UnityEngine;
using System.Collections;

public class BiometricsProfiler : Biometrics.BiometricsReceiver
{
    private float arousalSum;
    private float dividedBy;

    public float secondsToCollectInformation = 300;

    protected override void SetUpAwake()
    {
        StartCoroutine(CollectData());

        
    }

    private IEnumerator CollectData()
    {
        yield return new WaitForSeconds(secondsToCollectInformation);

        StopReceiver();
        // With no arousal readings this is 0/0, which logs NaN.
        Debug.Log(arousalSum / dividedBy);
        enabled = false;
    }

    protected override void OnUpdateArousal(float currentArousal)
    {
        arousalSum += currentArousal;

        ++dividedBy;
    }

    protected override void OnUpdateEmotionContinuous(string currentEmotion) {}

    protected override void OnUpdateSensorsValues(System.Collections.Generic.List<float> sensorValues){ }

    protected override void OnUpdateValence(float currentValence){ }

    protected override void OnUpdateEmotion(string currentEmotion, string previousEmotion) { }

}
