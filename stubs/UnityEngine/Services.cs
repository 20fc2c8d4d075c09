// Stands in for the Unity engine: Time, Application, Screen, SleepTimeout, PlayerPrefs, Resources, Input, Debug, WWW and yield instructions.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Text;
using System.Text.Json;
using System.Threading;
using System.Threading.Tasks;

namespace UnityEngine
{
    public static class Time
    {
        public static float time { get; internal set; }
        public static float deltaTime { get; internal set; }
    }

    public static class Application
    {
        public static string loadedLevelName { get; internal set; } = "";
        public static string persistentDataPath { get; internal set; }
        public static int targetFrameRate { get; set; } = -1;
        // Deferred: done at the end of the current frame.
        public static void LoadLevel(string name) { Engine.pendingLevel = name; }
    }

    public static class Screen
    {
        public static int sleepTimeout { get; set; } = -2;
    }

    public static class SleepTimeout
    {
        public const int NeverSleep = -1;
    }

    // Kept in persistentDataPath/PlayerPrefs.json, written on every Set.
    public static class PlayerPrefs
    {
        class Store
        {
            public Dictionary<string, string> strings { get; set; } = new Dictionary<string, string>();
            public Dictionary<string, int> ints { get; set; } = new Dictionary<string, int>();
        }
        static Store store;
        static readonly object gate = new object();

        static string FilePath => Path.Combine(Application.persistentDataPath ?? "", "PlayerPrefs.json");
        static Store Data => store ??= File.Exists(FilePath) ? JsonSerializer.Deserialize<Store>(File.ReadAllText(FilePath)) : new Store();
        internal static void Forget() { lock (gate) store = null; }

        public static string GetString(string key) => GetString(key, "");
        public static string GetString(string key, string defaultValue) { lock (gate) return Data.strings.TryGetValue(key, out string v) ? v : defaultValue; }
        public static int GetInt(string key) => GetInt(key, 0);
        public static int GetInt(string key, int defaultValue) { lock (gate) return Data.ints.TryGetValue(key, out int v) ? v : defaultValue; }
        public static void SetString(string key, string value) { lock (gate) { Data.strings[key] = value; Save(); } }
        public static void SetInt(string key, int value) { lock (gate) { Data.ints[key] = value; Save(); } }
        static void Save() => File.WriteAllText(FilePath, JsonSerializer.Serialize(store));
    }

    public static class Resources
    {
        public static Object Load(string name) => Engine.resources.TryGetValue(name, out Object o) ? o : null;
    }

    public enum KeyCode { A, D, I, J, S, U, W, JoystickButton0, JoystickButton1, JoystickButton2, JoystickButton3 }

    // Keys the host presses count as "down"/"up" during the next frame only.
    public static class Input
    {
        internal static readonly object gate = new object();
        internal static HashSet<KeyCode> held = new HashSet<KeyCode>(), down = new HashSet<KeyCode>(), up = new HashSet<KeyCode>();
        internal static HashSet<KeyCode> nextDown = new HashSet<KeyCode>(), nextUp = new HashSet<KeyCode>();
        internal static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
        internal static bool gamepad;

        public static bool GetKeyDown(KeyCode key) { lock (gate) return down.Contains(key); }
        public static bool GetKeyUp(KeyCode key) { lock (gate) return up.Contains(key); }
        public static bool GetKey(KeyCode key) { lock (gate) return held.Contains(key); }
        /// <summary>
        /// An axis name the host never set gives 0 here, whereas Unity throws for an axis that
        /// isn't set up.
        /// </summary>
        public static float GetAxis(string axisName) { lock (gate) return axes.TryGetValue(axisName, out float v) ? v : 0f; }
        /// <summary>
        /// Gives the one fixed name "Gamepad" when the host switches the gamepad on, and an empty
        /// array otherwise, where Unity lists the connected controllers.
        /// </summary>
        public static string[] GetJoystickNames() => gamepad ? new[] { "Gamepad" } : new string[0];

        internal static void NextFrame()
        {
            lock (gate) { down = nextDown; up = nextUp; nextDown = new HashSet<KeyCode>(); nextUp = new HashSet<KeyCode>(); }
        }
        internal static void Clear()
        {
            lock (gate) { held.Clear(); down.Clear(); up.Clear(); nextDown.Clear(); nextUp.Clear(); axes.Clear(); gamepad = false; }
        }
    }

    public static class Debug
    {
        static readonly object gate = new object();
        public static void Log(object message) => Write(message == null ? "Null" : message.ToString());
        /// <summary>
        /// The "Error: " text prefix is the only mark of an error here; Unity logs the message
        /// unchanged with error severity.
        /// </summary>
        public static void LogError(object message) => Write("Error: " + (message == null ? "Null" : message.ToString()));
        static void Write(string line)
        {
            lock (gate) { Console.WriteLine(line); Engine.RaiseLogged(line); }
        }
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public class Coroutine
    {
        internal bool done;
    }

    // A real HTTP GET, started at once.
    public class WWW : IDisposable
    {
        static readonly HttpClient client = new HttpClient { Timeout = Timeout.InfiniteTimeSpan };
        readonly CancellationTokenSource cancel = new CancellationTokenSource();
        readonly Uri uri;
        volatile bool done;
        string failure;
        byte[] data;

        public WWW(string url)
        {
            if (!Uri.TryCreate(url?.Trim() ?? "", UriKind.Absolute, out uri) || (uri.Scheme != "http" && uri.Scheme != "https"))
            {
                failure = "Invalid URL: " + url;
                done = true;
                return;
            }
            Task.Run(Fetch);
        }

        async Task Fetch()
        {
            try
            {
                using HttpResponseMessage response = await client.GetAsync(uri, cancel.Token);
                data = await response.Content.ReadAsByteArrayAsync(cancel.Token);
                if (!response.IsSuccessStatusCode) failure = (int)response.StatusCode + " " + response.ReasonPhrase;
            }
            catch (Exception e) { failure = e.Message; }
            finally { done = true; }
        }

        public bool isDone => done;
        public string error => done ? failure : null;
        public string text => done && data != null ? Encoding.UTF8.GetString(data) : "";
        public Texture2D texture => new Texture2D { name = uri == null ? "" : Path.GetFileName(Uri.UnescapeDataString(uri.AbsolutePath)), bytes = done ? data : null };
        public void Dispose() { if (!done) cancel.Cancel(); }
    }
}
