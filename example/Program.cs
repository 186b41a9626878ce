using System;
using System.Collections.Generic;
using Biometrics;
using UnityEngine;

/// <summary>
/// The start: does Unity's part. Builds the example scene, its core pointed at localhost:PORT,
/// plays frames in real time for SECONDS and prints what each game does once a second.
///   dotnet run --project example -- PORT [SECONDS]
/// </summary>
public static class Program
{
    public static void Main(string[] args)
    {
        int port = int.Parse(args[0]);
        int seconds = args.Length > 1 ? int.Parse(args[1]) : 10;

        // Each timed logger's timer stops it on a pool thread that waits out one reading interval;
        // enough threads let the four stop on time rather than wait for the pool to grow.
        System.Threading.ThreadPool.SetMinThreads(8, 8);
        ExampleScene scene = ExampleScene.build(port, seconds);

        for (int second = 1; second <= seconds; ++second)
        {
            Application.PlayFrames(1);
            Console.WriteLine("-- " + second + " s: " + scene.core.getCurrentEmotion() + ", valence " +
                scene.core.getCurrentValence() + ", arousal " + scene.core.getCurrentArousal() + ", sensors " +
                String.Join(" ", scene.core.getSensorValues()));
            foreach (ExampleGame game in scene.games)
            {
                Console.WriteLine(game);
                // The next line tells whether the gun shot during that second.
                game.gunAudio.Stop();
            }
        }

        foreach (Transform child in scene.rig.transform)
        {
            Console.WriteLine(child.gameObject.name + " active: " + child.gameObject.activeSelf);
        }

        printSamples("LoggerArousal", scene.loggerArousal.getCopyOfSamples());
        printSamples("LoggerValence", scene.loggerValence.getCopyOfSamples());
        printSamples("LoggerEmotion", scene.loggerEmotion.getCopyOfSamples());
        printSamples("LoggerSensorF", scene.loggerSensor.getCopyOfSamples());
        printSamples("LoggerArousalTimed", scene.loggerArousalTimed.getCopyOfSamples());
        printSamples("LoggerValenceTimed", scene.loggerValenceTimed.getCopyOfSamples());
        printSamples("LoggerEmotionTimed", scene.loggerEmotionTimed.getCopyOfSamples());
        printSamples("LoggerSensorTimeF", scene.loggerSensorTimed.getCopyOfSamples());
        printCounts("LoggerEmotion", scene.loggerEmotion.getEmotionsAndNumberedCaptured());
        printCounts("LoggerEmotionTimed", scene.loggerEmotionTimed.getEmotionsAndNumberedCaptured());

        // The untimed loggers' threads never end by themselves, so the process is ended here.
        Environment.Exit(0);
    }

    private static void printSamples<T>(string logger, List<T> samples)
    {
        Console.WriteLine(logger + " samples: " + String.Join(", ", samples));
    }

    private static void printCounts(string logger, Pair<List<string>, List<int>> emotionsAndCounts)
    {
        List<string> counts = new List<string>();
        for (int i = 0; i < emotionsAndCounts.element1.Count; ++i)
        {
            counts.Add(emotionsAndCounts.element1[i] + " " + emotionsAndCounts.element2[i]);
        }
        Console.WriteLine(logger + " emotions captured: " + String.Join(", ", counts));
    }
}
