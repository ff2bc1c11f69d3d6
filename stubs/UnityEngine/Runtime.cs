// Stand-in for UnityEngine.Time, Debug, Application, Screen and Input: a fixed frame step, logging
// to the start's log, a phone-sized portrait screen, and a pointer the start's commands move.
using System;
using System.Globalization;

namespace UnityEngine
{
    public static partial class Time
    {
        public static float deltaTime { get; private set; }
        public static float unscaledDeltaTime => deltaTime;
        public static float time { get; private set; }
        public static int frameCount { get; private set; }
        public static float timeScale { get; set; } = 1f;

        internal static void Advance(float step)
        {
            deltaTime = step * timeScale;
            time += deltaTime;
            frameCount++;
        }

        internal static void Reset()
        {
            deltaTime = 0f;
            time = 0f;
            frameCount = 0;
            timeScale = 1f;
        }
    }

    public static partial class Debug
    {

        public static void Log(object message) => EngineLoop.Write(Text(message));
        public static void LogWarning(object message) => EngineLoop.Write("[Warning] " + Text(message));
        public static void LogError(object message) => EngineLoop.Error(Text(message));
        public static void LogException(Exception exception) => EngineLoop.ReportException(exception);
        public static void DrawLine(Vector3 start, Vector3 end) { }
        public static void DrawLine(Vector3 start, Vector3 end, Color color) { }
        public static void DrawLine(Vector3 start, Vector3 end, Color color, float duration) { }
        public static void Break() => Log("Debug.Break");

        static string Text(object message) => message == null ? "Null" : Convert.ToString(message, CultureInfo.InvariantCulture);
    }

    public static partial class Application
    {
        public static bool isPlaying => true;
        public static string persistentDataPath { get; internal set; } = ".";
        public static string identifier => "com.follower.game";

        /// <summary>True for a scene name the start can build.</summary>
        public static bool CanStreamedLevelBeLoaded(string levelName) => EngineLoop.HasScene(levelName);

        /// <summary>No browser here: the address is logged.</summary>
        public static void OpenURL(string url) => Debug.Log("OpenURL: " + url);

    }

    public static partial class Screen
    {
        public static int width => 1080;
        public static int height => 1920;
        /// <summary>No device here: its density is unknown, which Unity reports as 0.</summary>
        public static float dpi => 0f;
    }

    /// <summary>One pointer (mouse button 0 / one finger), moved by the start's commands.</summary>
    public static partial class Input
    {
        static bool pressed;
        static int pressFrame = -1;
        static int releaseFrame = -1;

        public static Vector3 mousePosition { get; private set; }

        public static bool GetMouseButton(int button) => button == 0 && pressed;
        public static bool GetMouseButtonDown(int button) => button == 0 && pressFrame == Time.frameCount;
        public static bool GetMouseButtonUp(int button) => button == 0 && releaseFrame == Time.frameCount;

        /// <summary>Moves the pointer and presses or releases it; the press is seen from the next frame.</summary>
        public static void SetPointer(Vector3 position, bool down)
        {
            mousePosition = position;
            if (down && !pressed)
            {
                pressFrame = Time.frameCount + 1;
            }
            if (!down && pressed)
            {
                releaseFrame = Time.frameCount + 1;
            }
            pressed = down;
        }

        internal static void Reset()
        {
            pressed = false;
            pressFrame = -1;
            releaseFrame = -1;
            mousePosition = Vector3.zero;
        }
    }

    public class UnityException : Exception
    {
        public UnityException(string message) : base(message)
        {
        }
    }
}
