// Stand-in for the Unity player services the scripts call: Time, Input, Debug, Application,
// Resources, PlayerPrefs (kept in a file under persistentDataPath) and SceneManager.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public static class Time
    {
        internal static double timeD;
        public static float timeScale { get; set; } = 1f;
        public static float deltaTime { get; private set; }
        public static float time { get { return (float)timeD; } }

        internal static void Advance(float dt)
        {
            deltaTime = dt * timeScale;
            timeD += deltaTime;
        }

        internal static void Reset() { timeD = 0; deltaTime = 0; timeScale = 1f; }
    }

    public enum KeyCode { None = 0, UpArrow = 273, DownArrow = 274, RightArrow = 275, LeftArrow = 276 }
    public enum TouchPhase { Began, Moved, Stationary, Ended }

    public struct Touch
    {
        public Vector2 position;
        public TouchPhase phase;
    }

    /// <summary>The example sets the state of each frame; the scripts read it.</summary>
    public static class Input
    {
        static readonly HashSet<string> buttonsUp = new HashSet<string>();
        static readonly HashSet<KeyCode> keys = new HashSet<KeyCode>();

        public static Vector3 mousePosition { get; set; }
        public static Touch[] touches { get; set; } = new Touch[0];

        public static bool GetButtonUp(string buttonName) { return buttonsUp.Contains(buttonName); }
        public static bool GetKey(KeyCode key) { return keys.Contains(key); }

        /// <summary>The arrow keys, without smoothing.</summary>
        public static float GetAxis(string axisName)
        {
            if (axisName == "Horizontal") return (GetKey(KeyCode.RightArrow) ? 1f : 0f) - (GetKey(KeyCode.LeftArrow) ? 1f : 0f);
            if (axisName == "Vertical") return (GetKey(KeyCode.UpArrow) ? 1f : 0f) - (GetKey(KeyCode.DownArrow) ? 1f : 0f);
            throw new ArgumentException("Input Axis " + axisName + " is not setup.");
        }

        internal static void Reset()
        {
            buttonsUp.Clear();
            keys.Clear();
            touches = new Touch[0];
            mousePosition = Vector3.zero;
        }

        public static void SetButtonUp(string buttonName, bool up) { if (up) buttonsUp.Add(buttonName); else buttonsUp.Remove(buttonName); }
        public static void SetKey(KeyCode key, bool held) { if (held) keys.Add(key); else keys.Remove(key); }
    }

    public static class Debug
    {
        /// <summary>Where the player's log goes: standard error, apart from the example's own output.</summary>
        public static TextWriter output = Console.Error;
        /// <summary>
        /// Fixed at false, as in a release player; Unity gives true in the editor and in
        /// development builds.
        /// </summary>
        public static bool isDebugBuild { get { return false; } }
        public static void Log(object message) { output.WriteLine(message); }
        public static void LogError(object message) { output.WriteLine("Error: " + message); }
        /// <summary>Lines are drawn only in the editor's scene view; a player draws nothing.</summary>
        public static void DrawRay(Vector3 start, Vector3 dir, Color color) { }
    }

    public static class Application
    {
        public static string persistentDataPath { get; set; } = Path.Combine(Path.GetTempPath(), "unity-player");
        public static void Quit() { PlayerLoop.quit = true; }
        /// <summary>
        /// Only prints the address to standard output; Unity opens it with the system's default
        /// handler.
        /// </summary>
        public static void OpenURL(string url) { Console.WriteLine("OpenURL: " + url); }
    }

    public static class Resources
    {
        static readonly Dictionary<string, Object> assets = new Dictionary<string, Object>();

        /// <summary>The example registers what the game's Resources folder holds.</summary>
        public static void Register(string path, Object asset) { assets[path] = asset; }

        public static Object Load(string path)
        {
            Object o;
            return assets.TryGetValue(path, out o) ? o : null;
        }

        public static T Load<T>(string path) where T : Object
        {
            Object o = Load(path);
            if (o is T) return (T)o;
            var go = o as GameObject;
            return go != null && typeof(Component).IsAssignableFrom(typeof(T)) ? go.GetComponent<T>() : null;
        }
    }

    public static class PlayerPrefs
    {
        static Dictionary<string, int> values;

        static string FilePath { get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt"); } }

        /// <summary>A new player process reads the prefs afresh from its folder.</summary>
        internal static void Reset() { values = null; }

        static Dictionary<string, int> Values
        {
            get
            {
                if (values == null)
                {
                    values = new Dictionary<string, int>();
                    if (File.Exists(FilePath))
                        foreach (string line in File.ReadAllLines(FilePath))
                        {
                            int tab = line.LastIndexOf('\t');
                            if (tab > 0) values[line.Substring(0, tab)] = int.Parse(line.Substring(tab + 1));
                        }
                }
                return values;
            }
        }

        static void Save()
        {
            Directory.CreateDirectory(Application.persistentDataPath);
            File.WriteAllLines(FilePath, Values.Select(p => p.Key + "\t" + p.Value));
        }

        public static int GetInt(string key) { return GetInt(key, 0); }
        public static int GetInt(string key, int defaultValue)
        {
            int v;
            return Values.TryGetValue(key, out v) ? v : defaultValue;
        }
        public static void SetInt(string key, int value)
        {
            int old;
            if (Values.TryGetValue(key, out old) && old == value) return;
            Values[key] = value;
            // The whole file is written again on every change; Unity keeps changes in memory until
            // PlayerPrefs.Save or a normal quit.
            Save();
        }
        public static bool HasKey(string key) { return Values.ContainsKey(key); }
        public static void DeleteKey(string key) { if (Values.Remove(key)) Save(); }
        public static void DeleteAll() { Values.Clear(); Save(); }
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        int m_BuildIndex;
        internal Scene(int buildIndex) { m_BuildIndex = buildIndex; }
        public int buildIndex { get { return m_BuildIndex; } }
    }

    public static class SceneManager
    {
        /// <summary>Takes effect at the end of the frame, as in Unity.</summary>
        public static void LoadScene(int sceneBuildIndex) { PlayerLoop.pendingScene = sceneBuildIndex; }
        public static Scene GetActiveScene() { return new Scene(PlayerLoop.activeScene); }
    }
}
