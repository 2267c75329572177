using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test starts the engine afresh, with its own data folder, and drives the player's scenes.
public abstract class GameTest : IDisposable
{
    /// <summary>
    /// Each test instance gets its own folder, so no test reads another's saves; Dispose deletes
    /// it.
    /// </summary>
    protected readonly string DataPath = Path.Combine(Path.GetTempPath(), "evertech-tests", Guid.NewGuid().ToString("N"));

    protected GameTest()
    {
        // The persistent data path is taken from this variable, so it is set before the frame loop
        // and PlayerPrefs are reset.
        Environment.SetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH", DataPath);
        FrameLoop.Reset();
        PlayerPrefs.Reload();
        Scenes.RegisterAll();
    }

    protected static void Frames(int n = 1)
    {
        for (int i = 0; i < n; i++) FrameLoop.RunFrame();
    }

    // Runs frames until the condition holds, for work that takes real time (HTTP); false after the time limit.
    protected static bool FramesUntil(Func<bool> condition, float seconds = 20f)
    {
        var clock = System.Diagnostics.Stopwatch.StartNew();
        while (!condition())
        {
            if (clock.Elapsed.TotalSeconds > seconds) return false;
            FrameLoop.RunFrame();
            // The 1 ms pause gives the HTTP threads time to run between frames.
            System.Threading.Thread.Sleep(1);
        }
        return true;
    }

    protected static T Find<T>(string path) where T : Component => GameObject.Find(path).GetComponent<T>();

    public void Dispose()
    {
        FrameLoop.Reset();
        // The recursive delete also removes the mods, downloads and saves a test left behind.
        if (Directory.Exists(DataPath)) Directory.Delete(DataPath, true);
    }
}
