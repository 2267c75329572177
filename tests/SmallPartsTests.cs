/*
 * Checks small per-frame components across the menu and world scenes in one run: the version
 * label, the loading spinner, the help slideshow, the sun and camera effects, and cloud drift.
 * Each expected motion is the frame count times FrameLoop.FrameDeltaTime times a rate per second.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.ImageEffects;
using Xunit;

public class SmallPartsTests : GameTest
{
    [Fact]
    public void SceneComponentsDoTheirWorkFrameByFrame()
    {
        Program.Start("Menu");
        Assert.Equal(Application.version, Find<Text>("Canvas/VersionText").text);
        Find<MainMenu>("Canvas").LoadingPanel.SetActive(true);
        Transform spinner = GameObject.Find("Canvas/LoadingPanel/Spinner").transform;
        Frames(30);
        // The spinner turns backwards from 360 at 200 degrees per second. For example, 30 frames
        // at a delta of 0.02 give 360 − 120 = 240.
        Assert.Equal(360f - 30 * FrameLoop.FrameDeltaTime * 200f, spinner.eulerAngles.z, 2);

        Program.Click("Canvas/HelpButton");
        var help = Find<Slideshow>("Canvas/HelpPopup");
        Assert.Equal("1/3", help.Page.text);
        // Three Next clicks from page 1 end on 3/3, so Next stops at the last slide instead of
        // wrapping.
        for (int i = 0; i < 3; i++) Program.Click("Canvas/HelpPopup/NextButton");
        Assert.Equal("3/3", help.Page.text);
        Program.Click("Canvas/HelpPopup/BackButton");
        Assert.Equal("2/3", help.Page.text);
        Assert.Same(help.Slides[1], help.Slide.sprite);

        Program.Start(null);
        Frames(2);
        Transform cam = Camera.main.transform, sun = GameObject.Find("Sun").transform;
        cam.parent.position = new Vector3(30f, -5f, -20f);
        Frames();
        // The sun keeps facing along the line to the camera. With the camera's parent at y −5,
        // Blur and the second lookup are on; at y 10, Blur is off.
        Assert.True(Vector3.Angle(sun.forward, cam.position - sun.position) < 0.01f);
        Assert.True(cam.GetComponent<Blur>().enabled && cam.GetComponents<ColorCorrectionLookup>()[1].enabled);
        cam.parent.position = new Vector3(0f, 10f, 0f);
        Frames();
        Assert.True(Vector3.Angle(sun.forward, cam.position - sun.position) < 0.01f);
        Assert.False(cam.GetComponent<Blur>().enabled);

        var clouds = Find<CloudsManager>("Clouds");
        Assert.Equal(4, clouds.ActiveClouds.Count);
        Vector3 before = clouds.ActiveClouds[0].transform.position;
        Frames(10);
        // Clouds drift along x at 3 units per second, so 10 frames add 10 × delta × 3.
        Assert.Equal(before.x + 10 * FrameLoop.FrameDeltaTime * 3f, clouds.ActiveClouds[0].transform.position.x, 3);
    }
}
