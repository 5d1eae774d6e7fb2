// Stand-in for the Unity engine (UnityEngine): Screen, Application, Debug, PlayerPrefs and the attributes.
using System;
using System.Collections.Generic;

namespace UnityEngine {
    public static class SleepTimeout {
        public const int NeverSleep = -1;
        public const int SystemSetting = -2;
    }

    /// <summary>
    /// Unlike Unity, where Screen.width and Screen.height are read-only, the host can set both
    /// here, and a reset puts them back to 1920 x 1080.
    /// </summary>
    public static class Screen {
        /// <summary>Settable by the host; 1920 x 1080 after a reset.</summary>
        public static int width { get; set; } = 1920;
        public static int height { get; set; } = 1080;
        public static int sleepTimeout { get; set; } = SleepTimeout.SystemSetting;

        internal static void Reset() {
            width = 1920;
            height = 1080;
            sleepTimeout = SleepTimeout.SystemSetting;
        }
    }

    public static class Application {
        /// <summary>Settable by the host.</summary>
        public static string identifier { get; set; } = "com.example.game";

        /// <summary>Host side: the addresses opened, in order, and whether Quit was asked.</summary>
        public static readonly List<string> OpenedURLs = new List<string>();
        public static bool QuitRequested { get; private set; }

        /// <summary>
        /// Only records the address for the host; unlike Unity, nothing is opened.
        /// </summary>
        public static void OpenURL(string url) {
            OpenedURLs.Add(url);
        }

        /// <summary>
        /// Only sets a flag for the host; unlike Unity, the player keeps running.
        /// </summary>
        public static void Quit() {
            QuitRequested = true;
        }

        internal static void Reset() {
            OpenedURLs.Clear();
            QuitRequested = false;
            identifier = "com.example.game";
        }
    }

    public static class Debug {
        /// <summary>Host side: what was logged since the last reset.</summary>
        public static readonly List<string> logs = new List<string>();

        public static void Log(object message) {
            logs.Add(Convert.ToString(message));
        }

        public static void LogError(object message) {
            logs.Add("Error: " + message);
        }
    }

    /// <summary>Saved values, kept in memory.</summary>
    public static class PlayerPrefs {
        static readonly Dictionary<string, object> values = new Dictionary<string, object>();

        public static int GetInt(string key, int defaultValue = 0) {
            return values.TryGetValue(key, out object v) && v is int i ? i : defaultValue;
        }

        public static void SetInt(string key, int value) {
            values[key] = value;
        }

        public static string GetString(string key, string defaultValue = "") {
            return values.TryGetValue(key, out object v) && v is string s ? s : defaultValue;
        }

        public static void SetString(string key, string value) {
            values[key] = value;
        }

        public static bool HasKey(string key) {
            return values.ContainsKey(key);
        }

        public static void DeleteAll() {
            values.Clear();
        }
    }

    public enum SendMessageOptions {
        RequireReceiver,
        DontRequireReceiver
    }

    public enum TextAnchor {
        UpperLeft, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerCenter, LowerRight
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute {
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class HideInInspector : Attribute {
    }

    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
    public class HeaderAttribute : Attribute {
        public readonly string header;

        public HeaderAttribute(string header) {
            this.header = header;
        }
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true, Inherited = true)]
    public sealed class RequireComponent : Attribute {
        public Type m_Type0;
        public Type m_Type1;
        public Type m_Type2;

        public RequireComponent(Type requiredComponent) {
            m_Type0 = requiredComponent;
        }

        public RequireComponent(Type requiredComponent, Type requiredComponent2, Type requiredComponent3) {
            m_Type0 = requiredComponent;
            m_Type1 = requiredComponent2;
            m_Type2 = requiredComponent3;
        }
    }

    [AttributeUsage(AttributeTargets.Class, Inherited = false)]
    public sealed class DisallowMultipleComponent : Attribute {
    }
}
