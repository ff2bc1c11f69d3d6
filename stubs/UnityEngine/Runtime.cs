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
        public static float smoothDeltaTime => deltaTime;
        public static float fixedDeltaTime { get; set; } = EngineLoop.FrameTime;
        public static float time { get; private set; }
        public static float unscaledTime => time;
        public static float realtimeSinceStartup => time;
        public static float timeSinceLevelLoad => time;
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
        public static bool isDebugBuild => true;

        public static void Log(object message) => EngineLoop.Write(Text(message));
        public static void Log(object message, Object context) => Log(message);
        public static void LogFormat(string format, params object[] args) => Log(string.Format(CultureInfo.InvariantCulture, format, args));
        public static void LogWarning(object message) => EngineLoop.Write("[Warning] " + Text(message));
        public static void LogWarning(object message, Object context) => LogWarning(message);
        public static void LogWarningFormat(string format, params object[] args) => LogWarning(string.Format(CultureInfo.InvariantCulture, format, args));
        public static void LogError(object message) => EngineLoop.Error(Text(message));
        public static void LogError(object message, Object context) => LogError(message);
        public static void LogErrorFormat(string format, params object[] args) => LogError(string.Format(CultureInfo.InvariantCulture, format, args));
        public static void LogException(Exception exception) => EngineLoop.ReportException(exception);
        public static void DrawLine(Vector3 start, Vector3 end) { }
        public static void DrawLine(Vector3 start, Vector3 end, Color color) { }
        public static void DrawLine(Vector3 start, Vector3 end, Color color, float duration) { }
        public static void DrawRay(Vector3 start, Vector3 dir) { }
        public static void DrawRay(Vector3 start, Vector3 dir, Color color) { }
        public static void Break() => Log("Debug.Break");
        public static void Assert(bool condition) { if (!condition) LogError("Assertion failed"); }

        static string Text(object message) => message == null ? "Null" : Convert.ToString(message, CultureInfo.InvariantCulture);
    }

    public static partial class Application
    {
        public static bool isPlaying => true;
        public static bool isEditor => false;
        public static bool isMobilePlatform => true;
        public static RuntimePlatform platform => RuntimePlatform.Android;
        public static string persistentDataPath { get; internal set; } = ".";
        public static string version => "1.0";
        public static string identifier => "com.follower.game";
        public static string productName => "Follower";
        public static int targetFrameRate { get; set; } = 30;
        public static SystemLanguage systemLanguage => SystemLanguage.English;
        public static NetworkReachability internetReachability => NetworkReachability.NotReachable;

        /// <summary>True for a scene name the start can build.</summary>
        public static bool CanStreamedLevelBeLoaded(string levelName) => EngineLoop.HasScene(levelName);

        /// <summary>No browser here: the address is logged.</summary>
        public static void OpenURL(string url) => Debug.Log("OpenURL: " + url);

        public static void Quit() => Debug.Log("Application.Quit");
    }

    public enum RuntimePlatform
    {
        WindowsEditor = 7,
        IPhonePlayer = 8,
        Android = 11
    }

    public enum SystemLanguage
    {
        English = 10
    }

    public enum NetworkReachability
    {
        NotReachable,
        ReachableViaCarrierDataNetwork,
        ReachableViaLocalAreaNetwork
    }

    public static partial class Screen
    {
        public static int width => 1080;
        public static int height => 1920;
        public static float dpi => 0f;
        public static Resolution currentResolution => new Resolution { width = width, height = height, refreshRate = 30 };
        public static Rect safeArea => new Rect(0f, 0f, width, height);
        public static int sleepTimeout { get; set; }
        public static ScreenOrientation orientation { get; set; } = ScreenOrientation.Portrait;
    }

    public struct Resolution
    {
        public int width;
        public int height;
        public int refreshRate;
    }

    public enum ScreenOrientation
    {
        Portrait = 1,
        PortraitUpsideDown = 2,
        LandscapeLeft = 3,
        LandscapeRight = 4,
        AutoRotation = 5
    }

    public static class SleepTimeout
    {
        public const int NeverSleep = -1;
        public const int SystemSetting = -2;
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
        public static int touchCount => pressed ? 1 : 0;
        public static bool anyKey => pressed;
        public static bool GetKeyDown(KeyCode key) => false;
        public static bool GetKey(KeyCode key) => false;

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

    public enum KeyCode
    {
        None = 0,
        Escape = 27,
        Space = 32
    }

    public class UnityException : Exception
    {
        public UnityException(string message) : base(message)
        {
        }
    }
}
