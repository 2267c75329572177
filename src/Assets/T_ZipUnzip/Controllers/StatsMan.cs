/*
 * Displays an on-screen text panel that refreshes about once per second of real time. It shows
 * frame time, current and running-average FPS, device memory and profiler memory figures, then the
 * latest Lua console messages. Messages arrive through EventBus only while the component is
 * enabled, and each refresh rebuilds the whole text in one reused StringBuilder.
 */
using System;
using System.Collections.Generic;
using System.IO.Compression;
using System.Text;
using UnityEngine;

public class StatsMan : MonoBehaviour
{
    public Color tx_Color = Color.white;

    /// <summary>
    /// Seconds of real time between refreshes; the frames counted in this window give the current
    /// FPS.
    /// </summary>
    float updateInterval = 1f;
    float lastInterval;
    float frames = 0f;
    float avgframe;
    float avgFPS;
    StringBuilder sb;
    GUIText fpsText;
    List<string> _consoleList = new List<string>();

    void Start()
    {
        lastInterval = Time.realtimeSinceStartup;
        frames = 0f;
        avgFPS = 0f;
        sb = new StringBuilder();
        sb.Capacity = 200;

		Screen.sleepTimeout = SleepTimeout.NeverSleep;
    }

    void Update()
    {
        frames += 1.0f;

        float timeNow = Time.realtimeSinceStartup;
        if (timeNow > lastInterval + updateInterval)
        {
            if (!fpsText)
            {
                // The panel is created on the first refresh and hidden from saving, so OnDisable
                // destroys it explicitly.
                GameObject go = new GameObject("FPS Display", typeof(GUIText));
                go.hideFlags = HideFlags.HideAndDontSave;
                go.transform.position = new Vector3(0f, 0f, 0f);
                fpsText = go.GetComponent<GUIText>();
                fpsText.color = tx_Color;
                fpsText.pixelOffset = new Vector2(15f, Screen.height - 15); 
            }
			
            // For example, 60 frames over 1.0 seconds gives 60 fps and 16.67 ms.
            float fps = frames / (timeNow - lastInterval);
            float ms = 1000.0f / Mathf.Max(fps, 0.00001f);

			avgframe += 1.0f;
			avgFPS += fps;			  
			// This averages the per-interval FPS values without weighting them, so intervals of 60
			// and 30 give 45.
			float tmp2 = avgFPS / avgframe;
						
			sb.Length = 0;
            sb.AppendFormat(
							    "Time : {0} ms     Current FPS: {1}     AvgFPS: {2}\n" 
							  + "GPU memory : {3}    Sys Memory : {4}\n",
                            ms, 
							fps,
							tmp2,
                            SystemInfo.graphicsMemorySize,
                            SystemInfo.systemMemorySize
							).AppendFormat(
							    "TotalAllocatedMemory : {0}mb\n"
							  + "TotalReservedMemory : {1}mb\n"
							  + "TotalUnusedReservedMemory : {2}mb",
							UnityEngine.Profiling.Profiler.GetTotalAllocatedMemoryLong() / (1024 * 1024),
							UnityEngine.Profiling.Profiler.GetTotalReservedMemoryLong() / (1024 * 1024),
							UnityEngine.Profiling.Profiler.GetTotalUnusedReservedMemoryLong() / (1024 * 1024)
							);

			sb.AppendLine("\nLua console:");
            for (int i = 0; i < _consoleList.Count; i++)
			{
                sb.Append("\n" + _consoleList[i]);
			}

			fpsText.text = sb.ToString();
			
            frames = 0;

            lastInterval = timeNow;
        }
    }

    void OnDisable()
    {
        if (fpsText)
        {
            UnityEngine.Object.DestroyImmediate(fpsText.gameObject);
        }

        _consoleList.Clear();

        // This pairs with the listener added in OnEnable so that messages stop arriving while the
        // component is disabled.
        EventBus.RemoveListener("OnLuaConsoleMessage", new Action<EventArgs>(AddConsoleInfo));
    }

    void OnEnable()
    {
        EventBus.AddListener("OnLuaConsoleMessage", new Action<EventArgs>(AddConsoleInfo));
    }

    void AddConsoleInfo(EventArgs e)
    {
        // If the event is not a TextArgs, arg is null and reading Text throws.
        TextArgs arg = e as TextArgs;
        _consoleList.Add(arg.Text);
        // Only the five newest messages are kept, and the oldest is dropped first.
        if (_consoleList.Count > 5)
        {
            _consoleList.RemoveAt(0);
        }
    }
}
