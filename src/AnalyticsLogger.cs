/*
 * Writes analytics session starts and named events to the Unity console, each tagged with an
 * [Analytics] prefix.
 */
using UnityEngine;

public static class AnalyticsLogger
{
    public static void StartAnalyticsSession()
    {
        Debug.Log("[Analytics] session started");
    }

    public static void LogAnalyticsEvent(string eventName)
    {
        Debug.Log("[Analytics] " + eventName);
    }
}
