// Stand-in of the Unity engine's Application, Debug, Time, Screen, SystemInfo and Input.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public sealed class Application
    {
        public delegate void LogCallback(string condition, string stackTrace, LogType type);

        internal static LogCallback s_LogCallback;
        internal static bool s_LogCallbackThreaded;

        /// The handler gets the messages logged on the main thread (the one that runs the frames).
        public static void RegisterLogCallback(LogCallback handler) { s_LogCallback = handler; s_LogCallbackThreaded = false; }

        /// The handler gets the messages of every thread.
        public static void RegisterLogCallbackThreaded(LogCallback handler) { s_LogCallback = handler; s_LogCallbackThreaded = true; }

        public static string loadedLevelName => Engine.s_LoadedLevelName;
        public static int loadedLevel => Engine.s_LoadedLevel;
        public static bool isLoadingLevel => false;

        public static void LoadLevel(string name) => Engine.LoadLevel(name, false, false);
        public static void LoadLevelAdditive(string name) => Engine.LoadLevel(name, true, false);
        public static AsyncOperation LoadLevelAsync(string levelName) => Engine.LoadLevel(levelName, false, true);
        public static AsyncOperation LoadLevelAdditiveAsync(string levelName) => Engine.LoadLevel(levelName, true, true);

        /// <summary>
        /// Always Android in this stub; Unity reports the platform the player actually runs on.
        /// </summary>
        public static RuntimePlatform platform => RuntimePlatform.Android;
        public static bool isEditor => false;
        public static bool isPlaying => true;
        public static bool isMobilePlatform => true;
        public static string unityVersion => "4.6.9f1";
        public static string version => "1.0";
        public static int targetFrameRate { get; set; } = -1;
        public static bool runInBackground { get; set; }
        public static NetworkReachability internetReachability => NetworkReachability.ReachableViaLocalAreaNetwork;
        /// <summary>
        /// Fixed to English here; Unity returns the language of the device.
        /// </summary>
        public static SystemLanguage systemLanguage => SystemLanguage.English;

        public static string dataPath => Folder("data");
        public static string temporaryCachePath => Folder("cache");
        public static string persistentDataPath => EngineHost.PersistentFolder;
        public static string streamingAssetsPath => Path.Combine(dataPath, "StreamingAssets");

        static string Folder(string name)
        {
            string p = Path.Combine(Path.GetTempPath(), "unity-standin", name);
            Directory.CreateDirectory(p);
            return p;
        }

        public static void Quit()
        {
            EngineHost.QuitRequested = true;
            Debug.Log("Application.Quit");
            Engine.Quit();
        }

        /// <summary>
        /// Only logs the URL; Unity opens it.
        /// </summary>
        public static void OpenURL(string url) => Debug.Log("Application.OpenURL: " + url);

        /// <summary>
        /// Only logs the call; Unity calls that JavaScript function in the web page hosting the
        /// player.
        /// </summary>
        public static void ExternalCall(string functionName, params object[] args) =>
            Debug.Log("Application.ExternalCall: " + functionName + "(" + string.Join(", ", args ?? new object[0]) + ")");
    }

    public enum SystemLanguage { English = 10, Korean = 23, Unknown = 42 }

    public static class Debug
    {
        [ThreadStatic] static bool t_InCallback;

        public static bool isDebugBuild => false;

        public static void Log(object message) => Write(LogType.Log, message, null);
        public static void Log(object message, Object context) => Write(LogType.Log, message, null);
        public static void LogWarning(object message) => Write(LogType.Warning, message, null);
        public static void LogWarning(object message, Object context) => Write(LogType.Warning, message, null);
        public static void LogError(object message) => Write(LogType.Error, message, null);
        public static void LogError(object message, Object context) => Write(LogType.Error, message, null);
        public static void LogException(Exception exception) => Write(LogType.Exception, exception.GetType().Name + ": " + exception.Message, exception.StackTrace);
        public static void LogException(Exception exception, Object context) => LogException(exception);

        public static void Assert(bool condition)
        {
            if (!condition) Write(LogType.Assert, "Assertion failed", null);
        }

        public static void Assert(bool condition, string message)
        {
            if (!condition) Write(LogType.Assert, message, null);
        }

        public static void Break() { }
        public static void DrawLine(Vector3 start, Vector3 end) { }
        public static void DrawLine(Vector3 start, Vector3 end, Color color) { }

        static void Write(LogType type, object message, string stackTrace)
        {
            string text = message == null ? "Null" : message.ToString();
            string prefix = type == LogType.Log ? "" : type == LogType.Warning ? "Warning: " : type == LogType.Exception ? "Exception: " : "Error: ";
            EngineHost.Log?.Invoke(prefix + text + (stackTrace != null ? "\n" + stackTrace : ""));
            Application.LogCallback cb = Application.s_LogCallback;
            if (cb == null || t_InCallback) return;
            if (!Application.s_LogCallbackThreaded && !Engine.OnMainThread) return;
            t_InCallback = true;
            try
            {
                cb(text, stackTrace ?? "", type);
            }
            catch (Exception e)
            {
                EngineHost.Log?.Invoke("Exception: in log callback: " + e);
            }
            finally
            {
                t_InCallback = false;
            }
        }
    }

    public static class Time
    {
        public static float time => (float)Engine.s_Time;
        public static float deltaTime => Engine.s_DeltaTime;
        public static float unscaledDeltaTime => EngineHost.FrameStep;
        /// <summary>
        /// Same as deltaTime here; Unity's smoothDeltaTime is a smoothed value.
        /// </summary>
        public static float smoothDeltaTime => Engine.s_DeltaTime;
        public static float fixedDeltaTime { get; set; } = 0.02f;
        public static float realtimeSinceStartup => (float)Engine.s_RealTime;
        public static float timeSinceLevelLoad => (float)(Engine.s_Time - Engine.s_LevelLoadTime);
        public static int frameCount => Engine.s_FrameCount;
        public static float timeScale
        {
            get => Engine.s_TimeScale;
            set => Engine.s_TimeScale = value < 0f ? 0f : value;
        }
    }

    public struct Resolution
    {
        public int width { get; set; }
        public int height { get; set; }
        public int refreshRate { get; set; }
    }

    public static class Screen
    {
        public static int width => EngineHost.ScreenWidth;
        public static int height => EngineHost.ScreenHeight;
        public static float dpi => 240f;
        public static Resolution currentResolution => new Resolution { width = EngineHost.ScreenWidth, height = EngineHost.ScreenHeight, refreshRate = 60 };
        public static Resolution[] resolutions => new[] { currentResolution };
        public static bool fullScreen { get; set; } = true;
        public static int sleepTimeout { get; set; }
    }

    public static class SystemInfo
    {
        public static string operatingSystem => "Android OS 5.1.1 / API-22";
        public static string deviceModel => "StandIn Phone";
        public static string deviceName => "standin";
        public static DeviceType deviceType => DeviceType.Handheld;
        public static string deviceUniqueIdentifier => PlayerPrefs.DeviceId();
        public static string graphicsDeviceName => "StandIn GPU";
        public static string graphicsDeviceVendor => "StandIn";
        public static string graphicsDeviceVersion => "OpenGL ES 2.0";
        public static int graphicsMemorySize => 512;
        public static int graphicsPixelFillrate => 1000;
        public static int maxTextureSize => 4096;
        public static int processorCount => 4;
        public static string processorType => "ARMv7 VFPv3 NEON";
        public static int systemMemorySize => 2048;
    }

    public struct Touch
    {
        public int fingerId { get; set; }
        public Vector2 position { get; set; }
        public Vector2 deltaPosition { get; set; }
        public TouchPhase phase { get; set; }
        public int tapCount { get; set; }
    }

    public enum TouchPhase { Began = 0, Moved = 1, Stationary = 2, Ended = 3, Canceled = 4 }

    public static class Input
    {
        static readonly HashSet<KeyCode> s_PendingKeys = new HashSet<KeyCode>();
        static readonly HashSet<KeyCode> s_KeysDown = new HashSet<KeyCode>();
        static readonly HashSet<int> s_PendingButtons = new HashSet<int>();
        static readonly HashSet<int> s_ButtonsDown = new HashSet<int>();

        internal static void Press(KeyCode key) => s_PendingKeys.Add(key);
        internal static void PressButton(int button) => s_PendingButtons.Add(button);

        internal static void BeginFrame()
        {
            s_KeysDown.UnionWith(s_PendingKeys);
            s_PendingKeys.Clear();
            s_ButtonsDown.UnionWith(s_PendingButtons);
            s_PendingButtons.Clear();
        }

        internal static void EndFrame()
        {
            s_KeysDown.Clear();
            s_ButtonsDown.Clear();
        }

        internal static void Reset()
        {
            s_PendingKeys.Clear();
            s_PendingButtons.Clear();
            EndFrame();
        }

        public static Vector3 mousePosition => EngineHost.MousePosition;
        public static bool GetKey(KeyCode key) => s_KeysDown.Contains(key);
        /// <summary>
        /// Same test as GetKey. A key given through Press counts as held and as just pressed for
        /// exactly one frame, since EndFrame clears it. In Unity, GetKey stays true while the key
        /// is held, and GetKeyDown is true only in the frame it goes down.
        /// </summary>
        public static bool GetKeyDown(KeyCode key) => s_KeysDown.Contains(key);
        /// <summary>
        /// Always false here; Unity returns true in the frame the key is released.
        /// </summary>
        public static bool GetKeyUp(KeyCode key) => false;
        public static bool GetMouseButton(int button) => s_ButtonsDown.Contains(button);
        public static bool GetMouseButtonDown(int button) => s_ButtonsDown.Contains(button);
        /// <summary>
        /// Always false here, unlike Unity in the frame a button is released.
        /// </summary>
        public static bool GetMouseButtonUp(int button) => false;
        public static bool anyKey => s_KeysDown.Count > 0 || s_ButtonsDown.Count > 0;
        public static bool anyKeyDown => anyKey;
        public static string inputString => "";
        public static int touchCount => 0;
        public static Touch GetTouch(int index) => throw new ArgumentOutOfRangeException(nameof(index), "Index out of bounds.");
        public static bool multiTouchEnabled { get; set; }
        /// <summary>
        /// Always 0 here; Unity reads the axis configured in its input manager.
        /// </summary>
        public static float GetAxis(string axisName) => 0f;
    }
}
