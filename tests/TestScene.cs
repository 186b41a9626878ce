using System;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.Globalization;
using System.Linq;
using System.Threading;
using Biometrics;
using UnityEngine;
using Xunit;

// The scene, Time and EnemyAttack.extraDamageArousal are shared by the whole process.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// A test's own scene, the service stand-in for its core, and the messages logged meanwhile.
/// </summary>
public sealed class TestScene : IDisposable
{
    public readonly ExampleScene scene = new ExampleScene();
    public readonly UnifiedApiService service = new UnifiedApiService(0);
    public readonly ConcurrentQueue<(string message, LogType type)> logs = new ConcurrentQueue<(string, LogType)>();

    /// <summary>
    /// The core, when there is one, comes first, so that the scripts added after it find it.
    /// </summary>
    public TestScene(bool withCore = true)
    {
        Application.logMessageReceived += onLog;
        if (withCore)
        {
            scene.addCore(service.port);
        }
    }

    private void onLog(string condition, string stackTrace, LogType type)
    {
        logs.Enqueue((condition, type));
    }

    public BiometricsCore core
    {
        get { return scene.core; }
    }

    /// <summary>
    /// Activates all that was added, then sends the core the emotions, the sensors and the first
    /// reading.
    /// </summary>
    public void startCore(string firstReading)
    {
        scene.activate();
        sendLists();
        send(firstReading);
    }

    public void sendLists()
    {
        service.send("Happiness,Sadness,Calm,Rage");
        service.send("ShootingSensor,HeartRate");
    }

    /// <summary>
    /// Sends a reading (numbers as the shortest text of a float) and waits until the core has it.
    /// </summary>
    public void send(string reading)
    {
        service.send(reading);
        waitUntil(() => String.Join(",", core.getCurrentEmotion(),
            core.getCurrentValence().ToString(CultureInfo.InvariantCulture),
            core.getCurrentArousal().ToString(CultureInfo.InvariantCulture),
            String.Join(",", core.getSensorValues().ConvertAll(value => value.ToString(CultureInfo.InvariantCulture)))) == reading);
    }

    /// <summary>
    /// Waits, without playing frames, up to ten seconds.
    /// </summary>
    public static void waitUntil(Func<bool> condition)
    {
        Stopwatch clock = Stopwatch.StartNew();
        while (!condition())
        {
            Assert.True(clock.Elapsed.TotalSeconds < 10, "timed out");
            Thread.Sleep(10);
        }
    }

    public bool logged(string message, LogType type)
    {
        return logs.Contains((message, type));
    }

    public void Dispose()
    {
        Application.logMessageReceived -= onLog;
        scene.destroy();
        service.close();
    }
}
