/*
 * Checks the statistics that a rule set base keeps over its window of samples, its lookup of
 * sensor values and its event queue, and that it disables itself when the scene has no core.
 */
using System.Collections.Generic;
using Biometrics;
using UnityEngine;
using Xunit;

/// <summary>
/// A rule set that only hands out the base's statistics.
/// </summary>
public class StatisticsRules : BiometricsRulesetBase
{
    /// <summary>
    /// Empty overrides leave only the base's own bookkeeping running each frame.
    /// </summary>
    protected override void awakeExtraActions() { }

    protected override void checkConditionsAndTriggerActions() { }

    /// <summary>
    /// Public wrappers expose the base's protected getters to the test.
    /// </summary>
    public float averageArousal() { return getAverageArousal(); }
    public List<string> mostCaptured() { return getMostCapturedEmotion(); }
    public List<string> leastCaptured() { return getLeastCapturedEmotion(); }
    public float sensorValue(string name) { return getSensorCurrentValue(name); }
    public string currentEvent() { return getCurrentEvent(); }
    public string previousEvent() { return getPreviousEvent(); }
}

public class RulesetBaseTests
{
    [Fact]
    public void keepsWindowStatisticsSensorsAndEvents()
    {
        using (TestScene test = new TestScene())
        {
            StatisticsRules rules = test.scene.add("Rules").AddComponent<StatisticsRules>();
            rules.numberOfSamplesToStore = 4;
            test.startCore("Calm,0,0.8,300,70");
            TestScene.waitUntil(rules.isExecutingRules);

            // The average divides by the whole window, also before it is full.
            Application.PlayFrames(0);
            Application.PlayFrames(0);
            // Two frames store two samples of 0.8, and 1.6 / 4 = 0.4.
            Assert.Equal(0.4f, rules.averageArousal(), 5);
            Assert.Equal(new List<string> { "Calm" }, rules.mostCaptured());
            // Emotions never captured are listed in alphabetical order, not in the order they were
            // sent.
            Assert.Equal(new List<string> { "Happiness", "Rage", "Sadness" }, rules.leastCaptured());

            test.send("Rage,0,0.2,300,70");
            Application.PlayFrames(0);
            Application.PlayFrames(0);
            // Two more samples of 0.2 fill the window: (0.8 + 0.8 + 0.2 + 0.2) / 4 = 0.5, and Calm
            // and Rage tie as most captured.
            Assert.Equal(0.5f, rules.averageArousal(), 5);
            Assert.Equal(new List<string> { "Calm", "Rage" }, rules.mostCaptured());
            Assert.Equal(new List<string> { "Happiness", "Sadness" }, rules.leastCaptured());

            Assert.Equal(70, rules.sensorValue("HeartRate"));
            // An unknown sensor gives NaN and logs an error.
            Assert.True(float.IsNaN(rules.sensorValue("Pulse")));
            Assert.True(test.logged("Sensor with ID \"Pulse\" was not found.", LogType.Error));

            rules.triggerEvent("door");
            rules.triggerEvent("alarm");
            Application.PlayFrames(0);
            // Events are taken one per frame, so the first frame only sees door.
            Assert.Equal(("door", ""), (rules.currentEvent(), rules.previousEvent()));
            Application.PlayFrames(0);
            Assert.Equal(("alarm", "door"), (rules.currentEvent(), rules.previousEvent()));
        }
    }

    [Fact]
    public void turnsItselfOffWithNoCoreInTheScene()
    {
        using (TestScene test = new TestScene(withCore: false))
        {
            StatisticsRules rules = test.scene.add("Rules").AddComponent<StatisticsRules>();
            test.scene.activate();

            Assert.False(rules.enabled);
            Assert.True(test.logged("Biometrics core has not found. Suspending Rule System.", LogType.Error));
        }
    }
}
