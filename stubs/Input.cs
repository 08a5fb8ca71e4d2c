// Stand-in for Unity's engine: Input (mouse, keys, touches as the host sets them), Screen and Time (a fixed 0.02 s step).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>Key codes (Unity's values).</summary>
    public enum KeyCode
    {
        /// <summary>No key.</summary>
        None = 0, Return = 13, Escape = 27, Space = 32,
        Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
        A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z
    }

    /// <summary>Phases of a touch.</summary>
    public enum TouchPhase { Began = 0, Moved = 1, Stationary = 2, Ended = 3, Canceled = 4 }

    /// <summary>A finger on the screen (set by the host).</summary>
    public struct Touch
    {
        /// <summary>Finger number.</summary>
        public int fingerId { get; set; }
        /// <summary>Screen position (pixels, origin bottom left).</summary>
        public Vector2 position { get; set; }
        /// <summary>Movement since the last frame.</summary>
        public Vector2 deltaPosition { get; set; }
        /// <summary>Phase.</summary>
        public TouchPhase phase { get; set; }
    }

    /// <summary>The device's input, as the host gives it.</summary>
    public static class Input
    {
        internal static Vector3 sMousePosition;
        internal static bool sHostButton, sHeld, sPreviousHeld;
        internal static Touch[] sTouches;
        private static HashSet<KeyCode> sPending = new HashSet<KeyCode>(), sDown = new HashSet<KeyCode>(), sUp = new HashSet<KeyCode>();

        internal static void Reset()
        {
            sMousePosition = Vector3.zero;
            sHostButton = sHeld = sPreviousHeld = false;
            sTouches = null;
            sPending = new HashSet<KeyCode>();
            sDown = new HashSet<KeyCode>();
            sUp = new HashSet<KeyCode>();
        }

        internal static void PressKey(KeyCode pKey) => sPending.Add(pKey);

        internal static void BeginFrame()
        {
            sPreviousHeld = sHeld;
            sHeld = sHostButton;
            sUp = sDown;
            sDown = sPending;
            sPending = new HashSet<KeyCode>();
        }

        /// <summary>Mouse position in pixels, origin bottom left.</summary>
        public static Vector3 mousePosition => sMousePosition;
        /// <summary>True while the button (0: left) is held.</summary>
        public static bool GetMouseButton(int pButton) => pButton == 0 && sHeld;
        /// <summary>True the frame the button (0: left) is pressed.</summary>
        public static bool GetMouseButtonDown(int pButton) => pButton == 0 && sHeld && !sPreviousHeld;
        /// <summary>True the frame the button (0: left) is released.</summary>
        public static bool GetMouseButtonUp(int pButton) => pButton == 0 && !sHeld && sPreviousHeld;
        /// <summary>True the frame the key is pressed.</summary>
        public static bool GetKeyDown(KeyCode pKey) => sDown.Contains(pKey);
        /// <summary>True the frame the key is pressed, by name ("escape", "space", "a", "0"...).</summary>
        public static bool GetKeyDown(string pName) => GetKeyDown(Parse(pName));
        /// <summary>True the frame the key is released.</summary>
        public static bool GetKeyUp(KeyCode pKey) => sUp.Contains(pKey);

        private static KeyCode Parse(string pName)
        {
            if (pName.Length == 1 && char.IsDigit(pName[0])) return KeyCode.Alpha0 + (pName[0] - '0');
            if (pName == "enter") return KeyCode.Return;
            return Enum.TryParse(pName.Replace(" ", ""), true, out KeyCode lKey) ? lKey : KeyCode.None;
        }

        /// <summary>Number of touches.</summary>
        public static int touchCount => sTouches == null ? 0 : sTouches.Length;
        /// <summary>A touch by index.</summary>
        public static Touch GetTouch(int pIndex) => sTouches[pIndex];
    }

    /// <summary>The screen (1024x768 unless the host says otherwise).</summary>
    public static class Screen
    {
        internal static int sWidth = 1024, sHeight = 768;
        /// <summary>Width in pixels.</summary>
        public static int width => sWidth;
        /// <summary>Height in pixels.</summary>
        public static int height => sHeight;
        /// <summary>Cursor visible.</summary>
        public static bool showCursor { get; set; } = true;
    }

    /// <summary>Game time: a fixed step of 0.02 s a frame.</summary>
    public static class Time
    {
        private const float cStep = 0.02f;
        /// <summary>Seconds of the last frame.</summary>
        public static float deltaTime => cStep;
        /// <summary>Seconds of a fixed step (the same).</summary>
        public static float fixedDeltaTime => cStep;
        /// <summary>Game time at this frame.</summary>
        public static float time => (float)(Engine.sFrame * 0.02);
        /// <summary>Game time at this fixed step.</summary>
        public static float fixedTime => time;
        /// <summary>Game time (deterministic).</summary>
        public static float realtimeSinceStartup => time;
    }
}
