// Engine stand-in, host side: what the engine does for a game and no engine API offers - the
// build list of scenes, prefabs, the frame loop, touches and keys fed in, and the printed output.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public static class Host
    {
        public const float FrameTime = 0.02f;
        public static TextWriter Out = Console.Out;
        internal static bool quit;
        internal static int errors;

        internal sealed class SceneEntry
        {
            internal string name;
            internal Action build;
        }

        public static void Print(string line)
        {
            Out.WriteLine(line);
        }

        /// <summary>True once the game called Application.Quit.</summary>
        public static bool HasQuit
        {
            get { return quit; }
        }

        /// <summary>Errors reported since the last Reset (exceptions in messages, Debug.LogError).</summary>
        public static int ErrorCount
        {
            get { return errors; }
        }

        /// <summary>Adds a scene to the build list; its function builds the scene when it loads.</summary>
        public static void AddScene(string name, Action build)
        {
            World.scenes.Add(new SceneEntry { name = name, build = build });
        }

        /// <summary>An object outside the scenes, for Instantiate only: it gets no messages.</summary>
        public static GameObject Prefab(string name)
        {
            return new GameObject(name, true);
        }

        /// <summary>Loads the first scene of the build list, as the player does at start.</summary>
        public static void Start()
        {
            World.LoadScene(0);
            World.LoadPendingScene();
        }

        public static void Frame()
        {
            World.Frame();
        }

        public static void Run(float seconds)
        {
            for (int frames = Mathf.RoundToInt(seconds / FrameTime); frames > 0 && !quit; frames--)
                World.Frame();
        }

        /// <summary>Ends the world: every object is destroyed as on a scene load, and time, input,
        /// randomness, saved preferences (read again from the file) and the build list start over.</summary>
        public static void Reset()
        {
            World.Clear();
            SceneManagement.SceneManager.Clear();
            Time.Reset();
            Input.Reset();
            Random.Reset();
            Physics.Reset();
            PlayerPrefs.Reload();
            quit = false;
            errors = 0;
        }

        /// <summary>Where PlayerPrefs keeps its file (else the PLAYERPREFS_PATH variable, else player.prefs).</summary>
        public static string PrefsPath
        {
            get { return PlayerPrefs.path; }
            set { PlayerPrefs.path = value; PlayerPrefs.Reload(); }
        }

        /// <summary>Live root objects in creation order, kept ones included.</summary>
        public static List<GameObject> Roots()
        {
            return World.objects.FindAll(go => go.IsLive && go.transform.parent == null);
        }

        public static void TouchDown(int fingerId, Vector2 position)
        {
            Input.Feed(fingerId, position, TouchPhase.Began);
        }

        public static void TouchMove(int fingerId, Vector2 position)
        {
            Input.Feed(fingerId, position, TouchPhase.Moved);
        }

        public static void TouchUp(int fingerId)
        {
            Input.Feed(fingerId, null, TouchPhase.Ended);
        }

        public static void KeyDown(KeyCode key)
        {
            Input.keysDown.Add(key);
        }
    }
}
