// Stand-in for the engine's services: Time, Input, Screen, Application, PlayerPrefs, Resources, Debug, LayerMask.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public static class Time
    {
        public static float deltaTime { get; internal set; }
        public static float unscaledDeltaTime { get; internal set; }
        public static float time { get; internal set; }
        public static float unscaledTime { get; internal set; }
        public static int frameCount { get; internal set; }
        public static float timeScale { get; set; } = 1f;

        /// <summary>Starts a frame: game time moves by step × timeScale, unscaled time by step.</summary>
        internal static void Advance(float step)
        {
            frameCount++;
            unscaledDeltaTime = step;
            unscaledTime += step;
            deltaTime = step * timeScale;
            time += deltaTime;
        }
    }

    /// <summary>The player's input; the host sets it between frames.</summary>
    public static class Input
    {
        static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
        static readonly Dictionary<int, int> downFrame = new Dictionary<int, int>();
        public static bool anyKey { get; set; }
        public static Vector3 mousePosition { get; set; }
        public static int touchCount { get; set; }
        public static float GetAxis(string axisName) => axes.TryGetValue(axisName, out var v) ? v : 0f;
        public static void SetAxis(string axisName, float value) => axes[axisName] = value;
        public static bool GetMouseButtonDown(int button) => downFrame.TryGetValue(button, out var f) && f == Time.frameCount;
        /// <summary>The button goes down in the next frame (GetMouseButtonDown is true during it).</summary>
        public static void PressMouseButton(int button) => downFrame[button] = Time.frameCount + 1;
    }

    public static class Screen
    {
        /// <summary>
        /// Width and height can be set here and start at 1920 by 1080. The engine's values are
        /// read-only and report the actual window size.
        /// </summary>
        public static int width { get; set; } = 1920;
        public static int height { get; set; } = 1080;
    }

    public static class Application
    {
        /// <summary>The page address; the host sets it at start.</summary>
        public static string absoluteURL { get; set; } = "";
        public static string version { get; set; } = "1.0";
    }

    public static class PlayerPrefs
    {
        /// <summary>
        /// Values live only in this dictionary for the life of the process, while the engine's
        /// PlayerPrefs are saved to disk between runs.
        /// </summary>
        static readonly Dictionary<string, object> values = new Dictionary<string, object>();
        static T Get<T>(string key, T defaultValue) => values.TryGetValue(key, out var v) && v is T t ? t : defaultValue;
        public static int GetInt(string key, int defaultValue = 0) => Get(key, defaultValue);
        public static float GetFloat(string key, float defaultValue = 0f) => Get(key, defaultValue);
        public static void SetInt(string key, int value) => values[key] = value;
        public static void SetFloat(string key, float value) => values[key] = value;
    }

    public static class Resources
    {
        /// <summary>One asset per file of that folder under EngineHost.ResourcesPath, named after the file.</summary>
        public static T[] LoadAll<T>(string path) where T : Object
        {
            var dir = Path.Combine(EngineHost.ResourcesPath ?? "", path);
            if (!Directory.Exists(dir)) return new T[0];
            var files = Directory.GetFiles(dir).Where(f => !f.EndsWith(".meta")).OrderBy(f => f, StringComparer.Ordinal);
            return files.Select(f => Load(f, typeof(T))).OfType<T>().ToArray();
        }

        static Object Load(string file, Type type)
        {
            var name = Path.GetFileNameWithoutExtension(file);
            if (type == typeof(Sprite)) return new Sprite { name = name };
            if (type == typeof(TextAsset)) return new TextAsset(File.ReadAllText(file)) { name = name };
            // Types other than Sprite and TextAsset load as nothing here, so LoadAll gives an
            // empty array for them. The engine loads any asset type.
            return null;
        }
    }

    public class TextAsset : Object
    {
        public TextAsset(string text) { this.text = text; }
        public string text { get; }
        public override string ToString() => text;
    }

    public class Texture : Object { }

    public class Texture2D : Texture { }

    public class RenderTexture : Texture { }

    /// <summary>Placeholder art: a name and nothing drawn.</summary>
    public class Sprite : Object
    {
        Texture2D tex;
        public Texture2D texture => tex ??= new Texture2D { name = name };
    }

    public static class Debug
    {
        static readonly object gate = new object();
        static void Write(string mark, object message)
        {
            lock (gate) Console.Out.WriteLine(mark + (message ?? "Null"));
        }
        public static void Log(object message) => Write("", message);
        public static void LogWarning(object message) => Write("Warning: ", message);
        public static void LogError(object message) => Write("Error: ", message);
        /// <summary>
        /// Only the exception's type name and message are written, while the engine's log also
        /// includes the stack trace.
        /// </summary>
        public static void LogException(Exception exception) => Write("Error: ", exception == null ? null : exception.GetType().Name + ": " + exception.Message);
    }

    public struct LayerMask
    {
        /// <summary>
        /// This is a fixed table of three layers, and any other name gives -1. The engine reads
        /// layer names from the project settings.
        /// </summary>
        static readonly Dictionary<string, int> layers = new Dictionary<string, int> { ["Default"] = 0, ["UI"] = 5, ["Cards"] = 6 };
        public static int NameToLayer(string layerName) => layers.TryGetValue(layerName, out var l) ? l : -1;
    }

    public struct Keyframe
    {
        public float time, value, inTangent, outTangent;
        public Keyframe(float time, float value, float inTangent = 0, float outTangent = 0) { this.time = time; this.value = value; this.inTangent = inTangent; this.outTangent = outTangent; }
    }

    public class AnimationCurve
    {
        public Keyframe[] keys;
        public AnimationCurve(params Keyframe[] keys) { this.keys = keys ?? new Keyframe[0]; }
        public static AnimationCurve EaseInOut(float timeStart, float valueStart, float timeEnd, float valueEnd) =>
            new AnimationCurve(new Keyframe(timeStart, valueStart), new Keyframe(timeEnd, valueEnd));

        /// <summary>Hermite interpolation between the keys; clamped outside them.</summary>
        public float Evaluate(float time)
        {
            if (keys.Length == 0) return 0;
            if (time <= keys[0].time) return keys[0].value;
            for (int i = 1; i < keys.Length; i++)
            {
                Keyframe a = keys[i - 1], b = keys[i];
                if (time > b.time) continue;
                float d = b.time - a.time, t = (time - a.time) / d, t2 = t * t, t3 = t2 * t;
                return (2 * t3 - 3 * t2 + 1) * a.value + (t3 - 2 * t2 + t) * d * a.outTangent + (-2 * t3 + 3 * t2) * b.value + (t3 - t2) * d * b.inTangent;
            }
            return keys[keys.Length - 1].value;
        }
    }
}
