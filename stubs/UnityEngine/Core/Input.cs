// Stand-in for Unity's Input: reads key, mouse, axis and touch state that the host sets before each frame.
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Keeps key, axis and touch state in static collections that the host fills and EndFrame
    /// clears.
    /// </summary>
    public enum KeyCode
    {
        None = 0, Backspace = 8, Tab = 9, Return = 13, Escape = 27, Space = 32, Semicolon = 59,
        Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
        A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
        Delete = 127, UpArrow = 273, DownArrow, RightArrow, LeftArrow,
        RightShift = 303, LeftShift, RightControl, LeftControl, RightAlt, LeftAlt,
        Mouse0 = 323, Mouse1, Mouse2
    }
    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }
    public enum CursorLockMode { None, Locked, Confined }

    public struct Touch
    {
        public int fingerId;
        public Vector2 position, deltaPosition, rawPosition;
        public float deltaTime;
        public int tapCount;
        public TouchPhase phase;
    }

    public static class Cursor
    {
        public static CursorLockMode lockState;
        public static bool visible = true;
    }

    public static class Input
    {
        static readonly HashSet<KeyCode> held = new HashSet<KeyCode>(), down = new HashSet<KeyCode>(), up = new HashSet<KeyCode>();
        static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
        static readonly List<Touch> touchList = new List<Touch>();
        public static Vector3 mousePosition;
        public static Vector2 mouseScrollDelta;
        public static Vector3 acceleration;
        public static string inputString = "";
        public static bool multiTouchEnabled = true;
        public static bool touchSupported => true;
        public static bool mousePresent => true;

        public static void SetKey(KeyCode key, bool pressed)
        {
            if (pressed && held.Add(key)) down.Add(key);
            else if (!pressed && held.Remove(key)) up.Add(key);
        }
        public static void SetAxis(string axis, float value) => axes[axis] = value;
        public static void SetTouches(params Touch[] touches) { touchList.Clear(); touchList.AddRange(touches); }

        internal static void EndFrame()
        {
            down.Clear(); up.Clear();
            axes.Remove("Mouse X"); axes.Remove("Mouse Y"); axes.Remove("Mouse ScrollWheel");
            mouseScrollDelta = Vector2.zero;
            inputString = "";
        }
        internal static void Reset() { held.Clear(); EndFrame(); axes.Clear(); touchList.Clear(); mousePosition = Vector3.zero; }

        public static bool GetKey(KeyCode key) => held.Contains(key);
        public static bool GetKeyDown(KeyCode key) => down.Contains(key);
        public static bool GetKeyUp(KeyCode key) => up.Contains(key);
        public static bool GetKey(string name) => GetKey(Parse(name));
        public static bool GetKeyDown(string name) => GetKeyDown(Parse(name));
        public static bool GetKeyUp(string name) => GetKeyUp(Parse(name));
        /// <summary>
        /// An unknown key name becomes KeyCode.None and reads as false, where Unity throws.
        /// </summary>
        static KeyCode Parse(string name) => System.Enum.TryParse(name.Replace(" ", ""), true, out KeyCode k) ? k : KeyCode.None;
        public static bool anyKey => held.Count > 0;
        public static bool anyKeyDown => down.Count > 0;
        public static bool GetMouseButton(int button) => GetKey(KeyCode.Mouse0 + button);
        public static bool GetMouseButtonDown(int button) => GetKeyDown(KeyCode.Mouse0 + button);
        public static bool GetMouseButtonUp(int button) => GetKeyUp(KeyCode.Mouse0 + button);

        static readonly Dictionary<string, KeyCode[]> buttons = new Dictionary<string, KeyCode[]>
        {
            { "Jump", new[] { KeyCode.Space } }, { "Fire1", new[] { KeyCode.Mouse0, KeyCode.LeftControl } }, { "Fire2", new[] { KeyCode.Mouse1, KeyCode.LeftAlt } },
            { "Submit", new[] { KeyCode.Return } }, { "Cancel", new[] { KeyCode.Escape } }, { "Run", new[] { KeyCode.LeftShift } }, { "Crouch", new[] { KeyCode.C } },
        };
        /// <summary>
        /// The button names come from this fixed table, and an unknown name gives false, where
        /// Unity throws.
        /// </summary>
        public static bool GetButton(string name) => buttons.TryGetValue(name, out KeyCode[] keys) && System.Array.Exists(keys, GetKey);
        public static bool GetButtonDown(string name) => buttons.TryGetValue(name, out KeyCode[] keys) && System.Array.Exists(keys, GetKeyDown);
        public static bool GetButtonUp(string name) => buttons.TryGetValue(name, out KeyCode[] keys) && System.Array.Exists(keys, GetKeyUp);

        public static float GetAxisRaw(string name)
        {
            if (axes.TryGetValue(name, out float v)) return v;
            switch (name)
            {
                case "Horizontal": return (GetKey(KeyCode.D) || GetKey(KeyCode.RightArrow) ? 1f : 0f) - (GetKey(KeyCode.A) || GetKey(KeyCode.LeftArrow) ? 1f : 0f);
                case "Vertical": return (GetKey(KeyCode.W) || GetKey(KeyCode.UpArrow) ? 1f : 0f) - (GetKey(KeyCode.S) || GetKey(KeyCode.DownArrow) ? 1f : 0f);
                case "Mouse ScrollWheel": return mouseScrollDelta.y;
                default: return 0f;
            }
        }
        /// <summary>
        /// GetAxis gives the raw value here, with none of the smoothing that Unity applies to
        /// keyboard axes.
        /// </summary>
        public static float GetAxis(string name) => GetAxisRaw(name);

        public static int touchCount => touchList.Count;
        public static Touch GetTouch(int index) => touchList[index];
        public static Touch[] touches => touchList.ToArray();
    }
}
