/*
 * Checks the example scene's loggers. Untimed ones sample only once the core is ready, and at
 * their maximum either drop old samples, stop, or keep collecting without growing, depending on
 * the behaviour set; a logger for an unknown sensor logs an error and takes nothing. Timed ones
 * stop themselves after their run time, while one with no run time, one with no sensor and one
 * destroyed while running do not collect.
 */
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using Biometrics;
using UnityEngine;
using Xunit;

public class LoggerTests
{
    [Fact]
    public void untimedLoggersSampleOnceReadyAndKeepTheirMaximum()
    {
        using (TestScene test = new TestScene())
        {
            ExampleScene scene = test.scene;
            scene.addLoggers();
            LoggerSensorF unknownSensor = scene.add("Unknown").AddComponent<LoggerSensorF>();
            unknownSensor.sensorToLog = "Pulse";
            ExampleScene.setField(unknownSensor, "startAutomatically", true);
            scene.loggerValence.setMaximumSamplesBehaviour(MaximumSamplesBehaviour.STOP_LOGGING);
            scene.loggerSensor.setMaximumSamplesBehaviour(MaximumSamplesBehaviour.DO_NOTHING);
            // dynamic lets one loop call the same-named setters on the different logger types.
            foreach (dynamic logger in new object[] { scene.loggerArousal, scene.loggerValence, scene.loggerEmotion, scene.loggerSensor, unknownSensor })
            {
                logger.setMillisecondsBetweenReadings(20);
                logger.setMaximumNumberOfSamples(3);
            }
            // The emotion logger gets a large maximum so it keeps every sample for the counts
            // below.
            scene.loggerEmotion.setMaximumNumberOfSamples(1000);

            scene.activate();
            Thread.Sleep(100);
            // Before the lists and a reading reach the core, no sample is taken.
            Assert.Equal(0, scene.loggerArousal.getNumberOfSamples());

            test.sendLists();
            test.send("Calm,0.1,0.2,300,70");
            TestScene.waitUntil(() => scene.loggerArousal.getNumberOfSamples() == 3 && !scene.loggerValence.isCollecting() &&
                scene.loggerSensor.getNumberOfSamples() == 3);
            test.send("Rage,0.5,0.9,800,70");
            // The arousal logger still holds three samples, all 0.9, so once full it replaces old
            // samples with new ones.
            TestScene.waitUntil(() => scene.loggerArousal.getCopyOfSamples().All(arousal => arousal == 0.9f) &&
                scene.loggerEmotion.getCopyOfSamples().Last() == "Rage");
            Thread.Sleep(100);

            Assert.Equal(3, scene.loggerArousal.getNumberOfSamples());
            Assert.Equal(new List<float> { 0.1f, 0.1f, 0.1f }, scene.loggerValence.getCopyOfSamples());
            // DO_NOTHING keeps the first three values despite the later 800, yet the logger goes
            // on collecting.
            Assert.Equal(new List<float> { 300, 300, 300 }, scene.loggerSensor.getCopyOfSamples());
            Assert.True(scene.loggerSensor.isCollecting());
            Assert.Equal(0, unknownSensor.getNumberOfSamples());
            Assert.True(test.logged("The specified sensor was not found...", LogType.Error));

            scene.loggerEmotion.stopCollecting();
            Pair<List<string>, List<int>> counts = scene.loggerEmotion.getEmotionsAndNumberedCaptured();
            Assert.Equal(new List<string> { "Calm", "Rage" }, counts.element1);
            // The counts match the captured emotions one to one and add up to the number of
            // samples.
            Assert.Equal(scene.loggerEmotion.getNumberOfSamples(), counts.element2.Sum());
            scene.loggerArousal.stopCollecting();
            UnityEngine.Object.Destroy(scene.loggerSensor.gameObject);
            // Destroying the logger's object ends its collecting, as checked right after the call.
            Assert.False(scene.loggerSensor.isCollecting());
        }
    }

    [Fact]
    public void timedLoggersStopByThemselvesAndRefuseNoRunTimeOrSensor()
    {
        using (TestScene test = new TestScene())
        {
            ExampleScene scene = test.scene;
            scene.addTimedLoggers(300);
            LoggerArousalTimed noRunTime = scene.add("No run time").AddComponent<LoggerArousalTimed>();
            LoggerSensorTimeF noSensor = scene.add("No sensor").AddComponent<LoggerSensorTimeF>();
            LoggerValenceTimed destroyed = scene.add("Destroyed").AddComponent<LoggerValenceTimed>();
            // The chained assignment gives both loggers the same 300 ms run time.
            noSensor.runTimeMilliseconds = destroyed.runTimeMilliseconds = 300;
            foreach (dynamic logger in new object[] { scene.loggerArousalTimed, scene.loggerEmotionTimed, scene.loggerSensorTimed, noSensor, destroyed })
            {
                logger.setMillisecondsBetweenReadings(20);
            }
            // The core is ready before any timed logger starts.
            test.startCore("Calm,0.1,0.2,300,70");

            Stopwatch running = Stopwatch.StartNew();
            scene.loggerArousalTimed.startCollectingData();
            scene.loggerEmotionTimed.startCollectingData();
            scene.loggerSensorTimed.startCollectingData();
            noRunTime.startCollectingData();
            noSensor.startCollectingData();
            Assert.True(scene.loggerArousalTimed.isCollecting());
            // A logger with a run time of 0 never starts and logs a warning instead.
            Assert.False(noRunTime.isCollecting());
            Assert.True(test.logged("Logger cannot be executed if runTimeMilliseconds is less or equal to 0.", LogType.Warning));
            destroyed.startCollectingData();
            UnityEngine.Object.Destroy(destroyed.gameObject);
            Assert.False(destroyed.isCollecting());

            TestScene.waitUntil(() => !scene.loggerArousalTimed.isCollecting() && !scene.loggerEmotionTimed.isCollecting() &&
                !scene.loggerSensorTimed.isCollecting());
            // The timed loggers stop on their own no sooner than the 300 ms run time.
            Assert.True(running.ElapsedMilliseconds >= 300);
            // The worker takes one more sample when it wakes from the sleep it was in.
            Thread.Sleep(100);
            int samples = scene.loggerArousalTimed.getNumberOfSamples();
            Assert.True(samples >= 2);
            Assert.Equal(Enumerable.Repeat(300f, scene.loggerSensorTimed.getNumberOfSamples()), scene.loggerSensorTimed.getCopyOfSamples());
            Assert.Equal("Calm", scene.loggerEmotionTimed.getEmotionsAndNumberedCaptured().element1.Single());
            Thread.Sleep(100);
            // After the extra sample the count no longer grows, so the worker has finished.
            Assert.Equal(samples, scene.loggerArousalTimed.getNumberOfSamples());

            Assert.True(test.logged("No sensor was specified...", LogType.Error));
            Assert.Equal(0, noSensor.getNumberOfSamples());
        }
    }
}
