// Stand-in for UnityEngine's Input, KeyCode and Touch: plain, for running the game's scripts without Unity.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum KeyCode
    {
        None = 0, Backspace = 8, Tab = 9, Return = 13, Escape = 27, Space = 32,
        Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
        A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
        Delete = 127, UpArrow = 273, DownArrow = 274, RightArrow = 275, LeftArrow = 276,
        LeftShift = 304, Mouse0 = 323, Mouse1 = 324, Mouse2 = 325
    }

    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

    public struct Touch
    {
        public int fingerId { get; set; }
        public Vector2 position { get; set; }
        public Vector2 deltaPosition { get; set; }
        public TouchPhase phase { get; set; }
    }

    public static class Input
    {
        private static readonly HashSet<KeyCode> Held = new HashSet<KeyCode>(), PendingDown = new HashSet<KeyCode>(),
            PendingUp = new HashSet<KeyCode>(), Down = new HashSet<KeyCode>(), Up = new HashSet<KeyCode>();
        private static Touch[] _touches = new Touch[0];

        public static Vector3 mousePosition { get; private set; }
        public static Touch[] touches { get { return (Touch[])_touches.Clone(); } }
        public static int touchCount { get { return _touches.Length; } }
        public static Touch GetTouch(int index) { return _touches[index]; }

        public static bool GetKey(KeyCode key) { return Held.Contains(key); }
        public static bool GetKeyDown(KeyCode key) { return Down.Contains(key); }
        public static bool GetKeyUp(KeyCode key) { return Up.Contains(key); }
        public static bool GetMouseButton(int button) { return GetKey(KeyCode.Mouse0 + button); }
        public static bool GetMouseButtonDown(int button) { return GetKeyDown(KeyCode.Mouse0 + button); }
        public static bool GetMouseButtonUp(int button) { return GetKeyUp(KeyCode.Mouse0 + button); }

        // [host API] input as the device would give it; *Down/*Up hold in the next frame only.
        public static void SetKey(KeyCode key, bool down)
        {
            if (down == Held.Contains(key)) return;
            if (down) { Held.Add(key); PendingDown.Add(key); }
            else { Held.Remove(key); PendingUp.Add(key); }
        }
        public static void SetMouseButton(int button, bool down) { SetKey(KeyCode.Mouse0 + button, down); }
        public static void SetMousePosition(Vector3 position) { mousePosition = position; }
        /// <summary>
        /// Touches keep the given phase and positions in every later frame until the host calls
        /// this again; nothing moves a touch from Began to Stationary or Ended as Unity's device
        /// input does.
        /// </summary>
        public static void SetTouches(Touch[] touches) { _touches = touches ?? new Touch[0]; }

        internal static void BeginFrame()
        {
            Down.Clear(); Down.UnionWith(PendingDown); PendingDown.Clear();
            Up.Clear(); Up.UnionWith(PendingUp); PendingUp.Clear();
        }
    }
}
