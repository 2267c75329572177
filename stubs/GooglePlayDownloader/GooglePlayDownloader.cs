// Stand-in for the Google Play OBB downloader plugin: asks the Android stand-in, so off a phone there is no
// expansion storage and nothing is downloaded.
using System.IO;
using UnityEngine;

public static class GooglePlayDownloader
{
    public static bool RunningOnAndroid() => Application.platform == RuntimePlatform.Android;

    public static string GetExpansionFilePath()
    {
        using (var environment = new AndroidJavaClass("android.os.Environment"))
        {
            if (environment.CallStatic<string>("getExternalStorageState") != "mounted") return null;
            using (var dir = environment.CallStatic<AndroidJavaObject>("getExternalStorageDirectory"))
                return dir == null ? null : dir.Call<string>("getPath") + "/Android/obb/" + Application.identifier;
        }
    }

    public static string GetMainOBBPath(string expansionFilePath)
    {
        if (expansionFilePath == null) return null;
        string main = expansionFilePath + "/main." + Application.version + "." + Application.identifier + ".obb";
        return File.Exists(main) ? main : null;
    }

    public static void FetchOBB()
    {
        using (var player = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
        using (var activity = player.GetStatic<AndroidJavaObject>("currentActivity"))
            activity?.Call("startActivity");
    }

    public static void ShowDownloaderUI() => FetchOBB();
}
