/*
 * Checks that an enabled mobile control rig turns its button and stick off on each editor update
 * and build target change, and leaves them alone once disabled.
 */
using UnityEditor;
using UnityEngine;
using UnitySampleAssets.CrossPlatformInput;
using Xunit;

public class MobileControlRigTests
{
    [Fact]
    public void keepsItsChildrenInactiveOnlyWhileEnabled()
    {
        using (TestScene test = new TestScene(withCore: false))
        {
            test.scene.addRig();
            test.scene.activate();
            GameObject button = test.scene.gameObjects[1];
            GameObject stick = test.scene.gameObjects[2];
            // The button is still active right after activation; the editor update is what turns
            // it off.
            Assert.True(button.activeSelf);

            EditorApplication.update();
            Assert.False(button.activeSelf);
            Assert.False(stick.activeSelf);

            button.SetActive(true);
            EditorUserBuildSettings.activeBuildTargetChanged();
            Assert.False(button.activeSelf);

            test.scene.rig.GetComponent<MobileControlRig>().enabled = false;
            button.SetActive(true);
            // The null-conditional calls do nothing if no handler is subscribed.
            EditorApplication.update?.Invoke();
            EditorUserBuildSettings.activeBuildTargetChanged?.Invoke();
            Assert.True(button.activeSelf);
        }
    }
}
