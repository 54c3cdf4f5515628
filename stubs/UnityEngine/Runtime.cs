// A plain stand-in for the Unity engine, not Unity itself: time, input, screen, camera,
// application, PlayerPrefs, logging and the script attributes. Host.cs sets what the host feeds in.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    /// <summary>Game time: advanced only by the host's frames, times timeScale.</summary>
    public static class Time
    {
        public static float time { get; internal set; }
        public static float deltaTime { get; internal set; }
        public static float timeScale { get; set; } = 1;
    }

    public sealed class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public class AsyncOperation { }

    public enum KeyCode { Escape = 27 }

    public static class Input
    {
        public static Vector3 mousePosition => Host.MousePosition;
        public static Vector3 acceleration => Host.Acceleration;

        public static bool GetKeyDown(KeyCode key) => Host.keys.Contains(key);
    }

    public enum ScreenOrientation { LandscapeLeft }

    public static class Screen
    {
        /// <summary>
        /// The screen size is fixed at 1280 by 720 here, unlike Unity, where it follows the actual
        /// window.
        /// </summary>
        internal const int height = 720;

        public static int width => 1280;
        public static ScreenOrientation orientation { get; set; }
    }

    /// <summary>An orthographic camera: orthographicSize is half the view's height in world units.</summary>
    public class Camera : Behaviour
    {
        public float orthographicSize = 5;

        public static Camera main => GameObject.FindGameObjectWithTag("MainCamera")?.GetComponent<Camera>();

        float HalfWidth => orthographicSize * Screen.width / Screen.height;

        public Vector3 WorldToScreenPoint(Vector3 p)
        {
            Vector3 c = transform.position;
            return new Vector3((p.x - c.x) / HalfWidth * Screen.width / 2 + Screen.width / 2,
                (p.y - c.y) / orthographicSize * Screen.height / 2 + Screen.height / 2, p.z - c.z);
        }

        public Vector3 ScreenToWorldPoint(Vector3 s)
        {
            Vector3 c = transform.position;
            return new Vector3(c.x + (s.x - Screen.width / 2f) / (Screen.width / 2f) * HalfWidth,
                c.y + (s.y - Screen.height / 2f) / (Screen.height / 2f) * orthographicSize, c.z + s.z);
        }
    }

    public static class Application
    {
        public static string persistentDataPath => Host.DataPath;
        public static string loadedLevelName => Host.sceneName;

        public static AsyncOperation LoadLevelAsync(string name)
        {
            Host.pendingScene = name;
            return new AsyncOperation();
        }

        public static void Quit() => Host.QuitRequested = true;
    }

    /// <summary>Ints by key, kept in a file in persistentDataPath so they last between runs.</summary>
    public static class PlayerPrefs
    {
        static string file;
        static Dictionary<string, int> prefs;

        static Dictionary<string, int> Prefs
        {
            get
            {
                string path = Path.Combine(Host.DataPath, "PlayerPrefs.txt");
                if (path != file)
                {
                    file = path;
                    prefs = File.Exists(path)
                        ? File.ReadAllLines(path).Select(l => l.Split('=')).ToDictionary(p => p[0], p => int.Parse(p[1]))
                        : new Dictionary<string, int>();
                }
                return prefs;
            }
        }

        /// <summary>
        /// Every change is written to the file at once, unlike Unity, which writes preferences on
        /// PlayerPrefs.Save or on quitting.
        /// </summary>
        static void Save() => File.WriteAllLines(file, Prefs.Select(p => p.Key + "=" + p.Value));

        public static int GetInt(string key) => Prefs.TryGetValue(key, out int v) ? v : 0;

        public static void SetInt(string key, int value)
        {
            Prefs[key] = value;
            Save();
        }

        public static void DeleteKey(string key)
        {
            Prefs.Remove(key);
            Save();
        }

        public static void DeleteAll()
        {
            Prefs.Clear();
            Save();
        }
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);

        public static void LogError(object message)
        {
            // Errors are also recorded for the host, unlike Unity, which only logs them.
            Host.Errors.Add(message.ToString());
            Console.Error.WriteLine(message);
        }

        /// <summary>
        /// An empty body: Unity draws the ray in the Scene view, but this stub draws nothing.
        /// </summary>
        public static void DrawRay(Vector3 start, Vector3 dir, Color color) { }
    }

    public sealed class SerializeField : Attribute { }

    public sealed class HideInInspector : Attribute { }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class RequireComponent : Attribute
    {
        public readonly Type type;

        public RequireComponent(Type type) { this.type = type; }
    }
}
