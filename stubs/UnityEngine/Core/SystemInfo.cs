// Stand-in for Unity's SystemInfo: the device id comes from the UNITY_DEVICE_ID setting, else from this machine's name.
using System;

namespace UnityEngine
{
    public static class SystemInfo
    {
        public static string deviceUniqueIdentifier => Environment.GetEnvironmentVariable("UNITY_DEVICE_ID") is string id && id != "" ? id : "standin-" + Environment.MachineName;
        public static int systemMemorySize => (int)(GC.GetGCMemoryInfo().TotalAvailableMemoryBytes >> 20);
        public static int graphicsMemorySize => 0;
    }
}
