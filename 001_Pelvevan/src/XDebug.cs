/*
 * The project's log: messages go to Unity's Debug, filtered by channel bits (LogHelper names
 * them), and are kept for a write-out file that SafeReleaseWriteOut saves under
 * Application.persistentDataPath and then releases.
 */
using System.Collections.Generic;
using System.IO;
using UnityEngine;

public static class XDebug
{
    static uint logActive = 0xFFFFFFFF;
    static readonly Dictionary<uint, string> keyInfos = new Dictionary<uint, string>();
    static List<string> writeOut = new List<string>();

    public static void AddKeyInfo(uint key, string info)
    {
        keyInfos[key] = info;
    }

    public static void SetLogActive(uint active)
    {
        logActive = active;
    }

    /// <summary>
    /// Whether any channel is on.
    /// </summary>
    public static bool Active()
    {
        return logActive != 0;
    }

    /// <summary>
    /// Whether a channel is on: a key with several bits is on when any of them is.
    /// </summary>
    public static bool Active(uint key)
    {
        return (logActive & key) != 0;
    }

    public static void Log(object message, uint key = 0xFFFFFFFF)
    {
        if (!Active(key)) return;
        var text = Format(message, key);
        Keep("Log", text);
        Debug.Log(text);
    }

    /// <summary>
    /// Errors are always shown; the channel only names them.
    /// </summary>
    public static void LogError(object message, uint key = 0xFFFFFFFF)
    {
        var text = Format(message, key);
        Keep("Error", text);
        Debug.LogError(text);
    }

    /// <summary>
    /// Writes the kept lines to XDebug.log under Application.persistentDataPath and releases them.
    /// </summary>
    public static void SafeReleaseWriteOut()
    {
        if (writeOut.Count == 0) return;
        try
        {
            Directory.CreateDirectory(Application.persistentDataPath);
            File.AppendAllLines(Path.Combine(Application.persistentDataPath, "XDebug.log"), writeOut);
        }
        catch (IOException e)
        {
            Debug.LogError("XDebug write out:" + e.Message);
        }
        writeOut = new List<string>();
    }

    /// <summary>
    /// Channels named by kind; the ad center logs under ECategories_ADManger.
    /// </summary>
    public static class DebugType
    {
        public const uint ECategories_ADManger = 1 << 19;
    }

    static string Format(object message, uint key)
    {
        string info;
        return keyInfos.TryGetValue(key, out info) ? "[" + info + "]" + message : message == null ? "Null" : message.ToString();
    }

    static void Keep(string type, string text)
    {
        writeOut.Add(System.DateTime.Now.ToString("HH:mm:ss.fff") + " " + type + " " + text);
    }
}
