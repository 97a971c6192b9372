// Stand-in for the Unity device APIs (Unity engine, not rebuilt): Screen, SleepTimeout, SystemInfo,
// QualitySettings, Application, Input, KeyCode, Gyroscope and PlayerPrefs. Values the device would give are
// settable by the host; OpenURL and Quit print what they were asked and record it; Quit sends OnApplicationQuit.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace UnityEngine
{
    public static class Screen
    {
        /// <summary>
        /// Unity's Screen.width and height are read-only and report the display; only this stub
        /// lets them be set.
        /// </summary>
        public static int width { get; set; } = 720;
        public static int height { get; set; } = 1280;
        public static int sleepTimeout { get; set; }
    }

    public static class SleepTimeout
    {
        public const int NeverSleep = -1;
    }

    public static class SystemInfo
    {
        /// <summary>
        /// Unity's SystemInfo values are read-only and come from the device; this stub lets them be
        /// set.
        /// </summary>
        public static int graphicsMemorySize { get; set; } = 1024;
        public static int graphicsShaderLevel { get; set; } = 30;
        public static int processorCount { get; set; } = 4;
        public static bool supportsGyroscope { get; set; }
    }

    public static class QualitySettings
    {
        public static int qualityLevel { get; set; } = 2;
        public static int GetQualityLevel() => qualityLevel;
    }

    public static class Application
    {
        public static int targetFrameRate { get; set; } = -1;
        public static List<string> OpenedUrls { get; } = new List<string>();
        public static bool QuitRequested { get; private set; }

        public static void OpenURL(string url)
        {
            OpenedUrls.Add(url);
            EngineHost.Out.WriteLine("Application.OpenURL: " + url);
        }

        /// <summary>Sends OnApplicationQuit to every behaviour, once; the host then stops.</summary>
        public static void Quit()
        {
            EngineHost.Out.WriteLine("Application.Quit");
            if (QuitRequested) return;
            QuitRequested = true;
            EngineHost.ApplicationQuit();
        }

        internal static void Reset()
        {
            OpenedUrls.Clear();
            QuitRequested = false;
        }
    }

    /// <summary>
    /// Only None and Escape exist in this stub, with the same values as in Unity, whose KeyCode has
    /// many more members.
    /// </summary>
    public enum KeyCode { None = 0, Escape = 27 }

    public class Gyroscope
    {
        public bool enabled { get; set; }
        /// <summary>
        /// Unity's Gyroscope.attitude is read-only and comes from the sensor; this stub lets it be
        /// set.
        /// </summary>
        public Quaternion attitude { get; set; } = Quaternion.identity;
    }

    public static class Input
    {
        static readonly HashSet<KeyCode> pressed = new HashSet<KeyCode>(), upThisFrame = new HashSet<KeyCode>();
        public static Gyroscope gyro { get; } = new Gyroscope();
        public static bool GetKeyUp(KeyCode key) => upThisFrame.Contains(key);

        internal static void Press(KeyCode key) => pressed.Add(key);
        internal static void BeginFrame()
        {
            upThisFrame.UnionWith(pressed);
            pressed.Clear();
        }
        internal static void EndFrame() => upThisFrame.Clear();
        internal static void Reset()
        {
            pressed.Clear();
            upThisFrame.Clear();
            gyro.enabled = false;
            gyro.attitude = Quaternion.identity;
        }
    }

    /// <summary>Kept in memory; read from FilePath at first use, written there by Save(). One entry a line:
    /// kind (i or s), a tab, the escaped key, a tab, the escaped value.</summary>
    public static class PlayerPrefs
    {
        public static string FilePath { get; set; } = "playerprefs.txt";
        static Dictionary<string, object> values;

        static Dictionary<string, object> Values
        {
            get
            {
                if (values != null) return values;
                values = new Dictionary<string, object>();
                if (!File.Exists(FilePath)) return values;
                foreach (string line in File.ReadAllLines(FilePath))
                {
                    string[] p = line.Split('\t');
                    if (p.Length != 3) continue;
                    string key = Unescape(p[1]), v = Unescape(p[2]);
                    var inv = System.Globalization.CultureInfo.InvariantCulture;
                    if (p[0] == "i" && int.TryParse(v, System.Globalization.NumberStyles.Integer, inv, out int i)) values[key] = i;
                    else if (p[0] == "s") values[key] = v;
                }
                return values;
            }
        }

        public static int GetInt(string key, int defaultValue = 0) => Values.TryGetValue(key, out object v) && v is int i ? i : defaultValue;
        public static string GetString(string key, string defaultValue = "") => Values.TryGetValue(key, out object v) && v is string s ? s : defaultValue;
        public static void SetInt(string key, int value) => Values[key] = value;
        public static void SetString(string key, string value) => Values[key] = value ?? "";
        public static bool HasKey(string key) => Values.ContainsKey(key);

        public static void Save()
        {
            var sb = new StringBuilder();
            foreach (var pair in Values)
            {
                string kind = pair.Value is int ? "i" : "s";
                string text = Convert.ToString(pair.Value, System.Globalization.CultureInfo.InvariantCulture);
                sb.Append(kind).Append('\t').Append(Escape(pair.Key)).Append('\t').Append(Escape(text)).Append('\n');
            }
            string dir = Path.GetDirectoryName(Path.GetFullPath(FilePath));
            if (!string.IsNullOrEmpty(dir)) Directory.CreateDirectory(dir);
            File.WriteAllText(FilePath, sb.ToString());
        }

        /// <summary>Forgets the cache; the file is read again at the next use.</summary>
        internal static void Drop() => values = null;

        static string Escape(string s) => s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n").Replace("\r", "\\r");
        static string Unescape(string s)
        {
            var sb = new StringBuilder();
            for (int i = 0; i < s.Length; i++)
            {
                if (s[i] != '\\' || i + 1 == s.Length) { sb.Append(s[i]); continue; }
                char c = s[++i];
                sb.Append(c == 't' ? '\t' : c == 'n' ? '\n' : c == 'r' ? '\r' : c);
            }
            return sb.ToString();
        }
    }
}
