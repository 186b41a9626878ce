using System;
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

        ExampleScene scene = ExampleScene.build(port);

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

        // The loggers' threads would keep the process alive, as they would keep Unity's player.
        Environment.Exit(0);
    }
}
