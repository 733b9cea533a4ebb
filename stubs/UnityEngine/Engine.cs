// Stand-in for UnityEngine's services: Debug and print to standard output, Time, Screen
// (750x1334), SystemInfo, Application, Input, PlayerPrefs (a JSON file), and the plain
// components and assets the scripts use (art is a blank placeholder; no sound, no drawing).
using System;
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;

namespace UnityEngine
{
    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
        public static void LogWarning(object message) => Console.WriteLine("[warning] " + message);
        public static void LogError(object message) => Console.WriteLine("[error] " + message);
    }

    public static class Time
    {
        public static float timeScale = 1;
        public static float deltaTime { get; internal set; }
        public static float unscaledDeltaTime { get; internal set; }
        public static float time { get; internal set; }
        public static float unscaledTime { get; internal set; }
        public static int frameCount { get; internal set; }
    }

    public static class Screen
    {
        /// <summary>
        /// Fixed at 750 by 1334, whereas Unity reports the real screen or window size.
        /// </summary>
        public static int width => 750;
        public static int height => 1334;
    }

    public static class SystemInfo
    {
        /// <summary>
        /// Fixed strings, whereas Unity reports the device's own identifier and model.
        /// </summary>
        public static string deviceUniqueIdentifier => "stand-in-device";
        public static string deviceModel => "StandIn";
    }

    public static class Application
    {
        /// <summary>
        /// Only logs the URL, whereas Unity opens it.
        /// </summary>
        public static void OpenURL(string url) => Debug.Log("OpenURL " + url);
    }

    public static class Input
    {
        public static bool multiTouchEnabled { get; set; }
    }

    // Kept in memory and written to a JSON file by Save (the host saves when it quits).
    public static class PlayerPrefs
    {
        static string path = Environment.GetEnvironmentVariable("PLAYERPREFS_PATH") ?? "PlayerPrefs.json";
        static Dictionary<string, object> values;

        public static string FilePath { get => path; set { path = value; values = null; } }

        static Dictionary<string, object> Values
        {
            get
            {
                if (values == null)
                    values = File.Exists(path) ? JsonConvert.DeserializeObject<Dictionary<string, object>>(File.ReadAllText(path)) : new Dictionary<string, object>();
                return values;
            }
        }

        public static int GetInt(string key, int defaultValue = 0) => Values.TryGetValue(key, out var v) && v is long l ? (int)l : defaultValue;
        public static float GetFloat(string key, float defaultValue = 0) => Values.TryGetValue(key, out var v) && v is double d ? (float)d : defaultValue;
        public static string GetString(string key, string defaultValue = "") => Values.TryGetValue(key, out var v) && v is string s ? s : defaultValue;
        public static void SetInt(string key, int value) => Values[key] = (long)value;
        public static void SetFloat(string key, float value) => Values[key] = (double)value;
        public static void SetString(string key, string value) => Values[key] = value;
        public static bool HasKey(string key) => Values.ContainsKey(key);
        public static void DeleteKey(string key) => Values.Remove(key);
        public static void DeleteAll() => Values.Clear();
        public static void Save() => File.WriteAllText(path, JsonConvert.SerializeObject(Values, Formatting.Indented));
    }

    public class TextAsset : Object
    {
        public string text { get; internal set; }
    }

    // Art: blank placeholders named after their path's last part.
    public class Sprite : Object { }
    public class Texture : Object { }
    public partial class Material : Object
    {
        public Material() { }
        public Material(Material source) { name = source?.name; }
    }
    public class AudioClip : Object
    {
        /// <summary>
        /// Always 0, whereas Unity gives the clip's length in seconds.
        /// </summary>
        public float length => 0;
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool loop;
        public float volume = 1;
        public bool isPlaying { get; private set; }
        /// <summary>
        /// isPlaying stays true until Pause, whereas in Unity it turns false when a clip that does
        /// not loop ends.
        /// </summary>
        public void Play() => isPlaying = true;
        public void Pause() => isPlaying = false;
    }

    public class Camera : Behaviour { }

    public class Renderer : Component
    {
        public int sortingOrder;
    }

    public class Canvas : Behaviour
    {
        public bool overrideSorting;
        public int sortingOrder;
    }

    public class CanvasGroup : Component
    {
        public float alpha = 1;
        public bool blocksRaycasts = true;
    }
}
