/*
 * On click, logs an analytics event, then opens a fixed store page URL.
 */
using UnityEngine;
using UnityEngine.UI;

public class MoreGames : MonoBehaviour
{
    public void OnRaftClicked()
    {
       AnalyticsLogger.LogAnalyticsEvent("raft clicked");
       Application.OpenURL($"https://play.google.com/store/apps/details?id=com.example.moregames");
    }
    }
