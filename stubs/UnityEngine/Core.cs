// Engine stand-in: plain replacements of UnityEngine's Time, Input, Screen, Application, Debug,
// Random and PlayerPrefs. Frames run at a fixed step, so a run repeats exactly.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;

namespace UnityEngine
{
    public static class Time
    {
        static float scale = 1;

        public static float timeScale
        {
            get { return scale; }
            set { scale = Mathf.Max(0, value); }
        }

        public static float fixedDeltaTime { get; set; } = Host.FrameTime;

        public static float deltaTime
        {
            get { return World.inFixed ? fixedDeltaTime : Host.FrameTime * scale; }
        }

        public static float unscaledDeltaTime
        {
            get { return Host.FrameTime; }
        }

        public static float time { get; private set; }
        public static float unscaledTime { get; private set; }

        internal static void Advance()
        {
            time += Host.FrameTime * scale;
            unscaledTime += Host.FrameTime;
        }

        internal static void Reset()
        {
            scale = 1;
            fixedDeltaTime = Host.FrameTime;
            time = unscaledTime = 0;
        }
    }

    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

    public enum KeyCode
    {
        None = 0, Backspace = 8, Tab = 9, Return = 13, Escape = 27, Space = 32,
        UpArrow = 273, DownArrow = 274, RightArrow = 275, LeftArrow = 276, Menu = 319
    }

    public struct Touch
    {
        public int fingerId { get; set; }
        public Vector2 position { get; set; }
        public TouchPhase phase { get; set; }
    }

    public static class Input
    {
        static readonly List<Touch> held = new List<Touch>();
        static Touch[] touches = new Touch[0];
        internal static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
        static HashSet<KeyCode> frameKeys = new HashSet<KeyCode>();
        static bool mouseDown;

        public static int touchCount
        {
            get { return touches.Length; }
        }

        public static Touch GetTouch(int index)
        {
            return touches[index];
        }

        public static Vector3 mousePosition { get; private set; }

        public static bool GetMouseButtonDown(int button)
        {
            // Only touches drive the mouse here: button 0 is down in a frame where some held touch
            // began, and any other button is never down, while Unity reads a real mouse where
            // there is one.
            return button == 0 && mouseDown;
        }

        public static bool GetKeyDown(KeyCode key)
        {
            return frameKeys.Contains(key);
        }

        /// <summary>No keyboard axes on a phone.</summary>
        public static float GetAxis(string axisName)
        {
            // Every axis name gives 0 here, even one that is not set up in the input settings, for
            // which Unity throws an ArgumentException.
            return 0;
        }

        internal static void Feed(int fingerId, Vector2? position, TouchPhase phase)
        {
            int i = held.FindIndex(t => t.fingerId == fingerId);
            var touch = i >= 0 ? held[i] : new Touch { fingerId = fingerId };
            if (position.HasValue)
                touch.position = position.Value;
            touch.phase = phase;
            if (i >= 0)
                held[i] = touch;
            else
                held.Add(touch);
        }

        internal static void BeginFrame()
        {
            touches = held.ToArray();
            frameKeys = new HashSet<KeyCode>(keysDown);
            keysDown.Clear();
            mouseDown = held.Exists(t => t.phase == TouchPhase.Began);
            if (touches.Length > 0)
                mousePosition = touches[touches.Length - 1].position;
        }

        internal static void EndFrame()
        {
            held.RemoveAll(t => t.phase == TouchPhase.Ended);
            for (int i = 0; i < held.Count; i++)
                held[i] = new Touch { fingerId = held[i].fingerId, position = held[i].position, phase = TouchPhase.Stationary };
            frameKeys.Clear();
        }

        internal static void Reset()
        {
            held.Clear();
            touches = new Touch[0];
            keysDown.Clear();
            frameKeys.Clear();
            mouseDown = false;
            mousePosition = Vector3.zero;
        }
    }

