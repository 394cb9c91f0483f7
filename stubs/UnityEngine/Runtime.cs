// Stand-in for Unity's runtime services: Time, Application, PlayerPrefs, QualitySettings, Input and Debug.
using System;
using System.Collections.Generic;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class Time
    {
        internal static double now;

        public static float deltaTime { get; internal set; } = 0.02f;
        /// <summary>
        /// Fixed at 0.02 and read-only here, whereas Unity lets code set Time.fixedDeltaTime.
        /// </summary>
        public static float fixedDeltaTime => 0.02f;
        public static float time => (float)now;
        public static float timeScale { get; set; } = 1f;
    }

    public static class Application
    {
        public static bool isPlaying => !Host.editMode;
        public static int loadedLevel => SceneManager.active;

        public static string loadedLevelName => SceneManager.active >= 0 && SceneManager.active < SceneManager.names.Count ? SceneManager.names[SceneManager.active] : "";

        public static void LoadLevel(int index) => SceneManager.LoadScene(index);
        public static void LoadLevel(string name) => SceneManager.LoadScene(name);
    }

    public static class PlayerPrefs
    {
        /// <summary>
        /// Values live only in this in-memory dictionary and are lost when the process ends; Unity
        /// writes PlayerPrefs to persistent storage.
        /// </summary>
        internal static readonly Dictionary<string, object> values = new Dictionary<string, object>();

        public static void SetInt(string key, int value) => values[key] = value;
        public static void SetFloat(string key, float value) => values[key] = value;
        public static bool HasKey(string key) => values.ContainsKey(key);

        public static int GetInt(string key, int defaultValue = 0)
        {
            object v;
            return values.TryGetValue(key, out v) && v is int ? (int)v : defaultValue;
        }

        public static float GetFloat(string key, float defaultValue = 0f)
        {
            object v;
            return values.TryGetValue(key, out v) && v is float ? (float)v : defaultValue;
        }
    }

    public static class QualitySettings
    {
        internal static int level;

        public static void SetQualityLevel(int index) => level = index;
        public static int GetQualityLevel() => level;
    }

    public static class Input
    {
        internal static readonly HashSet<string> held = new HashSet<string>();

        public static bool GetKey(string name) => held.Contains(name);
    }

    public static class Debug
    {
        public static void Log(object message) => Console.Out.WriteLine(message == null ? "Null" : message.ToString());

        public static void LogException(Exception exception)
        {
            Console.Out.WriteLine(exception.ToString());
            // Unlike Unity, the exception is also stored in Host.exceptions.
            Host.exceptions.Add(exception);
        }

        /// <summary>
        /// Draws nothing here; Unity draws the line in the Scene view.
        /// </summary>
        public static void DrawLine(Vector3 start, Vector3 end)
        {
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        internal static readonly List<string> names = new List<string>();
        internal static readonly List<Action> builders = new List<Action>();
        internal static int active;
        internal static int pending = -1;

        public static void LoadScene(int index)
        {
            if (index < 0 || index >= names.Count)
            {
                Console.Out.WriteLine("Scene with build index " + index + " couldn't be loaded: it is not registered.");
                return;
            }
            pending = index;
        }

        public static void LoadScene(string name)
        {
            if (!names.Contains(name))
            {
                Console.Out.WriteLine("Scene '" + name + "' couldn't be loaded: it is not registered.");
                return;
            }
            pending = names.IndexOf(name);
        }
    }
}
