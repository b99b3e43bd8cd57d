/*
 * Stand-in for Unity's small static services and attributes: Debug (to the console), Input (no
 * touches), Screen and UnityEngine.Device.Screen (a 1080 x 1920 portrait phone), SystemInfo,
 * Application (an Android player whose persistentDataPath is GAME_DATA_PATH or a folder under the
 * user's local app data), PlayerPrefs (a JSON file in that folder, written on every change),
 * JsonUtility (through Newtonsoft.Json), the attributes the scripts carry and UnityEngine.Scripting.Preserve.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;

namespace UnityEngine
{
    public static class Debug
    {
        public static void Log(object message)
        {
            Console.WriteLine(message);
        }

        public static void LogWarning(object message)
        {
            Console.Error.WriteLine("Warning: " + message);
        }

        public static void LogError(object message)
        {
            Console.Error.WriteLine("Error: " + message);
        }
    }

    public enum TouchPhase
    {
        Began,
        Moved
    }

    public struct Touch
    {
        public int fingerId { get; }
        public TouchPhase phase { get; }
    }

    /// <summary>No finger is ever on the screen and the mouse rests at the origin.</summary>
    public static class Input
    {
        public static int touchCount => 0;
        public static Touch[] touches => new Touch[0];
        public static Vector3 mousePosition => Vector3.zero;

        public static Touch GetTouch(int index)
        {
            throw new ArgumentException("Index out of bounds.");
        }
    }

    public static class Screen
    {
        public static int width => 1080;
        public static int height => 1920;
    }

    public static class SystemInfo
    {
        public static string deviceModel => "StandIn Android Phone";
    }

    public enum RuntimePlatform
    {
        IPhonePlayer = 8,
        Android = 11
    }

    public static class Application
    {
        public static RuntimePlatform platform => RuntimePlatform.Android;

        /// <summary>GAME_DATA_PATH, else GameStandIn under the local app data folder; created if missing.</summary>
        public static string persistentDataPath
        {
            get
            {
                string path = Environment.GetEnvironmentVariable("GAME_DATA_PATH");
                if (string.IsNullOrEmpty(path))
                {
                    string root = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);
                    if (string.IsNullOrEmpty(root))
                        root = Path.GetTempPath();
                    path = Path.Combine(root, "GameStandIn");
                }
                path = Path.GetFullPath(path);
                Directory.CreateDirectory(path);
                return path;
            }
        }

        public static void Quit()
        {
            Debug.Log("Application.Quit");
        }
    }

    /// <summary>Int values by key in PlayerPrefs.json under Application.persistentDataPath, read on each get, written on each change.</summary>
    public static class PlayerPrefs
    {
        static readonly object gate = new object();

        static string FilePath => Path.Combine(Application.persistentDataPath, "PlayerPrefs.json");

        static Dictionary<string, int> Read()
        {
            string file = FilePath;
            if (!File.Exists(file))
                return new Dictionary<string, int>();
            return JsonConvert.DeserializeObject<Dictionary<string, int>>(File.ReadAllText(file)) ?? new Dictionary<string, int>();
        }

        public static void SetInt(string key, int value)
        {
            lock (gate)
            {
                Dictionary<string, int> values = Read();
                values[key] = value;
                File.WriteAllText(FilePath, JsonConvert.SerializeObject(values, Formatting.Indented));
            }
        }

        public static int GetInt(string key, int defaultValue = 0)
        {
            lock (gate)
            {
                return Read().TryGetValue(key, out int v) ? v : defaultValue;
            }
        }

        public static void DeleteAll()
        {
            lock (gate)
            {
                File.Delete(FilePath);
            }
        }
    }

    public static class JsonUtility
    {
        public static T FromJson<T>(string json)
        {
            return JsonConvert.DeserializeObject<T>(json);
        }
    }

    public sealed class SerializeField : Attribute
    {
    }

    public sealed class HideInInspector : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class CreateAssetMenuAttribute : Attribute
    {
        public string fileName { get; set; }
        public string menuName { get; set; }
        public int order { get; set; }
    }
}

namespace UnityEngine.Device
{
    /// <summary>The same screen as UnityEngine.Screen.</summary>
    public static class Screen
    {
        public static int width => UnityEngine.Screen.width;
        public static int height => UnityEngine.Screen.height;
    }
}

namespace UnityEngine.Scripting
{
    [AttributeUsage(AttributeTargets.All, Inherited = false)]
    public class PreserveAttribute : Attribute
    {
    }
}
