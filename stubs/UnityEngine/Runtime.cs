// Engine stand-in: time, input, saved preferences, application, screen, camera, audio, rendering
// holders, GUILayout labels and WWW, as the scripts use them. Values are held for the host to read.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine
{
    public static class Time
    {
        internal static float frameDelta;
        internal static bool inFixed;
        public static float timeScale = 1;
        public static float fixedDeltaTime = 0.02f;
        public static float time { get; internal set; }
        public static float unscaledDeltaTime { get; internal set; }
        public static int frameCount { get; internal set; }
        /// <summary>Scaled seconds of this frame; inside FixedUpdate, the fixed step.</summary>
        public static float deltaTime { get { return inFixed ? fixedDeltaTime : frameDelta; } }

        internal static void Reset()
        {
            timeScale = 1; fixedDeltaTime = 0.02f; time = 0; frameDelta = 0; frameCount = 0; inFixed = false;
        }
    }

    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

    public struct Touch
    {
        public int fingerId;
        public Vector2 position;
        public Vector2 deltaPosition;
        public TouchPhase phase;
    }

    public static class Input
    {
        static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
        static Touch[] current = new Touch[0];

        /// <summary>Host: holds an axis at a value until changed.</summary>
        public static void SetAxis(string name, float value) { axes[name] = value; }
        /// <summary>Host: the fingers now down; each keeps its delta from the last call.</summary>
        public static void SetTouches(params Vector2[] positions)
        {
            var next = new Touch[positions.Length];
            for (int i = 0; i < positions.Length; i++)
            {
                bool had = i < current.Length;
                // fingerId is just the slot index, and a finger missing from the next call
                // vanishes without an Ended phase, unlike Unity, which reports Ended for a lifted
                // finger.
                next[i] = new Touch
                {
                    fingerId = i, position = positions[i],
                    deltaPosition = had ? positions[i] - current[i].position : Vector2.zero,
                    phase = !had ? TouchPhase.Began : positions[i] == current[i].position ? TouchPhase.Stationary : TouchPhase.Moved
                };
            }
            current = next;
        }
        internal static void Reset() { axes.Clear(); current = new Touch[0]; }

        /// <summary>
        /// An axis the host never set gives 0 here, unlike Unity, which throws for an axis name
        /// that is not set up.
        /// </summary>
        public static float GetAxis(string axisName) { return axes.TryGetValue(axisName, out float v) ? v : 0; }
        public static int touchCount { get { return current.Length; } }
        public static Touch[] touches { get { return current.ToArray(); } }
        public static Touch GetTouch(int index) { return current[index]; }
    }

    /// <summary>Saved preferences, kept in playerprefs.txt in the working folder.</summary>
    public static class PlayerPrefs
    {
        const string File = "playerprefs.txt";
        static Dictionary<string, object> values;
        static bool dirty;

        static Dictionary<string, object> Values
        {
            get
            {
                if (values != null) return values;
                values = new Dictionary<string, object>();
                if (System.IO.File.Exists(File))
                    foreach (string line in System.IO.File.ReadAllLines(File))
                    {
                        string[] p = line.Split('\t');
                        if (p.Length < 3) continue;
                        string v = string.Join("\t", p.Skip(2));
                        values[p[1]] = p[0] == "i" ? int.Parse(v, CultureInfo.InvariantCulture)
                            : p[0] == "f" ? float.Parse(v, CultureInfo.InvariantCulture) : (object)v;
                    }
                return values;
            }
        }

        static void Set(string key, object value) { Values[key] = value; dirty = true; }
        public static void SetInt(string key, int value) { Set(key, value); }
        public static void SetFloat(string key, float value) { Set(key, value); }
        public static void SetString(string key, string value) { Set(key, value); }
        public static int GetInt(string key, int defaultValue = 0) { return Values.TryGetValue(key, out object v) && v is int i ? i : defaultValue; }
        public static float GetFloat(string key, float defaultValue = 0) { return Values.TryGetValue(key, out object v) && v is float f ? f : defaultValue; }
        public static string GetString(string key, string defaultValue = "") { return Values.TryGetValue(key, out object v) && v is string s ? s : defaultValue; }
        public static bool HasKey(string key) { return Values.ContainsKey(key); }
        public static void DeleteAll() { Values.Clear(); dirty = true; Save(); }
        public static IEnumerable<KeyValuePair<string, object>> All { get { return Values.OrderBy(kv => kv.Key, StringComparer.Ordinal); } }

        public static void Save()
        {
            System.IO.File.WriteAllLines(File, Values.Select(kv =>
                (kv.Value is int ? "i" : kv.Value is float ? "f" : "s") + "\t" + kv.Key + "\t" + Convert.ToString(kv.Value, CultureInfo.InvariantCulture)));
            dirty = false;
        }
        internal static void Flush() { if (dirty) Save(); }
    }

    /// <summary>
    /// isDone is always true here, whereas Unity's stays false until the load has finished.
    /// </summary>
    public class AsyncOperation : YieldInstruction { public bool isDone { get { return true; } } }

    public static class Application
    {
        public static int loadedLevel { get; internal set; } = -1;
        public static string loadedLevelName { get; internal set; }
        public static void LoadLevel(int index) { Engine.RequestLoad(index); }
        public static void LoadLevel(string name) { Engine.RequestLoad(name); }
        public static AsyncOperation LoadLevelAsync(int index) { Engine.RequestLoad(index); return new AsyncOperation(); }
        public static AsyncOperation LoadLevelAsync(string name) { Engine.RequestLoad(name); return new AsyncOperation(); }
        public static void OpenURL(string url) { Engine.Notify("url " + url); }
        public static void Quit() { Engine.Notify("quit"); Engine.QuitRequested = true; }
    }

    public static class Screen
    {
        /// <summary>
        /// Fixed values the host may overwrite, whereas Unity reports the real window size.
        /// </summary>
        public static int width = 1280;
        public static int height = 720;
    }

    public static class Debug
    {
        public static void Log(object message) { Console.Error.WriteLine(message); }
        /// <summary>
        /// Draws nothing here; Unity draws the line in the scene view.
        /// </summary>
        public static void DrawLine(Vector3 start, Vector3 end) { }
    }

    public static class Random
    {
        static System.Random random = new System.Random();
        public static void InitState(int seed) { random = new System.Random(seed); }
        /// <summary>Whole numbers: the upper bound is excluded (and min is returned when max is not above it).</summary>
        public static int Range(int min, int max) { return max <= min ? min : random.Next(min, max); }
        /// <summary>
        /// The upper bound is never returned here, whereas Unity's float Range includes max.
        /// </summary>
        public static float Range(float min, float max) { return min + (float)random.NextDouble() * (max - min); }
    }

    public class Camera : Behaviour
    {
        public float fieldOfView = 60;
        public float orthographicSize = 5;
        public bool orthographic;
        public int pixelWidth { get { return Screen.width; } }
        public int pixelHeight { get { return Screen.height; } }
        /// <summary>The enabled camera tagged MainCamera on an active object.</summary>
        public static Camera main
        {
            get
            {
                foreach (GameObject go in Engine.Live())
                    if (go.tag == "MainCamera" && go.activeInHierarchy)
                        foreach (Camera c in go.components.OfType<Camera>()) if (c.enabledField && !c.destroyed) return c;
                return null;
            }
        }
    }

    public class AudioClip : Object { }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float pitch = 1;
        public float volume = 1;
        public bool loop;
        public bool isPlaying { get; private set; }
        /// <summary>
        /// No sound plays, and isPlaying stays true until Stop, whereas in Unity it turns false
        /// when a non-looping clip ends.
        /// </summary>
        public void Play() { isPlaying = true; }
        public void Stop() { isPlaying = false; }
    }

    public static class AudioListener { public static bool pause; }

    public class Texture : Object { }
    public class Sprite : Object { }
    public class Material : Object
    {
        public Color color = Color.white;
    }
    public static class RenderSettings { public static Material skybox; }

    public class LineRenderer : Component
    {
        public Material material;
        public Vector3[] positions = new Vector3[2];
        public void SetPosition(int index, Vector3 position) { positions[index] = position; }
        internal override void OnCloned() { positions = (Vector3[])positions.Clone(); }
    }

    public class ParticleSystem : Component
    {
        public int emitted;
        public bool isPlaying;
        public void Emit(int count) { emitted += count; }
        public void Play() { isPlaying = true; }
        public void Stop() { isPlaying = false; }
    }

    public class EllipsoidParticleEmitter : Component
    {
        public int emitted;
        public void Emit(int count) { emitted += count; }
    }

    public class GUIStyleState { public Color textColor = Color.black; }
    public class GUIStyle
    {
        public int fontSize;
        public GUIStyleState normal = new GUIStyleState();
    }

    /// <summary>Keeps the labels the last OnGUI drew, a horizontal group as one line, for the host to print.</summary>
    public static class GUILayout
    {
        internal static readonly List<string> labels = new List<string>();
        static List<string> row;
        public static IReadOnlyList<string> Labels { get { return labels; } }

        public static void Label(string text, GUIStyle style = null) { if (row != null) row.Add(text); else labels.Add(text); }
        public static void BeginArea(Rect screenRect) { }
        public static void EndArea() { }
        public static void BeginVertical() { }
        public static void EndVertical() { }
        public static void BeginHorizontal() { row = new List<string>(); }
        public static void EndHorizontal() { if (row != null) labels.Add(string.Join(" ", row)); row = null; }
    }

    /// <summary>A real HTTP GET; a coroutine that yields it resumes once it is done.</summary>
    public class WWW : YieldInstruction, IDisposable
    {
        static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };
        readonly Task<string> request;
        public string url { get; private set; }

        public WWW(string url)
        {
            this.url = url;
            request = client.GetStringAsync(url);
        }
        internal void Wait() { try { request.Wait(TimeSpan.FromSeconds(10)); } catch (AggregateException) { } }
        public bool isDone { get { return request.IsCompleted; } }
        public string text { get { return request.IsCompletedSuccessfully ? request.Result : ""; } }
        public string error { get { return request.IsFaulted ? request.Exception.InnerException.Message : null; } }
        public static string EscapeURL(string s) { return Uri.EscapeDataString(s); }
        public void Dispose() { }
    }
}
