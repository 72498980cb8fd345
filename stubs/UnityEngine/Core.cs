// Engine stand-in (not Unity): Debug, Application, Screen, SystemInfo, Input and PlayerPrefs.
// PlayerPrefs persist in a JSON file under Application.persistentDataPath (a folder a host or a
// test may set); the log goes to Application.logMessageReceived and to standard output.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
    public enum LogType { Error = 0, Assert = 1, Warning = 2, Log = 3, Exception = 4 }

    public static class Debug
    {

        public static void Log(object message) => Write(LogType.Log, message);
        public static void LogWarning(object message) => Write(LogType.Warning, message);
        public static void LogError(object message) => Write(LogType.Error, message);
        public static void LogException(Exception exception) => Write(LogType.Exception, exception.GetType().Name + ": " + exception.Message, exception.StackTrace);

        static void Write(LogType type, object message, string stackTrace = "")
        {
            var text = message == null ? "Null" : message.ToString();
            Application.RaiseLog(text, stackTrace ?? "", type);
        }
    }

    public enum SystemLanguage { Afrikaans = 0, Arabic = 1, Chinese = 6, English = 10, French = 14, German = 15, Japanese = 22, Korean = 23, Russian = 30, Spanish = 34, ChineseSimplified = 40, ChineseTraditional = 41, Unknown = 42 }
    public enum ScreenOrientation { Unknown = 0, Portrait = 1, PortraitUpsideDown = 2, LandscapeLeft = 3, LandscapeRight = 4, AutoRotation = 5, Landscape = 3 }

    public static class Application
    {
        static string s_DataPath, s_PersistentDataPath;

        public delegate void LogCallback(string condition, string stackTrace, LogType type);

        /// <summary>Every log line; the stand-in also prints it unless EchoLog is off.</summary>
        public static event LogCallback logMessageReceived;

        /// <summary>Not Unity's: whether log lines are printed to standard output.</summary>
        public static bool EchoLog { get; set; } = true;

        internal static void RaiseLog(string condition, string stackTrace, LogType type)
        {
            if (EchoLog)
                Console.WriteLine(type == LogType.Log ? condition : "[" + type + "] " + condition + (type == LogType.Exception ? "\n" + stackTrace : ""));
            logMessageReceived?.Invoke(condition, stackTrace, type);
        }

        /// <summary>The folder that holds Assets/ data; beside the build output unless a host sets it.</summary>
        public static string dataPath
        {
            get => s_DataPath ?? Path.Combine(AppContext.BaseDirectory, "Assets");
            set => s_DataPath = value;
        }

        /// <summary>Where PlayerPrefs and downloads are kept; a host or a test may point it elsewhere.</summary>
        public static string persistentDataPath
        {
            get => s_PersistentDataPath ?? Path.Combine(AppContext.BaseDirectory, "PersistentData");
            // Settable here, and setting it drops the loaded prefs so that they are read again
            // from the new folder; Unity's persistentDataPath is read-only.
            set { s_PersistentDataPath = value; PlayerPrefs.Reload(); }
        }

        public static string streamingAssetsPath => Path.Combine(dataPath, "StreamingAssets");
        public static string version => "1.0";
        public static string identifier => "com.example.pelvevan";
        public static int targetFrameRate { get; set; } = -1;
        /// <summary>
        /// A settable property that starts at English here; Unity's systemLanguage is read-only and
        /// reports the device's language.
        /// </summary>
        public static SystemLanguage systemLanguage { get; set; } = SystemLanguage.English;
        public static void Quit() => Engine.Quit();
    }

    public static class Screen
    {
        /// <summary>
        /// Fixed start values of 750 by 1334 that the host may set; Unity's width and height are
        /// read-only.
        /// </summary>
        public static int width { get; set; } = 750;
        public static int height { get; set; } = 1334;
        public static ScreenOrientation orientation { get; set; } = ScreenOrientation.Portrait;
        public static int sleepTimeout { get; set; }
    }

    public static class SystemInfo
    {
        public static string deviceUniqueIdentifier => Environment.MachineName + "-" + Environment.UserName;
        public static string operatingSystem => "Android OS (stand-in on " + Environment.OSVersion.VersionString + ")";
    }

    public enum KeyCode
    {
        None = 0, Backspace = 8, Tab = 9, Return = 13, Escape = 27, Space = 32,
        Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
        A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
        Delete = 127, UpArrow = 273, DownArrow = 274, RightArrow = 275, LeftArrow = 276,
        F1 = 282, F2, F3, F4, F5, F6, F7, F8, F9, F10, F11, F12,
        RightShift = 303, LeftShift = 304, RightControl = 305, LeftControl = 306,
        Mouse0 = 323, Mouse1 = 324, Mouse2 = 325
    }

    /// <summary>Keys are pressed by the host (Press), each for one frame; the mouse axes give the host's drag movement (Move); there is no touch.</summary>
    public static class Input
    {
        static readonly HashSet<KeyCode> s_Down = new HashSet<KeyCode>();
        static int s_Frame = -1;

        /// <summary>Not Unity's: a key tap that the next frame sees as down.</summary>
        public static void Press(KeyCode key)
        {
            s_Down.Clear();
            s_Down.Add(key);
            s_Frame = Time.frameCount + 1;
        }

        static Vector2 s_Move;
        static int s_MoveFrame = -1;

        /// <summary>Not Unity's: the pointer moved by this much in this frame (the mouse axes answer it).</summary>
        public static void Move(Vector2 delta)
        {
            s_Move = delta;
            s_MoveFrame = Time.frameCount;
        }

        static bool Held(KeyCode key) => s_Frame == Time.frameCount && s_Down.Contains(key);
        public static bool GetKey(KeyCode key) => Held(key);
        /// <summary>
        /// Gives the same answer as GetKey: only the last pressed key is down, and only on the
        /// frame after Press, whereas Unity's GetKey stays true on every frame a key is held.
        /// </summary>
        public static bool GetKeyDown(KeyCode key) => Held(key);
        /// <summary>
        /// Any axis name other than Mouse X or Mouse Y gives 0 here; Unity throws for an axis that
        /// is not set up.
        /// </summary>
        public static float GetAxis(string axisName) => s_MoveFrame != Time.frameCount ? 0f : axisName == "Mouse X" ? s_Move.x : axisName == "Mouse Y" ? s_Move.y : 0f;
        public static bool multiTouchEnabled { get; set; } = true;
    }

    /// <summary>Keys and values kept in PlayerPrefs.json under Application.persistentDataPath.</summary>
    public static class PlayerPrefs
    {
        static Dictionary<string, object> s_Values;
        static bool s_Dirty;

        static string FilePath => Path.Combine(Application.persistentDataPath, "PlayerPrefs.json");

        static Dictionary<string, object> Values
        {
            get
            {
                if (s_Values == null) Load();
                return s_Values;
            }
        }

        internal static void Reload() { s_Values = null; s_Dirty = false; }

        static void Load()
        {
            s_Values = new Dictionary<string, object>();
            if (!File.Exists(FilePath)) return;
            using (var doc = JsonDocument.Parse(File.ReadAllText(FilePath)))
                foreach (var p in doc.RootElement.EnumerateObject())
                {
                    var v = p.Value.EnumerateObject().GetEnumerator(); v.MoveNext();
                    switch (v.Current.Name)
                    {
                        case "int": s_Values[p.Name] = v.Current.Value.GetInt32(); break;
                        case "float": s_Values[p.Name] = v.Current.Value.GetSingle(); break;
                        default: s_Values[p.Name] = v.Current.Value.GetString(); break;
                    }
                }
        }

        public static void Save()
        {
            if (s_Values == null) return;
            Directory.CreateDirectory(Application.persistentDataPath);
            var o = new Dictionary<string, Dictionary<string, object>>();
            foreach (var kv in s_Values)
                o[kv.Key] = new Dictionary<string, object> { { kv.Value is int ? "int" : kv.Value is float ? "float" : "string", kv.Value } };
            File.WriteAllText(FilePath, JsonSerializer.Serialize(o, new JsonSerializerOptions { WriteIndented = true }));
            s_Dirty = false;
        }

        /// <summary>
        /// Runs at the end of every frame, so changed prefs reach the file without a Save call,
        /// unlike Unity, which by default writes them when the app quits or Save is called.
        /// </summary>
        internal static void Flush() { if (s_Dirty) Save(); }

        static void Set(string key, object value) { Values[key] = value; s_Dirty = true; }

        public static void SetInt(string key, int value) => Set(key, value);
        public static void SetString(string key, string value) => Set(key, value ?? "");
        public static int GetInt(string key) => GetInt(key, 0);
        public static int GetInt(string key, int defaultValue) => Values.TryGetValue(key, out var v) && v is int i ? i : defaultValue;
        public static string GetString(string key) => GetString(key, "");
        public static string GetString(string key, string defaultValue) => Values.TryGetValue(key, out var v) && v is string s ? s : defaultValue;
        public static void DeleteKey(string key) { if (Values.Remove(key)) s_Dirty = true; }
    }
}
