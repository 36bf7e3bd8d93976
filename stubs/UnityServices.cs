/*
 * Plain stand-in of the Unity engine's services and built-in components (time, input, camera, 2D
 * colliders, renderers, particles, audio, resources, player prefs, the Android bridge) for running
 * the game's scripts without Unity. Nothing renders or sounds: each keeps the state that the host's
 * show command prints, and sounds, URLs and Android calls print a line.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;

namespace UnityEngine
{
    public static class Time
    {
        public static float deltaTime, time, fixedDeltaTime = 0.02f, timeScale = 1f;
        public static int frameCount;
    }

    public static class Debug
    {
        public static void Log(object message) => EngineHost.Print(message?.ToString());
        /// <summary>
        /// Warnings and errors print just like Log, with no level marking, unlike Unity, which tags
        /// each with its level.
        /// </summary>
        public static void LogWarning(object message) => EngineHost.Print(message?.ToString());
        public static void LogError(object message) => EngineHost.Print(message?.ToString());
    }

    public static class Application
    {
        public static bool isEditor => false;
        public static bool isPlaying => true;
        public static void LoadLevel(string name) => EngineHost.QueueLoad(name);
        public static void OpenURL(string url) => EngineHost.Print("[url] " + url);
    }

    public enum ScreenOrientation { Portrait, LandscapeLeft, LandscapeRight }

    public static class Screen
    {
        /// <summary>
        /// Fixed at 1920 by 1080 whatever the display, where Unity reports the real window size.
        /// </summary>
        public static int width => 1920;
        public static int height => 1080;
        public static ScreenOrientation orientation = ScreenOrientation.LandscapeLeft;
    }

    public static class PlayerPrefs
    {
        /// <summary>
        /// Ints only, kept in memory until the process ends or DeleteAll runs, unlike Unity, which
        /// saves them to disk.
        /// </summary>
        static readonly Dictionary<string, int> _ints = new Dictionary<string, int>();
        public static int GetInt(string key, int defaultValue = 0) => _ints.TryGetValue(key, out var v) ? v : defaultValue;
        public static void SetInt(string key, int value) => _ints[key] = value;
        public static void DeleteAll() => _ints.Clear();
    }

    public static class Input
    {
        public static Vector3 mousePosition;
        /// <summary>
        /// Only button 0 is ever reported; any other index always gives false, unlike Unity.
        /// </summary>
        public static bool GetMouseButtonDown(int button) => button == 0 && EngineHost.mouseDown;
        public static bool GetMouseButton(int button) => button == 0 && EngineHost.mouseHeld;
        public static bool GetMouseButtonUp(int button) => button == 0 && EngineHost.mouseUp;
    }

    public class Camera : Behaviour
    {
        public float orthographicSize = 5f;
        public static Camera main
        {
            get
            {
                var go = GameObject.FindGameObjectWithTag("MainCamera");
                return go == null ? null : go.GetComponent<Camera>();
            }
        }
        float PixelsPerUnit => Screen.height / (2 * orthographicSize);

        public Vector3 ScreenToWorldPoint(Vector3 p)
        {
            var c = transform.position;
            return new Vector3(c.x + (p.x - Screen.width / 2f) / PixelsPerUnit, c.y + (p.y - Screen.height / 2f) / PixelsPerUnit, c.z + p.z);
        }
        public Vector3 WorldToScreenPoint(Vector3 p)
        {
            var c = transform.position;
            // The result's z is always 0, where Unity gives the distance from the camera in world
            // units.
            return new Vector3((p.x - c.x) * PixelsPerUnit + Screen.width / 2f, (p.y - c.y) * PixelsPerUnit + Screen.height / 2f, 0);
        }
        internal static Vector2 ScreenToWorld(Vector3 p) => main == null ? new Vector2((p.x - 960) / 108f, (p.y - 540) / 108f) : (Vector2)main.ScreenToWorldPoint(p);
        internal static Vector3 WorldToScreen(Vector2 w) => main == null ? new Vector3(w.x * 108 + 960, w.y * 108 + 540) : main.WorldToScreenPoint(w);
    }

    public class Collider2D : Behaviour
    {
        public bool isTrigger;
        public Vector2 offset;
        internal virtual bool Contains(Vector2 p) => false;
        internal virtual bool Overlaps(Collider2D other) => false;
        internal override string Describe() => "enabled=" + enabled + (isTrigger ? " trigger" : "");
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = Vector2.one;
        (Vector2 min, Vector2 max) Box()
        {
            var s = transform.lossyScale;
            var c = (Vector2)transform.position + new Vector2(offset.x * s.x, offset.y * s.y);
            var half = new Vector2(Math.Abs(size.x * s.x) / 2, Math.Abs(size.y * s.y) / 2);
            return (c - half, c + half);
        }
        internal override bool Contains(Vector2 p)
        {
            var (min, max) = Box();
            return p.x >= min.x && p.x <= max.x && p.y >= min.y && p.y <= max.y;
        }
        internal override bool Overlaps(Collider2D other)
        {
            if (!(other is BoxCollider2D b)) return false;
            var (min, max) = Box();
            var (omin, omax) = b.Box();
            return min.x < omax.x && omin.x < max.x && min.y < omax.y && omin.y < max.y;
        }
    }

    public class Collision2D
    {
        public Collider2D collider { get; }
        public GameObject gameObject => collider.gameObject;
        public Transform transform => collider.transform;
        internal Collision2D(Collider2D other) { collider = other; }
    }

    public static class Physics2D
    {
        internal static IEnumerable<Collider2D> Colliders() =>
            EngineHost.Live().SelectMany(g => g.components.OfType<Collider2D>()).Where(c => c.enabled && !c.destroyed);

        /// <summary>The collider under the point nearest the camera (lowest z), the latest made on a tie.</summary>
        public static Collider2D OverlapPoint(Vector2 point) =>
            Colliders().Reverse().Where(c => c.Contains(point)).OrderBy(c => c.transform.position.z).FirstOrDefault();
    }

    public class Renderer : Behaviour { }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color = Color.white;
        public int sortingOrder;
        internal override string Describe() => $"sprite={sprite?.name} alpha={color.a:0.##} order={sortingOrder} enabled={enabled}";
    }

    public class ParticleSystem : Component
    {
        public bool isPlaying { get; private set; }
        public void Play() => isPlaying = true;
        public void Stop() => isPlaying = false;
        internal override string Describe() => "playing=" + isPlaying;
    }

    public class TextAsset : Object
    {
        public string text { get; internal set; }
    }

    public class Sprite : Object { }

    public class AudioClip : Object
    {
        public float length { get; internal set; }
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool loop, mute, playOnAwake = true;
        public float volume = 1f;
        public bool isPlaying { get; private set; }
        public void Play()
        {
            if (clip == null) return;
            isPlaying = true;
            EngineHost.Print("[audio] " + clip.name + (mute ? " (muted)" : ""));
        }
        public void Stop()
        {
            if (clip != null) EngineHost.Print("[audio] stop " + clip.name);
            isPlaying = false;
        }
        internal override string Describe() => $"clip={clip?.name} playing={isPlaying} loop={loop} mute={mute}";
    }

    public static class Resources
    {
        static readonly Dictionary<string, Object> _cache = new Dictionary<string, Object>();
        static string Root => Path.Combine(AppContext.BaseDirectory, "Resources");

        /// <summary>
        /// Only TextAsset, Sprite and AudioClip get extensions, so Load of any other type finds no
        /// file and gives null, where Unity loads any asset type under a Resources folder.
        /// </summary>
        static string[] Extensions(Type type) =>
            type == typeof(TextAsset) ? new[] { ".txt", ".json" } : type == typeof(Sprite) ? new[] { ".png" } : type == typeof(AudioClip) ? new[] { ".wav" } : new string[0];

        public static T Load<T>(string path) where T : Object
        {
            foreach (var ext in Extensions(typeof(T)))
            {
                var file = Path.Combine(Root, path + ext);
                if (File.Exists(file)) return (T)LoadFile(file);
            }
            return null;
        }

        public static T[] LoadAll<T>(string path) where T : Object
        {
            var dir = Path.Combine(Root, path);
            if (!Directory.Exists(dir)) return new T[0];
            return Directory.GetFiles(dir, "*", SearchOption.AllDirectories).OrderBy(f => f, StringComparer.Ordinal)
                .Where(f => Extensions(typeof(T)).Contains(Path.GetExtension(f))).Select(f => (T)LoadFile(f)).ToArray();
        }

        static Object LoadFile(string file)
        {
            if (_cache.TryGetValue(file, out var cached)) return cached;
            string name = Path.GetFileNameWithoutExtension(file);
            Object asset;
            switch (Path.GetExtension(file))
            {
                case ".png": asset = new Sprite { name = name }; break;
                case ".wav": asset = new AudioClip { name = name, length = WavLength(File.ReadAllBytes(file)) }; break;
                default: asset = new TextAsset { name = name, text = File.ReadAllText(file) }; break;
            }
            return _cache[file] = asset;
        }

        /// <summary>Seconds of sound: the data chunk's size over the format's bytes per second.</summary>
        static float WavLength(byte[] wav)
        {
            int byteRate = BitConverter.ToInt32(wav, 28);
            for (int i = 12; i + 8 <= wav.Length; i += 8 + BitConverter.ToInt32(wav, i + 4))
                if (wav[i] == 'd' && wav[i + 1] == 'a' && wav[i + 2] == 't' && wav[i + 3] == 'a')
                    return BitConverter.ToInt32(wav, i + 4) / (float)byteRate;
            return 0;
        }
    }

    public static class JsonUtility
    {
        public static T FromJson<T>(string json) => JsonSerializer.Deserialize<T>(json, new JsonSerializerOptions { IncludeFields = true });
    }

    /// <summary>
    /// Button draws nothing and ignores position: it returns true whenever its label equals the
    /// host's current label, so several buttons sharing a label are all pressed together.
    /// </summary>
    public static class GUI
    {
        /// <summary>True in the frame in which the host pressed the button with this label.</summary>
        public static bool Button(Rect position, string text) => EngineHost.guiLabel == text;
    }

    public class AndroidJavaObject
    {
        public void Call(string methodName, params object[] args) =>
            EngineHost.Print("[android] " + methodName + "(" + string.Join(", ", args) + ")");
    }

    /// <summary>Stand-in of the phone app's Java side: the activity only prints the calls it gets.</summary>
    public class AndroidJavaClass : AndroidJavaObject
    {
        /// <summary>
        /// The class name is ignored and GetStatic returns a new object whatever the field name,
        /// unlike Unity, which binds to the named Java class and field.
        /// </summary>
        public AndroidJavaClass(string className) { }
        public T GetStatic<T>(string fieldName) where T : class => new AndroidJavaObject() as T;
    }

    public class AsyncOperation : YieldInstruction
    {
        internal string sceneName;
        public bool allowSceneActivation = true;
        public float progress { get; internal set; }
        public bool isDone { get; internal set; }
    }
}
