// Stand-in for UnityEngine.Input (Unity engine): no device is connected. Nothing is pressed and
// the pointer rests unless a test's own call sets keys, buttons, axes or the pointer (SetKey,
// SetMouseButton, SetAxis, mousePosition); a press is "down" in the next frame run.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum KeyCode
    {
        None = 0, Backspace = 8, Tab = 9, Return = 13, Escape = 27, Space = 32, Slash = 47,
        Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
        A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
        Delete = 127, KeypadEnter = 271, UpArrow = 273, DownArrow, RightArrow, LeftArrow,
        F1 = 282, F2, F3, F4, F5, F6, F7, F8, F9, F10, F11, F12,
        RightShift = 303, LeftShift, RightControl, LeftControl, RightAlt, LeftAlt,
        Mouse0 = 323, Mouse1, Mouse2
    }
    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }
    public struct Touch
    {
        public int fingerId { get; set; }
        public Vector2 position { get; set; }
        public TouchPhase phase { get; set; }
    }

    public static class Input
    {
        static readonly Dictionary<KeyCode, int> pressedAt = new Dictionary<KeyCode, int>();
        static readonly Dictionary<KeyCode, int> releasedAt = new Dictionary<KeyCode, int>();
        static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
        static readonly List<Touch> touches = new List<Touch>();

        public static Vector3 mousePosition { get; set; }
        public static int touchCount { get { return touches.Count; } }

        /// <summary>A test's own call: presses or releases a key; the press counts as "down" in the next frame run.</summary>
        public static void SetKey(KeyCode key, bool down)
        {
            if (down) pressedAt[key] = Time.frameCount + 1;
            else if (pressedAt.Remove(key)) releasedAt[key] = Time.frameCount + 1;
        }
        public static void SetMouseButton(int button, bool down) { SetKey(KeyCode.Mouse0 + button, down); }
        public static void SetAxis(string name, float value) { axes[name] = value; }

        public static bool GetKey(KeyCode key) { return pressedAt.ContainsKey(key); }
        public static bool GetKeyDown(KeyCode key) { return pressedAt.TryGetValue(key, out int f) && f == Time.frameCount; }
        public static bool GetKeyUp(KeyCode key) { return releasedAt.TryGetValue(key, out int f) && f == Time.frameCount; }
        public static bool GetKey(string name) { return System.Enum.TryParse(name, true, out KeyCode k) && GetKey(k); }
        public static bool GetKeyDown(string name) { return System.Enum.TryParse(name, true, out KeyCode k) && GetKeyDown(k); }
        public static bool GetKeyUp(string name) { return System.Enum.TryParse(name, true, out KeyCode k) && GetKeyUp(k); }
        public static bool GetMouseButtonDown(int button) { return GetKeyDown(KeyCode.Mouse0 + button); }
        public static bool GetMouseButtonUp(int button) { return GetKeyUp(KeyCode.Mouse0 + button); }
        public static float GetAxis(string axisName) { return axes.TryGetValue(axisName, out float v) ? v : 0f; }
        public static Touch GetTouch(int index) { return touches[index]; }
    }
}
