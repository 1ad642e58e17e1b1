// Stand-in for the Unity engine (UnityEngine.Input, KeyCode, Touch, TouchPhase): reads what the host sets (mouse
// position and buttons, keys pressed, axes, the touches on the screen).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Input
    {
        static Vector3 mouse;
        static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
        static readonly HashSet<KeyCode> keysPending = new HashSet<KeyCode>();
        static HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
        // Per mouse button: requested states not yet seen by a frame, the state in this frame, the state before it.
        static readonly Queue<bool>[] buttonQueue = { new Queue<bool>(), new Queue<bool>(), new Queue<bool>() };
        static readonly bool[] held = new bool[3], heldBefore = new bool[3];
        static readonly bool[] lastRequested = new bool[3];
        static Touch[] touchList = new Touch[0];

        // --- set by the host ---
        public static void SetMousePosition(Vector3 position) { mouse = position; }
        public static void SetMouseButton(int button, bool down)
        {
            if (lastRequested[button] == down) return;
            lastRequested[button] = down;
            buttonQueue[button].Enqueue(down);
        }
        // Down in the next frame (and held in it).
        public static void PressKey(KeyCode key) { keysPending.Add(key); }
        public static void SetAxis(string axisName, float value) { axes[axisName] = value; }
        // The touches on the screen, read in every frame until set again (none: no touch).
        public static void SetTouches(params Touch[] touches) { touchList = touches; }

        // Called by the engine at the start of each frame.
        internal static void BeginFrame()
        {
            keysDown = new HashSet<KeyCode>(keysPending);
            keysPending.Clear();
            for (int i = 0; i < 3; i++)
            {
                heldBefore[i] = held[i];
                if (buttonQueue[i].Count > 0) held[i] = buttonQueue[i].Dequeue();
            }
        }

        internal static void Reset()
        {
            mouse = Vector3.zero;
            axes.Clear();
            keysPending.Clear(); keysDown.Clear();
            touchList = new Touch[0];
            for (int i = 0; i < 3; i++) { buttonQueue[i].Clear(); held[i] = heldBefore[i] = lastRequested[i] = false; }
        }

        internal static bool AnyButtonActivity(int button) { return held[button] || heldBefore[button]; }

        // --- read by the program ---
        public static Vector3 mousePosition { get { return mouse; } }
        public static bool GetMouseButton(int button) { return held[button]; }
        public static bool GetMouseButtonDown(int button) { return held[button] && !heldBefore[button]; }
        public static bool GetMouseButtonUp(int button) { return !held[button] && heldBefore[button]; }
        public static bool GetKey(KeyCode key) { return keysDown.Contains(key); }
        public static bool GetKeyDown(KeyCode key) { return keysDown.Contains(key); }
        public static float GetAxis(string axisName) { return axes.TryGetValue(axisName, out float v) ? v : 0f; }
        public static int touchCount { get { return touchList.Length; } }
        public static Touch GetTouch(int index)
        {
            if (index < 0 || index >= touchList.Length) throw new ArgumentException("Index out of bounds.");
            return touchList[index];
        }
    }

    public struct Touch
    {
        public int fingerId { get; set; }
        public Vector2 position { get; set; }
        public Vector2 deltaPosition { get; set; }
        public TouchPhase phase { get; set; }
    }

    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

    public enum KeyCode
    {
        None = 0, Backspace = 8, Tab = 9, Clear = 12, Return = 13, Pause = 19, Escape = 27, Space = 32,
        Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
        A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
        Delete = 127,
        Keypad0 = 256, Keypad1, Keypad2, Keypad3, Keypad4, Keypad5, Keypad6, Keypad7, Keypad8, Keypad9,
        KeypadEnter = 271,
        UpArrow = 273, DownArrow = 274, RightArrow = 275, LeftArrow = 276, Insert = 277, Home = 278, End = 279,
        PageUp = 280, PageDown = 281,
        F1 = 282, F2, F3, F4, F5, F6, F7, F8, F9, F10, F11, F12,
        RightShift = 303, LeftShift = 304, RightControl = 305, LeftControl = 306, RightAlt = 307, LeftAlt = 308,
        Mouse0 = 323, Mouse1 = 324, Mouse2 = 325
    }
}
