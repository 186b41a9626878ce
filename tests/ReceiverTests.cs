/*
 * Checks the receiver and profiler scripts: the receiver's collect flags, changed at run time,
 * decide which update handlers it calls, with the UPDATE emotion mode calling its handler only
 * when the emotion changes; the profiler logs the mean arousal over its collecting time, or NaN
 * without arousal, and then disables itself.
 */
using System.Linq;
using Biometrics;
using UnityEngine;
using Xunit;

public class ReceiverTests
{
    [Fact]
    public void callsTheHandlersOfItsFlagsAndOnUpdateEmotionOnlyOnAChange()
    {
        using (TestScene test = new TestScene())
        {
            test.startCore("Calm,0.1,0.2,300,70");
            BiometricsReceiverTest receiver = test.scene.add("Receiver").AddComponent<BiometricsReceiverTest>();
            ExampleScene.setField(receiver, "collectEmotion", EmotionCollectProcess.UPDATE);
            ExampleScene.setField(receiver, "collectValence", true);
            ExampleScene.setField(receiver, "secondsBetweenUpdates", 0.05f);
            test.scene.activate();

            Application.PlayFrames(0.3f);
            test.send("Rage,0.1,0.2,300,70");
            Application.PlayFrames(0.3f);
            string[] messages = test.logs.Select(log => log.message).ToArray();
            Assert.Equal("Awake has been done!", messages[0]);
            // The first change goes from the empty previous emotion to Calm.
            Assert.Equal(new[] { "OnUpdateEmotion() triggered: Went from:  to:Calm", "OnUpdateEmotion() triggered: Went from: Calm to:Rage" },
                messages.Where(message => message.StartsWith("OnUpdateEmotion(")));
            Assert.Contains("OnUpdateValence() triggered!", messages);
            // Two emotion changes and the valence message make three distinct handler messages, so
            // no other handler ran.
            Assert.Equal(3, messages.Distinct().Count(message => message.StartsWith("OnUpdate")));

            ExampleScene.setField(receiver, "collectEmotion", EmotionCollectProcess.CONTINUOUS);
            ExampleScene.setField(receiver, "collectValence", false);
            ExampleScene.setField(receiver, "collectArousal", true);
            ExampleScene.setField(receiver, "collectSensorData", true);
            Application.PlayFrames(0.2f);
            // The frames before clearing let the new flags take hold, so only messages under them
            // are compared.
            test.logs.Clear();
            Application.PlayFrames(0.2f);
            Assert.Equal(new[] { "OnUpdateArousal() triggered!", "OnUpdateEmotionCOntinous() triggered!", "OnUpdateSensorValues() triggered!" },
                test.logs.Select(log => log.message).Distinct().OrderBy(message => message));

            // Deactivating and reactivating the object checks that updates resume afterwards.
            receiver.gameObject.SetActive(false);
            Application.PlayFrames(0.2f);
            test.logs.Clear();
            receiver.gameObject.SetActive(true);
            Application.PlayFrames(0.2f);
            Assert.Contains("OnUpdateArousal() triggered!", test.logs.Select(log => log.message));
        }
    }

    [Fact]
    public void profilerLogsTheMeanArousalOrNaNThenTurnsItselfOff()
    {
        using (TestScene test = new TestScene())
        {
            test.startCore("Calm,0.1,0.5,300,70");
            BiometricsProfiler withArousal = test.scene.add("Profiler").AddComponent<BiometricsProfiler>();
            ExampleScene.setField(withArousal, "collectArousal", true);
            BiometricsProfiler withoutArousal = test.scene.add("Profiler").AddComponent<BiometricsProfiler>();
            foreach (BiometricsProfiler profiler in new[] { withArousal, withoutArousal })
            {
                // Each profiler collects for 0.3 s, well inside the 0.6 s of frames played below.
                profiler.secondsToCollectInformation = 0.3f;
                ExampleScene.setField(profiler, "secondsBetweenUpdates", 0.05f);
            }
            test.scene.activate();

            Application.PlayFrames(0.6f);
            Assert.False(withArousal.enabled);
            Assert.False(withoutArousal.enabled);
            // Only the two results are logged: the mean 0.5 of the constant arousal, and NaN for
            // the profiler without arousal.
            Assert.Equal(new[] { "0.5", "NaN" }, test.logs.Select(log => log.message));
        }
    }
}
