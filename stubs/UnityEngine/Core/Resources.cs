// Stand-in for Unity's Resources and LayerMask: assets the host registered by path (else null, as Unity gives for a
// missing asset) and a fixed table of layer names.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Resources
    {
        static readonly Dictionary<string, Object> assets = new Dictionary<string, Object>();
        public static void Register(string path, Object asset) => assets[path] = asset;
        public static Object Load(string path) => Load(path, typeof(Object));
        public static Object Load(string path, Type type) => assets.TryGetValue(path, out Object o) && type.IsInstanceOfType(o) ? o : null;
        public static T Load<T>(string path) where T : Object => (T)Load(path, typeof(T));
        public static T[] LoadAll<T>(string path) where T : Object
        {
            var list = new List<T>();
            foreach (var pair in assets)
                if ((path == "" || pair.Key.StartsWith(path.TrimEnd('/') + "/")) && pair.Value is T t) list.Add(t);
            return list.ToArray();
        }
        /// <summary>
        /// This stub frees nothing and gives back an operation already marked done, whereas Unity
        /// unloads assets that are no longer referenced in the background.
        /// </summary>
        public static AsyncOperation UnloadUnusedAssets()
        {
            var op = new AsyncOperation();
            op.SetDone();
            return op;
        }
    }

    public struct LayerMask
    {
        static readonly string[] names = { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI", "", "", "Bearing", "PaintTrigger", "CameraDragLayer", "ConnectMode" };
        int mask;
        public int value { get => mask; set => mask = value; }
        public static implicit operator int(LayerMask m) => m.mask;
        public static implicit operator LayerMask(int i) => new LayerMask { mask = i };
        public static int NameToLayer(string layerName) => string.IsNullOrEmpty(layerName) ? -1 : Array.IndexOf(names, layerName);
        public static string LayerToName(int layer) => layer >= 0 && layer < names.Length ? names[layer] : "";
        public static int GetMask(params string[] layerNames)
        {
            int m = 0;
            foreach (string n in layerNames) { int l = NameToLayer(n); if (l >= 0) m |= 1 << l; }
            return m;
        }
    }
}
