// Stand-in for the Unity engine (UnityEngine): Time, Input, Application, Screen and the quality and render settings.
// Time advances by StandIn.FrameTime each frame; a host sets input for the next frame with Input.StandIn* members.
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Time
    {
        public static float time { get; internal set; }
        public static float deltaTime { get; internal set; }
        public static int frameCount { get; internal set; }
        public static float unscaledTime { get { return time; } }
        public static float smoothDeltaTime { get { return deltaTime; } }
    }

    public enum KeyCode { None, Escape, Space, Return, Backspace }
    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

    public struct Touch
    {
        public int fingerId;
        public Vector2 position;
        public Vector2 deltaPosition;
        public TouchPhase phase;
    }

    public static class Input
    {
        private static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
        private static bool mouseHeld, mouseWasHeld;
        private static Touch[] touches = new Touch[0];

        public static Vector3 mousePosition { get; private set; }
        public static bool touchSupported { get { return false; } }
        public static int touchCount { get { return touches.Length; } }
        public static Touch GetTouch(int index) { return touches[index]; }
        public static bool GetKeyDown(KeyCode key) { return keysDown.Contains(key); }
        public static bool GetMouseButton(int button) { return button == 0 && mouseHeld; }
        public static bool GetMouseButtonDown(int button) { return button == 0 && mouseHeld && !mouseWasHeld; }
        public static bool GetMouseButtonUp(int button) { return button == 0 && !mouseHeld && mouseWasHeld; }

        /// <summary>Stand-in host: the key is down during the next frame.</summary>
        public static void StandInPressKey(KeyCode key) { keysDown.Add(key); }
        /// <summary>Stand-in host: the mouse's position and left button from the next frame on.</summary>
        public static void StandInSetMouse(Vector3 position, bool held) { mousePosition = position; mouseHeld = held; }
        /// <summary>Stand-in host: the touches of the next frame.</summary>
        public static void StandInSetTouches(params Touch[] value) { touches = value; }

        internal static void EndFrame() { keysDown.Clear(); mouseWasHeld = mouseHeld; touches = new Touch[0]; }
        internal static void Clear() { EndFrame(); mouseHeld = mouseWasHeld = false; mousePosition = Vector3.zero; }
    }

    public enum RuntimePlatform { OSXEditor, OSXPlayer, WindowsPlayer, WindowsEditor, IPhonePlayer, Android, LinuxPlayer, LinuxEditor }

    public static class Application
    {
        public static RuntimePlatform platform { get { return StandInPlatform; } }
        /// <summary>Stand-in host: the platform played, a desktop player unless a host sets another (reset with the world).</summary>
        public static RuntimePlatform StandInPlatform = RuntimePlatform.LinuxPlayer;
        public static bool isEditor { get { return false; } }
        public static bool isPlaying { get { return true; } }
        public static int targetFrameRate = -1;
        /// <summary>A folder a host may point elsewhere (tests use a fresh one); PlayerPrefs keeps its file there.</summary>
        public static string persistentDataPath = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "game-standin");
        public static void Quit() { StandIn.QuitRequested = true; }
    }

    public static class Screen
    {
        public static int width = 1920;
        public static int height = 1080;
    }

    public static class QualitySettings
    {
        public static float shadowDistance = 150;
    }

    public static class RenderSettings
    {
        public static Color ambientLight = Color.white;
    }
}