    public static class Screen
    {
        public static int width
        {
            // Fixed at 1280 by 720 here, while Unity reports the size of the real screen or
            // window.
            get { return 1280; }
        }

        public static int height
        {
            get { return 720; }
        }
    }

    public static class Application
    {
        public static bool isEditor
        {
            // Always false here, as in a built player; Unity gives true when the game runs in the
            // editor.
            get { return false; }
        }

        public static bool isLoadingLevel { get; internal set; }

        public static void Quit()
        {
            World.Quit();
        }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Host.Print("[log] " + message);
        }

        public static void LogError(object message)
        {
            Host.errors++;
            Host.Print("[error] " + message);
        }
    }

    public static class Random
    {
        /// <summary>
        /// The same seed on every start and every Reset makes the numbers repeat from run to run,
        /// unlike Unity, which starts from a different seed each time.
        /// </summary>
        const int Seed = 12345;
        static System.Random random = new System.Random(Seed);

        /// <summary>The upper bound is excluded.</summary>
        public static int Range(int min, int max)
        {
            return max > min ? random.Next(min, max) : min;
        }

        public static float Range(float min, float max)
        {
            return min + (float)random.NextDouble() * (max - min);
        }

        public static float value
        {
            get { return (float)random.NextDouble(); }
        }

        internal static void Reset()
        {
            random = new System.Random(Seed);
        }
    }

    /// <summary>Kept in a plain text file, one "type key value" line a key, written on each change.</summary>
    public static class PlayerPrefs
    {
        internal static string path = Environment.GetEnvironmentVariable("PLAYERPREFS_PATH") ?? "player.prefs";
        static Dictionary<string, object> values;

        static Dictionary<string, object> Values
        {
            get
            {
                if (values == null)
                {
                    values = new Dictionary<string, object>();
                    if (File.Exists(path))
                        foreach (var line in File.ReadAllLines(path))
                        {
                            var parts = line.Split('\t');
                            if (parts.Length != 3)
                                continue;
                            values[parts[1]] = parts[0] == "i" ? int.Parse(parts[2], CultureInfo.InvariantCulture)
                                : parts[0] == "f" ? float.Parse(parts[2], CultureInfo.InvariantCulture) : (object)parts[2];
                        }
                }
                return values;
            }
        }

        internal static void Reload()
        {
            values = null;
        }

        static void Set(string key, object value)
        {
            Values[key] = value;
            Save();
        }

        public static void Save()
        {
            var lines = new List<string>();
            foreach (var pair in Values)
            {
                string type = pair.Value is int ? "i" : pair.Value is float ? "f" : "s";
                lines.Add(type + "\t" + pair.Key + "\t" + Convert.ToString(pair.Value, CultureInfo.InvariantCulture));
            }
            File.WriteAllLines(path, lines);
        }

        public static int GetInt(string key, int defaultValue = 0)
        {
            return Values.TryGetValue(key, out var v) && v is int i ? i : defaultValue;
        }

        public static void SetInt(string key, int value)
        {
            Set(key, value);
        }

        public static float GetFloat(string key, float defaultValue = 0)
        {
            return Values.TryGetValue(key, out var v) && v is float f ? f : defaultValue;
        }

        public static void SetFloat(string key, float value)
        {
            Set(key, value);
        }

        public static string GetString(string key, string defaultValue = "")
        {
            return Values.TryGetValue(key, out var v) && v is string s ? s : defaultValue;
        }

        public static void SetString(string key, string value)
        {
            // Each '\n' and tab becomes a space, so the value stays on its one tab-separated line
            // of the file; Unity stores the string as given.
            Set(key, (value ?? "").Replace('\n', ' ').Replace('\t', ' '));
        }

        public static bool HasKey(string key)
        {
            return Values.ContainsKey(key);
        }

        public static void DeleteAll()
        {
            Values.Clear();
            Save();
        }
    }
}
