// Stand-in for the Unity engine (not the engine): time, input that the host holds or presses, stored
// preferences, the data folder, the log, the screen, scene loading and the attributes the scripts use.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public static class Time
    {
        public static float timeScale = 1;
        public static float time { get; internal set; }
        public static float deltaTime { get; internal set; }
    }

    public enum KeyCode
    {
        Escape
    }

    public static class Input
    {
        private static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
        private static readonly HashSet<string> held = new HashSet<string>();
        private static HashSet<string> down = new HashSet<string>(), next = new HashSet<string>();

        /// <summary>
        /// Axes and buttons the host never set read as 0 or false here. Unity throws an
        /// ArgumentException for names not set up in its Input Manager.
        /// </summary>
        public static float GetAxis(string axisName) => axes.TryGetValue(axisName, out var value) ? value : 0;
        public static bool GetButton(string buttonName) => held.Contains(buttonName) || down.Contains(buttonName);
        public static bool GetButtonDown(string buttonName) => down.Contains(buttonName);
        public static bool GetKeyDown(KeyCode key) => down.Contains(key.ToString());

        // For the host.
        public static void SetAxis(string axisName, float value) => axes[axisName] = value;

        public static void Hold(string buttonName, bool on)
        {
            if (on)
            {
                held.Add(buttonName);
            }
            else
            {
                held.Remove(buttonName);
            }
        }

        /// <summary>
        /// Down in the next frame only.
        /// </summary>
        public static void Press(string buttonName) => next.Add(buttonName);

        public static void Press(KeyCode key) => next.Add(key.ToString());

        internal static void NextFrame()
        {
            down = next;
            next = new HashSet<string>();
        }

        internal static void Clear()
        {
            axes.Clear();
            held.Clear();
            down.Clear();
            next.Clear();
        }
    }

    /// <summary>
    /// Kept in a file under persistentDataPath, written on every change.
    /// </summary>
    public static class PlayerPrefs
    {
        internal static string loadedFrom;
        private static Dictionary<string, object> values;

        private static Dictionary<string, object> Values
        {
            get
            {
                string path = Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt");
                if (loadedFrom != path)
                {
                    loadedFrom = path;
                    values = new Dictionary<string, object>();
                    foreach (var line in File.Exists(path) ? File.ReadAllLines(path) : new string[0])
                    {
                        var parts = line.Split('\t');
                        values[parts[0]] = parts[1] == "f"
                            ? float.Parse(parts[2], CultureInfo.InvariantCulture)
                            : (object)int.Parse(parts[2], CultureInfo.InvariantCulture);
                    }
                }
                return values;
            }
        }

        public static float GetFloat(string key, float defaultValue = 0) =>
            Values.TryGetValue(key, out var value) && value is float f ? f : defaultValue;

        public static int GetInt(string key, int defaultValue = 0) =>
            Values.TryGetValue(key, out var value) && value is int i ? i : defaultValue;

        public static void SetFloat(string key, float value) => Set(key, value);

        public static void SetInt(string key, int value) => Set(key, value);

        private static void Set(string key, object value)
        {
            Values[key] = value;
            File.WriteAllLines(loadedFrom, values.Select(p =>
                $"{p.Key}\t{(p.Value is float ? "f" : "i")}\t{Convert.ToString(p.Value, CultureInfo.InvariantCulture)}"));
        }
    }

    public static class Application
    {
        private static string dataPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "Platformer");

        /// <summary>
        /// Where saves and preferences go; the host may point it elsewhere.
        /// </summary>
        public static string persistentDataPath
        {
            get
            {
                Directory.CreateDirectory(dataPath);
                return dataPath;
            }
            set => dataPath = value;
        }
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
    }

    public static class Screen
    {
        /// <summary>
        /// These are fixed, writable values here. Unity's Screen.width and height are read-only and
        /// report the current window or display size.
        /// </summary>
        public static int width = 1920, height = 1080;
    }

    public class Texture2D : Object
    {
    }

    public enum CursorMode
    {
        Auto
    }

    /// <summary>
    /// There is no pointer here: the cursor is only the system's own.
    /// </summary>
    public static class Cursor
    {
        public static void SetCursor(Texture2D texture, Vector2 hotspot, CursorMode cursorMode)
        {
        }
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public class RangeAttribute : Attribute
    {
        /// <summary>
        /// Min and max are dropped here. Unity's RangeAttribute keeps them in its min and max
        /// fields.
        /// </summary>
        public RangeAttribute(float min, float max)
        {
        }
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public class RequireComponent : Attribute
    {
        /// <summary>
        /// The type argument is not kept here. Unity's RequireComponent stores it and adds that
        /// component when the script is added.
        /// </summary>
        public RequireComponent(Type requiredComponent)
        {
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        /// <summary>
        /// Destroys every object not kept through loads and builds the named scene's content.
        /// </summary>
        public static void LoadScene(string sceneName) => Engine.Load(sceneName);
    }
}
