/*
 * Stand-in for the Unity engine: Time, Input (fed by the host each frame), Application with its
 * level registry, Screen, Cursor, PlayerPrefs saved to a file, Debug logging to the console and
 * WWW/WWWForm making a real HTTP POST without blocking the frame loop.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;

namespace UnityEngine
{
    public static class Time
    {
        public static float deltaTime { get; internal set; }
        public static float unscaledDeltaTime { get; internal set; }
        public static float time { get; internal set; }
        public static float realtimeSinceStartup { get; internal set; }
        public static int frameCount { get; internal set; }
        public static float fixedDeltaTime = 0.02f;
        public static float timeScale = 1f;
    }

    public enum KeyCode
    {
        None = 0, Backspace = 8, Tab = 9, Return = 13, Escape = 27, Space = 32,
        A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
        UpArrow = 273, DownArrow, RightArrow, LeftArrow, Menu = 319,
        JoystickButton0 = 330, JoystickButton1, JoystickButton2, JoystickButton3,
        Joystick1Button0 = 350
    }

    public static class Input
    {
        static readonly HashSet<KeyCode> held = new HashSet<KeyCode>(), down = new HashSet<KeyCode>(), up = new HashSet<KeyCode>();
        static readonly bool[] mouseHeld = new bool[3], mouseDown = new bool[3], mouseUp = new bool[3];
        static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
        public static Vector3 mousePosition;
        public static Vector3 acceleration;

        public static bool GetKey(KeyCode k) { return held.Contains(k); }
        public static bool GetKeyDown(KeyCode k) { return down.Contains(k); }
        public static bool anyKeyDown { get { return down.Count > 0 || Array.IndexOf(mouseDown, true) >= 0; } }
        public static bool GetMouseButton(int b) { return mouseHeld[b]; }
        public static bool GetMouseButtonUp(int b) { return mouseUp[b]; }
        /// <summary>
        /// An axis that was never set reads 0 here, while Unity throws an ArgumentException for an
        /// axis name missing from the input manager.
        /// </summary>
        public static float GetAxis(string name) { float v; return axes.TryGetValue(name, out v) ? v : 0f; }

        // the host's feed
        public static void SetKey(KeyCode k, bool pressed)
        {
            if (pressed && held.Add(k)) down.Add(k);
            if (!pressed && held.Remove(k)) up.Add(k);
        }
        public static void SetMouseButton(int b, bool pressed)
        {
            if (pressed && !mouseHeld[b]) mouseDown[b] = true;
            if (!pressed && mouseHeld[b]) mouseUp[b] = true;
            mouseHeld[b] = pressed;
        }
        public static void SetAxis(string name, float v) { axes[name] = v; }
        internal static void EndFrame() { down.Clear(); up.Clear(); Array.Clear(mouseDown, 0, 3); Array.Clear(mouseUp, 0, 3); }
        internal static void Clear() { held.Clear(); EndFrame(); axes.Clear(); Array.Clear(mouseHeld, 0, 3); acceleration = Vector3.zero; }
    }

    public enum RuntimePlatform { LinuxPlayer, IPhonePlayer, Android }
    public enum SystemLanguage { English }
    public enum LogType { Error, Log, Exception }
    public delegate void LogCallback(string condition, string stackTrace, LogType type);

    public static class Application
    {
        /// <summary>
        /// A settable field that defaults to LinuxPlayer. In Unity, platform is read-only and
        /// reports the player actually running.
        /// </summary>
        public static RuntimePlatform platform = RuntimePlatform.LinuxPlayer;
        /// <summary>
        /// Always English here, whatever the system is set to, where Unity reports the operating
        /// system's language.
        /// </summary>
        public static SystemLanguage systemLanguage { get { return SystemLanguage.English; } }
        public static int loadedLevel { get; internal set; } = -1;
        public static string loadedLevelName { get; internal set; }
        public static event LogCallback logMessageReceived;
        public static void LoadLevel(int index) { EngineHost.LoadLevel(index); }
        public static void LoadLevel(string name) { EngineHost.LoadLevel(name); }
        /// <summary>
        /// The stack trace handed to listeners is always empty, where Unity passes the trace of the
        /// logging call.
        /// </summary>
        internal static void log(string msg, LogType type) { logMessageReceived?.Invoke(msg, string.Empty, type); }
    }

    public static class SleepTimeout { public const int NeverSleep = -1; }
    public static class Screen
    {
        /// <summary>
        /// Fixed at 1024 by 768 and writable. Unity's width and height are read-only and report the
        /// current window or display.
        /// </summary>
        public static int width = 1024, height = 768;
        public static int sleepTimeout;
        public static bool showCursor = true;
    }
    public enum CursorMode { Auto, ForceSoftware }
    public static class Cursor
    {
        /// <summary>
        /// Does nothing: the texture, hotspot and mode are ignored, while Unity replaces the cursor
        /// image.
        /// </summary>
        public static void SetCursor(Texture2D texture, Vector2 hotspot, CursorMode mode) { }
    }

    public static class Debug
    {
        public static void Log(object message) { Console.WriteLine(message); Application.log(message + "", LogType.Log); }
        public static void LogError(object message) { Console.Error.WriteLine(message); Application.log(message + "", LogType.Error); }
        public static void LogException(Exception e) { Console.Error.WriteLine(e); Application.log(e.ToString(), LogType.Exception); }
    }

    public static class PlayerPrefs
    {
        /// <summary>The file the preferences live in; PLAYERPREFS_FILE sets it.</summary>
        public static string path = Environment.GetEnvironmentVariable("PLAYERPREFS_FILE") ?? "game.prefs";
        static Dictionary<string, string> _data;
        static Dictionary<string, string> data
        {
            get
            {
                if (_data == null)
                {
                    _data = new Dictionary<string, string>();
                    if (File.Exists(path))
                        foreach (string line in File.ReadAllLines(path))
                        {
                            int tab = line.IndexOf('\t');
                            if (tab > 0) _data[Uri.UnescapeDataString(line.Substring(0, tab))] = Uri.UnescapeDataString(line.Substring(tab + 1));
                        }
                }
                return _data;
            }
        }
        /// <summary>Forgets what is in memory, so the next read comes from the file.</summary>
        public static void Reload() { _data = null; }
        public static bool HasKey(string key) { return data.ContainsKey(key); }
        public static void DeleteKey(string key) { data.Remove(key); }
        public static void DeleteAll() { data.Clear(); }
        public static string GetString(string key, string def = "") { string v; return data.TryGetValue(key, out v) ? v : def; }
        public static void SetString(string key, string value) { data[key] = value ?? string.Empty; }
        public static int GetInt(string key, int def = 0) { int v; return int.TryParse(GetString(key), out v) ? v : def; }
        public static void SetInt(string key, int value) { data[key] = value.ToString(CultureInfo.InvariantCulture); }
        public static float GetFloat(string key, float def = 0f)
        {
            float v; return float.TryParse(GetString(key), NumberStyles.Float, CultureInfo.InvariantCulture, out v) ? v : def;
        }
        public static void SetFloat(string key, float value) { data[key] = value.ToString("R", CultureInfo.InvariantCulture); }
        public static void Save()
        {
            List<string> lines = new List<string>();
            foreach (var kv in data) lines.Add(Uri.EscapeDataString(kv.Key) + "\t" + Uri.EscapeDataString(kv.Value));
            File.WriteAllLines(path, lines);
        }
    }

    public sealed class WWWForm
    {
        internal readonly List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();
        public void AddField(string name, string value) { fields.Add(new KeyValuePair<string, string>(name, value)); }
        public void AddField(string name, int value) { AddField(name, value.ToString(CultureInfo.InvariantCulture)); }
    }

    public sealed class WWW : IDisposable
    {
        static readonly HttpClient client = new HttpClient();
        readonly CancellationTokenSource cancel = new CancellationTokenSource();
        readonly Task<string> task;
        string _error;
        internal static int pending;

        public WWW(string url, WWWForm form)
        {
            Interlocked.Increment(ref pending);
            task = post(url, form);
        }
        async Task<string> post(string url, WWWForm form)
        {
            try
            {
                using (HttpResponseMessage r = await client.PostAsync(url, new FormUrlEncodedContent(form.fields), cancel.Token))
                {
                    string body = await r.Content.ReadAsStringAsync();
                    if (!r.IsSuccessStatusCode) _error = (int)r.StatusCode + " " + r.ReasonPhrase;
                    return body;
                }
            }
            catch (Exception e) { _error = e.Message; return string.Empty; }
            finally { Interlocked.Decrement(ref pending); }
        }
        public bool isDone { get { return task.IsCompleted; } }
        public string error { get { return isDone ? _error : null; } }
        public string text { get { return isDone ? task.Result : string.Empty; } }
        public void Dispose() { cancel.Cancel(); }
    }
}
