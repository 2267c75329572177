/*
 * Captures the screen to a timestamped PNG and opens the native share sheet with it. Awake ensures
 * the screenshots folder exists and deletes old PNGs. Shoot starts a coroutine that captures at
 * end of frame, waits for the file, then shares it, while a flag blocks overlapping calls.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.IO;

public class CaptureAndShareImage : MonoBehaviour
{
    private const string screenshotExtension = ".png";

    /// <summary>
    /// True while a capture runs; Shoot ignores further calls until the coroutine resets it.
    /// </summary>
    private bool  canBeCalled = false;
    string screenshotName = string.Empty;

    void Awake()
    {
        DirectoryUtility.CreateDirectoryIfMissing(screenshotsFolder); //Check if folder exists, if not create one
        DirectoryUtility.DeleteFiles(screenshotsFolder, "*.png");
    }

    string screenshotsFolder
    {
        get
        {
            return Application.persistentDataPath + "/screenshots/";
        }
    }

    public void Shoot()
    {
        if (!canBeCalled)
        {
            canBeCalled = true;
            screenshotName = System.DateTime.Now.ToString("yyyyMMddhhmmssfff") + screenshotExtension;
            StartCoroutine(TakeAndShareNowScreenshoot());
        }
    }

    IEnumerator TakeAndShareNowScreenshoot()
    {
        yield return new WaitForEndOfFrame();
        ScreenCapture.CaptureScreenshot("screenshots//" + screenshotName); //capture screen
        // The capture is written after this call returns, so this waits up to 300 frames for the
        // file to appear.
        for (int i = 0; i < 300 && !File.Exists(screenshotsFolder + screenshotName); i++) yield return new WaitForEndOfFrame();

        // If the file never appeared, nothing is shared.
        if (File.Exists(screenshotsFolder + screenshotName))
        {
            yield return new WaitForEndOfFrame();

            // Share screen
            new NativeShare().AddFile(screenshotsFolder + screenshotName)
                .SetText(GameConfig.StoreShareText)
                .SetTitle("Share Screenshot")
                .SetSubject("Obnotia Sandbox")
                .Share();
        }
        // Reached whether or not sharing happened, so Shoot can run again.
        canBeCalled = false;
    }
}
