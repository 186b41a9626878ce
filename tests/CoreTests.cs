/*
 * Runs the biometrics core against a local service: one test sends it the emotion and sensor lists
 * and then readings, checking readiness, the previous emotion and that the last values outlast the
 * service; the other points a core at a closed port and checks the error it logs.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class CoreTests
{
    [Fact]
    public void takesTheServicesListsAndReadingsAndKeepsThePreviousEmotion()
    {
        using (TestScene test = new TestScene())
        {
            test.scene.activate();
            test.sendLists();
            TestScene.waitUntil(() => test.core.getSensorsDescriptionOrName().Count == 2);

            // The two lists alone do not make the core ready; readings are needed too.
            Assert.False(test.core.isReadyToReceiveRequests());
            Assert.Equal(new List<string> { "Happiness", "Sadness", "Calm", "Rage" }, test.core.getAvailableEmotions());
            Assert.Equal(new List<string> { "ShootingSensor", "HeartRate" }, test.core.getSensorsDescriptionOrName());

            test.send("Calm,0.1,0.2,300,70");
            test.send("Calm,0.1,0.3,300,71");
            Assert.True(test.core.isReadyToReceiveRequests());
            // The previous emotion stays empty while every reading so far says Calm.
            Assert.Equal("", test.core.getPreviousEmotion());

            test.send("Rage,-0.6,0.9,800,72");
            test.send("Rage,-0.5,0.9,800,72");
            Assert.Equal("Rage", test.core.getCurrentEmotion());
            // The change from Calm to Rage moves Calm into the previous emotion.
            Assert.Equal("Calm", test.core.getPreviousEmotion());
            Assert.Equal(-0.5f, test.core.getCurrentValence());
            Assert.Equal(0.9f, test.core.getCurrentArousal());
            Assert.Equal(new List<float> { 800, 72 }, test.core.getSensorValues());

            // After the service closes, the core still reports the last reading.
            test.service.close();
            System.Threading.Thread.Sleep(200);
            Assert.Equal(-0.5f, test.core.getCurrentValence());
        }
    }

    [Fact]
    public void staysNotReadyWithItsErrorWhenNothingListens()
    {
        using (TestScene test = new TestScene(withCore: false))
        {
            int port = test.service.port;
            // The port came from a live service and is closed first, so nothing listens there when
            // the core tries it.
            test.service.close();

            test.scene.addCore(port);
            test.scene.activate();

            TestScene.waitUntil(() => test.logs.Count > 0);
            Assert.StartsWith("Biometrics service at localhost:" + port + " could not be reached", test.logs.ToArray()[0].message);
            Assert.Equal(LogType.Error, test.logs.ToArray()[0].type);
            Assert.False(test.core.isReadyToReceiveRequests());
        }
    }
}
