// Stand-in for Unity's Application: persistentDataPath from the UNITY_PERSISTENT_DATA_PATH setting, a package
// identifier that is not the game's, OpenURL logged, Quit ending the host's frame loop.
using System;
using System.IO;

namespace UnityEngine
{
    public enum RuntimePlatform { OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, WindowsEditor = 7, IPhonePlayer = 8, Android = 11, LinuxPlayer = 13, LinuxEditor = 16, WebGLPlayer = 17 }
    public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }
    public enum SystemLanguage { English = 10, French = 14, German = 15, Russian = 30, Spanish = 34, Unknown = 42 }

    public static class Application
    {
        public delegate void LogCallback(string condition, string stackTrace, LogType type);
        public static event LogCallback logMessageReceived;
        public static event Action quitting;
        public static int targetFrameRate = -1;
        public static bool runInBackground;
        public static string lastOpenedURL;

        public static string persistentDataPath
        {
            get
            {
                string path = Environment.GetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH");
                if (string.IsNullOrEmpty(path)) path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "evertech-sandbox");
                Directory.CreateDirectory(path);
                return path;
            }
        }
        public static string dataPath => AppContext.BaseDirectory;
        public static string streamingAssetsPath => Path.Combine(AppContext.BaseDirectory, "StreamingAssets");
        public static string temporaryCachePath => Path.GetTempPath();
        public static string identifier => "org.standin.player";
        public static string version => "1.0";
        public static string productName => "Evertech Sandbox";
        public static string companyName => "Stand-in";
        public static string unityVersion => "2019.4.0f1";
        /// <summary>
        /// These are fixed answers whatever the machine: a Linux player, not the editor, not
        /// mobile, focused, English and reachable over a local network. In Unity they report the
        /// real platform, device, language and network.
        /// </summary>
        public static bool isEditor => false;
        public static bool isPlaying => true;
        public static bool isMobilePlatform => false;
        public static bool isFocused => true;
        public static RuntimePlatform platform => RuntimePlatform.LinuxPlayer;
        public static SystemLanguage systemLanguage => SystemLanguage.English;
        public static NetworkReachability internetReachability => NetworkReachability.ReachableViaLocalAreaNetwork;

        public static void OpenURL(string url)
        {
            lastOpenedURL = url;
            Debug.Log("Application.OpenURL: " + url);
        }

        public static void Quit() => Quit(0);
        public static void Quit(int exitCode)
        {
            if (FrameLoop.QuitRequested) return;
            FrameLoop.QuitRequested = true;
            FrameLoop.SendToAll("OnApplicationQuit");
            quitting?.Invoke();
            PlayerPrefs.Save();
        }

        internal static void RaiseLog(string text, LogType type) => logMessageReceived?.Invoke(text, "", type);
    }
}
