/*
 * Checks the comma-separated text of a biometrics data package, with and without its two leading
 * times, and what a reset clears.
 */
using System.Collections.Generic;
using Biometrics;
using Xunit;

public class BiometricsDataTests
{
    [Fact]
    public void formatsAPackageAndKeepsEventsAndTimesOnReset()
    {
        BiometricsData data = new BiometricsData("Calm", 1f, -2f, "10:00:01", "10:00:02", new List<string> { "door" });
        data.storeNewSensorValue(800);
        data.storeNewSensorValue(72);
        data.addNewEvents(new List<string> { "alarm" });

        Assert.Equal("Calm, 1, -2, 800, 72, door alarm ", data.ToString());
        Assert.Equal("10:00:01, 10:00:02, Calm, 1, -2, 800, 72, door alarm ", data.ToStringWithTimes());

        data.resetData();
        // The reset empties the emotion, zeroes valence and arousal and drops the sensor values,
        // but the times and both events stay.
        Assert.Equal("10:00:01, 10:00:02, , 0, 0, door alarm ", data.ToStringWithTimes());
    }
}
