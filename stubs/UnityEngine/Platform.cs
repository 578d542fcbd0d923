// Stand-in for Unity's engine: input, screen and player settings, prefs, logging, and the
// platform services the game calls (the Android activity, the sign-in service behind Social,
// the renderer's screenshot). They record what they are asked and call nothing back.
// Written for this project from its callers; not Unity's code.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

    public struct Touch
    {
        public Vector2 position;
        public Vector2 deltaPosition;
        public TouchPhase phase;
    }

    public enum KeyCode { Escape }

    public class Gyroscope
    {
        public Quaternion attitude = Quaternion.identity;
    }

    /// <summary>Fed by the host for one frame: the touches and the keys pressed.</summary>
    public static class Input
    {
        public static Touch[] touches { get; set; } = new Touch[0];
        public static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
        public static readonly Gyroscope gyro = new Gyroscope();
        public static int touchCount => touches.Length;
        public static Touch GetTouch(int index) => touches[index];
        public static bool GetKeyDown(KeyCode key) => keysDown.Contains(key);
    }

    public static class Screen
    {
        public static int width = 2340, height = 1080;

        public static void SetResolution(int width, int height, bool fullscreen)
        {
            Screen.width = width;
            Screen.height = height;
        }
    }

    public enum ShadowQuality { Disable, HardOnly, All }

    public static class QualitySettings
    {
        static int level;
        public static ShadowQuality shadows = ShadowQuality.All;
        public static void SetQualityLevel(int index) => level = index;
        public static int GetQualityLevel() => level;
    }

    public static class SystemInfo
    {
        /// <summary>This machine's memory in megabytes.</summary>
        public static int systemMemorySize = (int)(GC.GetGCMemoryInfo().TotalAvailableMemoryBytes >> 20);
    }

    public enum CursorLockMode { None, Locked }

    public static class Cursor
    {
        public static CursorLockMode lockState;
    }

    /// <summary>In memory, for the life of the process.</summary>
    public static class PlayerPrefs
    {
        static readonly Dictionary<string, object> values = new Dictionary<string, object>();
        public static void SetInt(string key, int value) => values[key] = value;
        public static void SetFloat(string key, float value) => values[key] = value;
        public static void SetString(string key, string value) => values[key] = value;
        public static int GetInt(string key, int defaultValue = 0) => values.TryGetValue(key, out object v) && v is int i ? i : defaultValue;
        public static float GetFloat(string key, float defaultValue = 0f) => values.TryGetValue(key, out object v) && v is float f ? f : defaultValue;
        public static string GetString(string key, string defaultValue = "") => values.TryGetValue(key, out object v) && v is string s ? s : defaultValue;
        public static void DeleteAll() => values.Clear();
    }

    public static class Application
    {
        /// <summary>A folder the host sets (Host.Reset makes a new one).</summary>
        public static string persistentDataPath { get; set; }
        /// <summary>Stand-in only: the addresses OpenURL was given; nothing opens.</summary>
        public static readonly List<string> openedURLs = new List<string>();
        public static void OpenURL(string url) => openedURLs.Add(url);
    }

    /// <summary>Writes to the standard error stream, as the player writes its log apart from the game.</summary>
    public static class Debug
    {
        public static void Log(object message) => Console.Error.WriteLine(message);
        public static void LogError(object message) => Console.Error.WriteLine("Error: " + message);
    }

    /// <summary>The sign-in service is not rebuilt: reports are recorded and answered false, as for a
    /// player who is not signed in.</summary>
    public static class Social
    {
        public static readonly List<SocialPlatforms.ProgressReport> reports = new List<SocialPlatforms.ProgressReport>();

        public static void ReportProgress(string achievementID, double progress, Action<bool> callback)
        {
            reports.Add(new SocialPlatforms.ProgressReport { id = achievementID, progress = progress });
            callback(false);
        }
    }

    /// <summary>No renderer: the screenshot is a blank 1x1 white PNG placeholder.</summary>
    public static class ScreenCapture
    {
        const string BlankPng = "iVBORw0KGgoAAAANSUhEUgAAAAEAAAABCAAAAAA6fptVAAAACklEQVR4nGP4DwABAQEAsTj2FAAAAABJRU5ErkJggg==";

        /// <summary>As on a phone, the file name is taken under persistentDataPath.</summary>
        public static void CaptureScreenshot(string filename) => File.WriteAllBytes(Application.persistentDataPath + "/" + filename, Convert.FromBase64String(BlankPng));
    }

    /// <summary>The phone's activity (UnityPlayer.currentActivity): it records each Call and never
    /// calls back, so an ad is never watched by itself.</summary>
    public class AndroidJavaObject : IDisposable
    {
        /// <summary>Stand-in only: each Call the activity received, with its arguments.</summary>
        public static readonly List<(string method, object[] args)> calls = new List<(string method, object[] args)>();
        public void Call(string methodName, params object[] args) => calls.Add((methodName, args));
        public void Dispose() { }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) { }
        public T GetStatic<T>(string fieldName) => (T)(object)new AndroidJavaObject();
    }

    public class TooltipAttribute : Attribute { public TooltipAttribute(string tooltip) { } }
    public class RangeAttribute : Attribute { public RangeAttribute(float min, float max) { } }
    public class HideInInspector : Attribute { }
    public class SerializeField : Attribute { }
    public class ContextMenu : Attribute { public ContextMenu(string itemName) { } }
    public class AddComponentMenu : Attribute { public AddComponentMenu(string menuName, int order) { } }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public class RequireComponent : Attribute
    {
        internal Type type;
        public RequireComponent(Type requiredComponent) { type = requiredComponent; }
    }
}

namespace UnityEngine.SocialPlatforms
{
    /// <summary>Stand-in only: one progress report that Social received.</summary>
    public class ProgressReport
    {
        public string id;
        public double progress;
    }
}
