/*
 * Checks how the example game applies rule sets: the modifier's inspector flags each change the
 * game once on the next frame, and two rule sets fed the same readings must produce the same
 * speed, extra damage, music, light and shot.
 */
using UnityEngine;
using Xunit;

public class GameTests
{
    [Fact]
    public void eachInspectorFlagFiresItsActionOnce()
    {
        using (TestScene test = new TestScene(withCore: false))
        {
            // With no core in the scene the rule set turns itself off, leaving the flags alone.
            ExampleGame game = test.scene.addGame<GamePrototype>("Game");
            test.scene.activate();

            game.modifier.highPerformance = true;
            game.modifier.enemiesStronger = true;
            game.modifier.setHappySoundtrack = true;
            game.modifier.performShoot = true;
            // Playing frames is what makes the set flags take effect.
            Application.PlayFrames(0);
            Assert.Equal("Game: speed 10, extra damage 10, music HigherValence, light normal, shot yes", game.ToString());

            game.modifier.lowPerformance = true;
            game.modifier.enemiesWeak = true;
            game.modifier.setHorrorSoundtrack = true;
            Application.PlayFrames(0);
            Assert.Equal("Game: speed 2, extra damage -5, music LowerValence, light darker, shot yes", game.ToString());

            game.modifier.normalPerformance = true;
            game.modifier.enemiesNormal = true;
            Application.PlayFrames(0);
            // Only speed and extra damage return to their middle values; music and light keep what
            // the earlier flags set.
            Assert.Equal("Game: speed 6, extra damage 0, music LowerValence, light darker, shot yes", game.ToString());

            // With no flag set, a speed and a stopped gun sound set by hand stay as they are, so
            // no flag is applied again.
            game.player.speed = 1;
            game.gunAudio.Stop();
            Application.PlayFrames(0);
            Assert.Equal("Game: speed 1, extra damage 0, music LowerValence, light darker, shot no", game.ToString());
        }
    }

    [Fact]
    public void gamePrototypeFollowsTheBands()
    {
        checkBands<GamePrototype>();
    }

    [Fact]
    public void rulesExample1111FollowsTheBands()
    {
        checkBands<RulesExample1111>();
    }

    private static void checkBands<T>() where T : Biometrics.BiometricsRulesetBase, new()
    {
        using (TestScene test = new TestScene())
        {
            ExampleGame game = test.scene.addGame<T>("Game");
            test.startCore("Happiness,0.6,0.9,800,80");
            // Readings are compared only once the rule set is executing.
            TestScene.waitUntil(game.rules.isExecutingRules);

            // Pairs of a reading and the expected game, placed on either side of edges: valence
            // 0.41 gives speed 10, 0.4 gives 6 and -0.41 gives 2; arousal 0.8 gives extra damage
            // 10 and 0.79 gives 0; a first sensor value of 750 shoots and 749 does not.
            string[] readingsAndResults = {
                "Happiness,0.6,0.9,800,80", "speed 10, extra damage 10, music HigherValence, light normal, shot yes",
                "Calm,0.4,0,749,70", "speed 6, extra damage 0, music LowerValence, light darker, shot no",
                "Happiness,0.41,0.79,0,70", "speed 10, extra damage 0, music HigherValence, light normal, shot no",
                "Sadness,-0.41,-0.1,750,60", "speed 2, extra damage -5, music LowerValence, light darker, shot yes",
                "Happiness,-0.4,0.8,0,60", "speed 6, extra damage 10, music HigherValence, light normal, shot no",
                "Rage,0,0,0,60", "speed 6, extra damage 0, music LowerValence, light darker, shot no",
            };
            for (int i = 0; i < readingsAndResults.Length; i += 2)
            {
                // Stopping the gun sound first makes the shot part report only what this reading
                // triggered.
                game.gunAudio.Stop();
                test.send(readingsAndResults[i]);
                Application.PlayFrames(0);
                Assert.Equal("Game: " + readingsAndResults[i + 1], game.ToString());
            }
        }
    }
}
