// Stand-in for Unity's SceneManager: loads, on the next frame, what the host registered under a scene's name.
using System;
using System.Collections.Generic;

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single, Additive }

    public struct Scene
    {
        internal int handle;
        public string name => SceneManager.Info(this)?.name;
        public int buildIndex => SceneManager.Info(this)?.buildIndex ?? -1;
        public bool isLoaded => SceneManager.Info(this)?.loaded ?? false;
        /// <summary>
        /// This stub gives the scene's name, while Unity gives the scene asset's project path
        /// ending in .unity.
        /// </summary>
        public string path => name;
        public int rootCount => GetRootGameObjects().Length;
        public bool IsValid() => SceneManager.Info(this) != null;
        public GameObject[] GetRootGameObjects() { int h = handle; return GameObject.All.FindAll(g => g.transform.parent == null && g.rootScene.handle == h && h != 0).ToArray(); }
        public static bool operator ==(Scene a, Scene b) => a.handle == b.handle;
        public static bool operator !=(Scene a, Scene b) => a.handle != b.handle;
        public override bool Equals(object o) => o is Scene s && s.handle == handle;
        public override int GetHashCode() => handle;
    }

    public static class SceneManager
    {
        internal class SceneInfo { public string name; public int buildIndex; public bool loaded; }
        static readonly Dictionary<int, SceneInfo> scenes = new Dictionary<int, SceneInfo>();
        static readonly Dictionary<string, Action> builders = new Dictionary<string, Action>();
        static readonly List<string> buildOrder = new List<string>();
        static readonly List<(string name, LoadSceneMode mode, AsyncOperation op)> pending = new List<(string, LoadSceneMode, AsyncOperation)>();
        static int nextHandle = 1;
        static Scene active, loading;
        internal static Scene DontDestroyOnLoadScene;

        public static event Action<Scene, LoadSceneMode> sceneLoaded;
        public static event Action<Scene> sceneUnloaded;
        public static event Action<Scene, Scene> activeSceneChanged;

        static SceneManager() { Reset(); }

        internal static SceneInfo Info(Scene s) => scenes.TryGetValue(s.handle, out SceneInfo i) ? i : null;
        internal static Scene SceneForNewObjects => loading.handle != 0 ? loading : active;

        static Scene Create(string name, int buildIndex)
        {
            var s = new Scene { handle = nextHandle++ };
            scenes[s.handle] = new SceneInfo { name = name, buildIndex = buildIndex, loaded = true };
            return s;
        }

        internal static void Reset()
        {
            scenes.Clear(); pending.Clear();
            active = Create("Untitled", -1);
            DontDestroyOnLoadScene = Create("DontDestroyOnLoad", -1);
            loading = default;
        }

        public static void Register(string name, Action build)
        {
            builders[name] = build;
            if (!buildOrder.Contains(name)) buildOrder.Add(name);
        }

        public static int sceneCount { get { int n = 0; foreach (var s in scenes) if (s.Value.loaded && s.Key != DontDestroyOnLoadScene.handle) n++; return n; } }
        public static int sceneCountInBuildSettings => buildOrder.Count;
        public static Scene GetActiveScene() => active;
        public static bool SetActiveScene(Scene scene)
        {
            if (!scene.isLoaded) return false;
            Scene old = active;
            active = scene;
            activeSceneChanged?.Invoke(old, scene);
            return true;
        }
        public static Scene GetSceneAt(int index)
        {
            int i = 0;
            foreach (var s in scenes)
                if (s.Value.loaded && s.Key != DontDestroyOnLoadScene.handle && i++ == index) return new Scene { handle = s.Key };
            throw new ArgumentException("Invalid scene index");
        }
        public static Scene GetSceneByName(string name)
        {
            foreach (var s in scenes) if (s.Value.loaded && s.Value.name == name) return new Scene { handle = s.Key };
            return default;
        }

        public static void LoadScene(string sceneName) => LoadScene(sceneName, LoadSceneMode.Single);
        public static void LoadScene(string sceneName, LoadSceneMode mode) => LoadSceneAsync(sceneName, mode);
        /// <summary>
        /// An index outside the registered names throws from the list indexer here, in this
        /// overload and in LoadSceneAsync(int). Unity logs an error instead.
        /// </summary>
        public static void LoadScene(int sceneBuildIndex) => LoadScene(buildOrder[sceneBuildIndex]);
        public static AsyncOperation LoadSceneAsync(string sceneName) => LoadSceneAsync(sceneName, LoadSceneMode.Single);
        public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode)
        {
            var op = new AsyncOperation();
            if (!builders.ContainsKey(sceneName))
            {
                Debug.LogError("Scene '" + sceneName + "' couldn't be loaded because it has not been added to the build settings");
                return null;
            }
            pending.Add((sceneName, mode, op));
            return op;
        }
        public static AsyncOperation LoadSceneAsync(int sceneBuildIndex) => LoadSceneAsync(buildOrder[sceneBuildIndex]);

        public static AsyncOperation UnloadSceneAsync(string sceneName) => UnloadSceneAsync(GetSceneByName(sceneName));
        /// <summary>
        /// This stub unloads the scene within this call and returns an operation that is already
        /// done, while Unity's unload runs over later frames.
        /// </summary>
        public static AsyncOperation UnloadSceneAsync(Scene scene)
        {
            var op = new AsyncOperation();
            Unload(scene);
            op.SetDone();
            return op;
        }

        static void Unload(Scene scene)
        {
            SceneInfo info = Info(scene);
            if (info == null || !info.loaded) return;
            foreach (GameObject go in scene.GetRootGameObjects()) go.DestroyNow();
            info.loaded = false;
            scenes.Remove(scene.handle);
            sceneUnloaded?.Invoke(scene);
        }

        public static void LoadNow(string name, LoadSceneMode mode)
        {
            if (mode == LoadSceneMode.Single)
                foreach (var s in new List<int>(scenes.Keys))
                    if (s != DontDestroyOnLoadScene.handle) Unload(new Scene { handle = s });
            Scene scene = Create(name, buildOrder.IndexOf(name));
            if (mode == LoadSceneMode.Single || !Info(active)?.loaded == true || !active.IsValid()) active = scene;
            loading = scene;
            FrameLoop.SuspendLifecycle++;
            try { builders[name](); }
            finally { FrameLoop.SuspendLifecycle--; loading = default; }
            foreach (GameObject root in scene.GetRootGameObjects()) root.Activate();
            Time.LevelLoaded();
            sceneLoaded?.Invoke(scene, mode);
        }

        internal static void ProcessPendingLoads()
        {
            var batch = pending.ToArray();
            pending.Clear();
            foreach (var p in batch)
            {
                LoadNow(p.name, p.mode);
                p.op.SetDone();
            }
        }
    }
}
