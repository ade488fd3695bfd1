// Stand-in for the Unity engine (UnityEngine): Time, PlayerPrefs (kept in a text file), Debug, Input,
// KeyCode and Application.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace UnityEngine;

public static class Time
{
    internal static double now, unscaledNow;
    internal static bool inFixed;
    public static float time => (float)now;
    public static float unscaledTime => (float)unscaledNow;
    // Inside FixedUpdate deltaTime is the fixed step, as in Unity.
    public static float deltaTime => inFixed ? fixedDeltaTime : Host.FrameTime * timeScale;
    public static float unscaledDeltaTime => Host.FrameTime;
    public static float fixedDeltaTime { get; set; } = 0.02f;
    public static float timeScale { get; set; } = 1f;
    public static int frameCount { get; internal set; }
}

public static class PlayerPrefs
{
    static Dictionary<string, (char, string)> data;
    static string path;

    // $UNITY_PLAYERPREFS, else <LocalApplicationData>/island-game/PlayerPrefs.txt; setting it reloads.
    public static string FilePath { get => path ??= DefaultPath(); set { path = value; data = null; } }
    static string DefaultPath() => Environment.GetEnvironmentVariable("UNITY_PLAYERPREFS") is string e && e != "" ? e
        : Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "island-game", "PlayerPrefs.txt");

    static Dictionary<string, (char, string)> Data => data ??= !File.Exists(FilePath) ? new() : File.ReadAllLines(FilePath)
        .Select(l => l.Split('\t')).Where(p => p.Length == 3 && p[0].Length == 1)
        .ToDictionary(p => Uri.UnescapeDataString(p[1]), p => (p[0][0], Uri.UnescapeDataString(p[2])));

    // Every change is written at once, one key a line: type (i, f or s), key and value (URI-escaped),
    // tab-separated.
    static void Write()
    {
        Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(FilePath)));
        File.WriteAllLines(FilePath, Data.Select(kv => kv.Value.Item1 + "\t" + Uri.EscapeDataString(kv.Key) + "\t" + Uri.EscapeDataString(kv.Value.Item2)));
    }

    static void Set(string key, char type, string value) { Data[key] = (type, value); Write(); }
    static string Get(string key, char type) => Data.TryGetValue(key, out var v) && v.Item1 == type ? v.Item2 : null;

    public static void SetInt(string key, int value) => Set(key, 'i', value.ToString(CultureInfo.InvariantCulture));
    public static void SetFloat(string key, float value) => Set(key, 'f', value.ToString("R", CultureInfo.InvariantCulture));
    public static void SetString(string key, string value) => Set(key, 's', value ?? "");
    public static int GetInt(string key, int defaultValue = 0) => Get(key, 'i') is string s ? int.Parse(s, CultureInfo.InvariantCulture) : defaultValue;
    public static float GetFloat(string key, float defaultValue = 0f) => Get(key, 'f') is string s ? float.Parse(s, CultureInfo.InvariantCulture) : defaultValue;
    public static string GetString(string key, string defaultValue = "") => Get(key, 's') ?? defaultValue;
    public static bool HasKey(string key) => Data.ContainsKey(key);
    public static void DeleteKey(string key) { if (Data.Remove(key)) Write(); }
    public static void DeleteAll() { Data.Clear(); Write(); }
    public static void Save() => Write();
}

// Every line goes to the console (unless Host.EchoToConsole is off) and to Host.Log;
// warnings, errors and exceptions are prefixed "Warning: ", "Error: " and "Exception: ".
public static class Debug
{
    public static void Log(object message) => Host.Write(Text(message));
    public static void LogWarning(object message) => Host.Write("Warning: " + Text(message));
    public static void LogError(object message) => Host.Write("Error: " + Text(message));
    public static void LogException(Exception exception) => Host.Write("Exception: " + exception);
    /// <summary>
    /// An empty body in this stub, whereas Unity draws the ray in the Scene view for the given
    /// duration. DrawLine below likewise draws nothing.
    /// </summary>
    public static void DrawRay(Vector3 start, Vector3 dir, Color color = default, float duration = 0f) { }
    public static void DrawLine(Vector3 start, Vector3 end, Color color = default, float duration = 0f) { }
    static string Text(object m) => m == null ? "Null" : m.ToString();
}

public enum KeyCode { A = 97, B = 98, D = 100, P = 112, Q = 113, T = 116 }

// A key the host pressed (Host.PressKey) is down during the next frame only.
public static class Input
{
    internal static readonly HashSet<KeyCode> pending = new(), down = new HashSet<KeyCode>();
    public static bool GetKeyDown(KeyCode key) => down.Contains(key);
}

public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }

public static class Application
{
    /// <summary>
    /// A fixed value in this stub: it always reports a local-network connection. Unity reports the
    /// device's actual reachability, NotReachable included.
    /// </summary>
    public static NetworkReachability internetReachability => NetworkReachability.ReachableViaLocalAreaNetwork;
    /// <summary>
    /// Only logs the URL and adds it to Host.OpenedUrls. Unity opens it with the system's handler,
    /// such as the browser.
    /// </summary>
    public static void OpenURL(string url) { Debug.Log("OpenURL: " + url); Host.OpenedUrls.Add(url); }
    public static void LoadLevel(string name) => Engine.RequestScene(name);
}
