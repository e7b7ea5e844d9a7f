// Stand-in for UnityEngine's services: Time, Debug, Application, Screen, PlayerPrefs, Resources,
// assets (TextAsset, AudioClip, Sprite, Texture2D, Material, Mesh), AudioSource, renderers,
// ParticleSystem, Animation, Camera, the Android bridge and SceneManagement.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public static class Time
    {
        public static float deltaTime;
        public static float time;
        public static float timeScale = 1;
        public static float fixedDeltaTime = 0.02f;
        internal static void Reset() { deltaTime = 0; time = 0; timeScale = 1; }
    }

    public static class Debug
    {
        /// <summary>
        /// Always false here, unlike Unity, where it is true in the Editor and in development
        /// builds.
        /// </summary>
        public static bool isDebugBuild { get { return false; } }
        public static void Log(object message) { Engine.Print(message == null ? "Null" : message.ToString()); }
        public static void LogWarning(object message) { Engine.Print("Warning: " + message); }
        public static void LogError(object message) { Engine.Print("Error: " + message); }
        public static void LogException(Exception e) { Engine.Print(e.GetType().Name + ": " + e.Message + " " + (e.StackTrace ?? "").Split('\n').FirstOrDefault()?.Trim()); }
    }

    public static class Application
    {
        public static bool isEditor { get { return false; } }
        public static bool isPlaying { get { return true; } }
        public static SystemLanguage systemLanguage { get { return Engine.Language; } }
        /// <summary>
        /// Only prints the URL, where Unity opens it.
        /// </summary>
        public static void OpenURL(string url) { Engine.Print("Application.OpenURL " + url); }
        /// <summary>
        /// Only prints and raises Engine.QuitRequested, where Unity closes the player.
        /// </summary>
        public static void Quit() { Engine.Print("Application.Quit"); Engine.QuitRequested = true; }
    }

    public static class Screen
    {
        /// <summary>
        /// Fixed at 1920x1080 here, unlike Unity, which reports the current window or display size.
        /// </summary>
        public static int width { get { return 1920; } }
        public static int height { get { return 1080; } }
        public static ScreenOrientation orientation = ScreenOrientation.LandscapeLeft;
    }

    public static class PlayerPrefs
    {
        private static readonly SortedDictionary<string, string> _values = new SortedDictionary<string, string>(StringComparer.Ordinal);
        private static string _file;
        /// <summary>Points the prefs at a file (read now, written at every change); null keeps them in memory.</summary>
        public static void UseFile(string file)
        {
            _values.Clear();
            _file = file;
            if (file == null || !File.Exists(file)) { return; }
            foreach (string line in File.ReadAllLines(file))
            {
                int tab = line.IndexOf('\t');
                if (tab > 0) { _values[line.Substring(0, tab)] = line.Substring(tab + 1); }
            }
        }
        private static void Set(string key, string type, string value)
        {
            _values[key] = type + ":" + value;
            // The whole file is rewritten at every set, unlike Unity, which writes prefs to disk
            // on PlayerPrefs.Save or at quit.
            if (_file != null) { File.WriteAllLines(_file, _values.Select(p => p.Key + "\t" + p.Value)); }
        }
        private static string Get(string key, string type)
        {
            return _values.TryGetValue(key, out string v) && v.StartsWith(type + ":") ? v.Substring(type.Length + 1) : null;
        }
        public static void SetInt(string key, int value) { Set(key, "int", value.ToString(CultureInfo.InvariantCulture)); }
        public static void SetFloat(string key, float value) { Set(key, "float", value.ToString("R", CultureInfo.InvariantCulture)); }
        public static int GetInt(string key, int defaultValue = 0) { string v = Get(key, "int"); return v == null ? defaultValue : int.Parse(v, CultureInfo.InvariantCulture); }
        public static float GetFloat(string key, float defaultValue = 0) { string v = Get(key, "float"); return v == null ? defaultValue : float.Parse(v, CultureInfo.InvariantCulture); }
        public static bool HasKey(string key) { return _values.ContainsKey(key); }
        /// <summary>Every pref as "key = value", for the host's prefs command.</summary>
        public static IEnumerable<string> Dump() { return _values.Select(p => p.Key + " = " + p.Value.Substring(p.Value.IndexOf(':') + 1)); }
    }

    public class TextAsset : Object
    {
        public string text;
    }

    public class AudioClip : Object
    {
        public float length;
    }

    public class Texture : Object
    {
        public int width, height;
    }

    public class Texture2D : Texture
    {
        public Texture2D(int width, int height) { this.width = width; this.height = height; }
    }

    public class Sprite : Object
    {
        public Texture2D texture;
        public Rect rect;
        public Vector2 pivot;
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot)
        {
            if (rect.x < 0 || rect.y < 0 || rect.width <= 0 || rect.height <= 0 || rect.x + rect.width > texture.width || rect.y + rect.height > texture.height)
            {
                throw new ArgumentException("Could not create sprite (" + rect.x + ", " + rect.y + ", " + rect.width + ", " + rect.height + ") from a " + texture.width + "x" + texture.height + " texture.");
            }
            return new Sprite { texture = texture, rect = rect, pivot = pivot, name = texture.name };
        }
    }

    public class Material : Object
    {
        public Color color = Color.white;
        public Texture mainTexture;
        public Material() { }
        public Material(Material source) { color = source.color; mainTexture = source.mainTexture; name = source.name; }
    }

    public class Mesh : Object { }

    public static class Resources
    {
        private static readonly Dictionary<string, Object> _cache = new Dictionary<string, Object>();

        public static T Load<T>(string path) where T : Object { return (T)Load(path, typeof(T)); }
        public static Object Load(string path, Type type)
        {
            // The file is found only as .wav, .txt or .png, chosen by the requested type, unlike
            // Unity, which finds an asset by its path whatever its source format.
            string ext = type == typeof(AudioClip) ? ".wav" : type == typeof(TextAsset) ? ".txt" : ".png";
            string key = path + ext + "|" + type.Name;
            if (_cache.TryGetValue(key, out Object cached)) { return cached; }
            string file = Path.Combine(Engine.ResourcesPath, path + ext);
            if (!File.Exists(file)) { return null; }
            Object asset = Read(file, type);
            _cache[key] = asset;
            return asset;
        }
        public static T[] LoadAll<T>(string folder) where T : Object
        {
            string dir = Path.Combine(Engine.ResourcesPath, folder);
            if (!Directory.Exists(dir)) { return new T[0]; }
            return Directory.GetFiles(dir, "*", SearchOption.AllDirectories).OrderBy(f => f, StringComparer.Ordinal)
                .Select(f => Path.GetRelativePath(Engine.ResourcesPath, f))
                .Select(f => Load<T>(Path.ChangeExtension(f, null).Replace('\\', '/')))
                .Where(a => a != null).ToArray();
        }
        private static Object Read(string file, Type type)
        {
            string name = Path.GetFileNameWithoutExtension(file);
            byte[] data = File.ReadAllBytes(file);
            if (type == typeof(TextAsset)) { return new TextAsset { name = name, text = System.Text.Encoding.UTF8.GetString(data) }; }
            if (type == typeof(AudioClip))
            {
                // RIFF header: byte rate at 28; the "data" chunk's size gives the length.
                int byteRate = BitConverter.ToInt32(data, 28);
                int at = 12, size = 0;
                while (at + 8 <= data.Length)
                {
                    string id = System.Text.Encoding.ASCII.GetString(data, at, 4);
                    int chunk = BitConverter.ToInt32(data, at + 4);
                    if (id == "data") { size = chunk; break; }
                    at += 8 + chunk;
                }
                return new AudioClip { name = name, length = byteRate > 0 ? (float)size / byteRate : 0 };
            }
            // PNG header: width and height big-endian at 16 and 20.
            int width = (data[16] << 24) | (data[17] << 16) | (data[18] << 8) | data[19];
            int height = (data[20] << 24) | (data[21] << 16) | (data[22] << 8) | data[23];
            Texture2D texture = new Texture2D(width, height) { name = name };
            if (type == typeof(Texture2D) || type == typeof(Texture)) { return texture; }
            return Sprite.Create(texture, new Rect(0, 0, width, height), new Vector2(0.5f, 0.5f));
        }
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1;
        public bool loop;
        public bool mute;
        public bool playOnAwake = true;
        [NonSerialized] private double _startedAt = -1;

        public bool isPlaying
        {
            get { return _startedAt >= 0 && clip != null && (loop || Engine.RealTime - _startedAt < clip.length); }
        }
        public void Play()
        {
            // Only records the start time and prints a line, and no sound is played, unlike Unity.
            _startedAt = Engine.RealTime;
            string what = clip == null ? "nothing" : clip.name;
            Engine.Print("Audio: " + what + (mute ? " muted" : " volume " + volume.ToString("0.##", CultureInfo.InvariantCulture)));
        }
        public void Stop() { _startedAt = -1; }
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        public int sortingOrder;
        [NonSerialized] private Material _material;
        [NonSerialized] private bool _wasVisible;
        public Material sharedMaterial;
        /// <summary>One material instance per renderer.</summary>
        public Material material
        {
            get { return _material ?? (_material = sharedMaterial == null ? new Material() : new Material(sharedMaterial)); }
            set { _material = value; }
        }
        internal override void AfterClone()
        {
            _material = null;
        }
        internal static void CheckVisibility()
        {
            Camera cam = Camera.main;
            if (cam == null) { return; }
            foreach (Renderer r in Engine.AllObjects().Where(g => g.activeInHierarchy).SelectMany(g => g.GetComponents<Renderer>()).ToList())
            {
                Vector3 p = r.transform.position - cam.transform.position;
                float h = cam.orthographicSize, w = h * Screen.width / Screen.height;
                bool visible = Math.Abs(p.x) <= w && Math.Abs(p.y) <= h;
                // Only OnBecameInvisible is ever sent, never OnBecameVisible, and only the
                // transform's position is tested against the main camera's view, unlike Unity,
                // which uses the renderer's bounds and every camera.
                if (r._wasVisible && !visible) { Engine.SendTo(r.gameObject, "OnBecameInvisible"); }
                r._wasVisible = visible;
            }
        }
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color = Color.white;
    }

    public class MeshRenderer : Renderer { }

    public class ParticleSystem : Component
    {
        public float duration = 1;
        public bool loop;
        public bool playOnAwake = true;
        [NonSerialized] private double _startedAt = -1;
        public bool isPlaying { get { return _startedAt >= 0 && (loop || Time.time - _startedAt < duration); } }
        public void Play() { _startedAt = Time.time; }
        public void Stop() { _startedAt = -1; }
        internal override void EngineAwake() { if (playOnAwake) { Play(); } }
    }

    public class Animation : Behaviour
    {
        /// <summary>
        /// Returns true without playing anything, unlike Unity, which plays the default clip and
        /// returns false when there is none.
        /// </summary>
        public bool Play() { return true; }
    }

    public class Camera : Behaviour
    {
        public bool orthographic = true;
        public float orthographicSize = 5;
        public static Camera main
        {
            get
            {
                GameObject go = GameObject.FindWithTag("MainCamera");
                return go == null ? null : go.GetComponent<Camera>();
            }
        }
        private float HalfWidth { get { return orthographicSize * Screen.width / Screen.height; } }
        /// <summary>
        /// The orthographic formula is used whatever orthographic says, unlike Unity, which
        /// projects through the view frustum for a perspective camera.
        /// </summary>
        public Vector3 ScreenToWorldPoint(Vector3 p)
        {
            Vector3 c = transform.position;
            return new Vector3(c.x + (p.x / Screen.width - 0.5f) * 2 * HalfWidth, c.y + (p.y / Screen.height - 0.5f) * 2 * orthographicSize, c.z + p.z);
        }
        public Vector3 WorldToScreenPoint(Vector3 p)
        {
            Vector3 c = transform.position;
            return new Vector3(((p.x - c.x) / (2 * HalfWidth) + 0.5f) * Screen.width, ((p.y - c.y) / (2 * orthographicSize) + 0.5f) * Screen.height, p.z - c.z);
        }
    }

    /// <summary>The Android bridge: the ad service is not here, so each call is printed.</summary>
    public class AndroidJavaObject
    {
        protected readonly string _className;
        public AndroidJavaObject(string className) { _className = className; }
        public void Call(string method, params object[] args) { Engine.Print("Android: " + _className + "." + method + "()"); }
        public T GetStatic<T>(string field)
        {
            return (T)(object)new AndroidJavaObject(_className + "." + field);
        }
    }
    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className) { }
    }

    public class AsyncOperation : YieldInstruction
    {
        internal string SceneName;
        public bool allowSceneActivation;
        public bool isDone { get; internal set; }
        public float progress { get { return isDone ? 1 : 0.9f; } }
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name;
    }

    public static class SceneManager
    {
        public static void LoadScene(string name) { Engine.RequestLoad(name, false); }
        public static AsyncOperation LoadSceneAsync(string name) { return Engine.RequestLoad(name, true); }
        public static Scene GetActiveScene() { return new Scene { name = Engine.ActiveScene }; }
    }
}
