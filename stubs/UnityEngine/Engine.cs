// Part of stubs/UnityEngine, the plain stand-in for the Unity engine (see README.md).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum KeyCode { R }

    public enum WrapMode { Once = 1 }

    // The setters are for the host (stand-in only), which advances time each frame.
    public static class Time
    {
        public static float deltaTime { get; set; }
        public static float time { get; set; }
    }

    // width and height are set by the host (stand-in only).
    public static class Screen
    {
        public static int width { get; set; } = 800;
        public static int height { get; set; } = 600;
        public static bool showCursor { get; set; } = true;
    }

    public static class Debug
    {
        public static void Log(object message) { Console.WriteLine("Log: " + message); }
        public static void LogWarning(object message) { Console.WriteLine("Warning: " + message); }
        public static void LogError(object message) { Console.WriteLine("Error: " + message); }
    }

    /// <summary>
    /// The host sets the input for each frame (stand-in only): mousePosition, SetMouseButton,
    /// SetKeyUp and inputString.
    /// </summary>
    public static class Input
    {
        static bool[] mHeld = new bool[3];
        static bool[] mUp = new bool[3];
        static HashSet<string> mKeysUp = new HashSet<string>();

        // y counts from the bottom of the screen.
        public static Vector3 mousePosition { get; set; }
        public static string inputString { get; set; } = "";

        // Stand-in only: a button held last frame and not now was released this frame.
        public static void SetMouseButton(int button, bool held)
        {
            mUp[button] = mHeld[button] && !held;
            mHeld[button] = held;
        }

        // Stand-in only: the keys released this frame, by name ("r", "return").
        public static void SetKeyUp(params string[] names)
        {
            mKeysUp = new HashSet<string>(names);
        }

        public static bool GetMouseButton(int button) { return mHeld[button]; }
        public static bool GetMouseButtonUp(int button) { return mUp[button]; }
        public static bool GetKeyUp(string name) { return mKeysUp.Contains(name); }
        public static bool GetKeyUp(KeyCode key) { return GetKeyUp(key.ToString().ToLowerInvariant()); }
    }
}
