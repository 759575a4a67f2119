// Stand-in for the game engine's services: Time, Input, PlayerPrefs (a file under
// persistentDataPath), Application, Screen, Debug, GUI labels, audio (a sound played is printed),
// Camera, RemoteSettings (a JSON file beside the prefs), and the small component types.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;

namespace UnityEngine
{
    public static class Time
    {
        public static float timeScale { get; set; } = 1;
        /// <summary>
        /// A fixed step from Engine scaled by timeScale, not the measured frame time Unity reports.
        /// </summary>
        public static float deltaTime => Engine.Step60 * timeScale;
        public static float unscaledDeltaTime => Engine.Step60;
        public static float time => (float)Engine.scaledTime;
        public static float realtimeSinceStartup => (float)Engine.realTime;
        public static int frameCount => Engine.FrameCount;
    }

    public enum KeyCode { None, Escape }

    public static class Input
    {
        /// <summary>
        /// Only button 0 can read true here; Unity reports the other mouse buttons as well.
        /// </summary>
        public static bool GetMouseButtonDown(int button) => button == 0 && Engine.mouseDown;
        /// <summary>
        /// Escape is the only key this stub reports; Unity reads every KeyCode.
        /// </summary>
        public static bool GetKeyDown(KeyCode key) => key == KeyCode.Escape && Engine.backDown;
    }

    public static class PlayerPrefs
    {
        class Store
        {
            public Dictionary<string, int> ints { get; set; } = new Dictionary<string, int>();
            public Dictionary<string, float> floats { get; set; } = new Dictionary<string, float>();
            public Dictionary<string, string> strings { get; set; } = new Dictionary<string, string>();
        }
        static Store store;
        static string FilePath => Path.Combine(Application.persistentDataPath, "playerprefs.json");
        static Store Data => store ??= File.Exists(FilePath) ? JsonSerializer.Deserialize<Store>(File.ReadAllText(FilePath)) : new Store();

        internal static void Reload() => store = null;
        public static bool HasKey(string key) => Data.ints.ContainsKey(key) || Data.floats.ContainsKey(key) || Data.strings.ContainsKey(key);
        public static int GetInt(string key, int defaultValue = 0) => Data.ints.TryGetValue(key, out int v) ? v : defaultValue;
        public static float GetFloat(string key, float defaultValue = 0) => Data.floats.TryGetValue(key, out float v) ? v : defaultValue;
        public static string GetString(string key, string defaultValue = "") => Data.strings.TryGetValue(key, out string v) ? v : defaultValue;
        public static void SetInt(string key, int value) { DeleteKey(key); Data.ints[key] = value; Save(); }
        public static void SetFloat(string key, float value) { DeleteKey(key); Data.floats[key] = value; Save(); }
        public static void SetString(string key, string value) { DeleteKey(key); Data.strings[key] = value; Save(); }
        public static void DeleteKey(string key) { Data.ints.Remove(key); Data.floats.Remove(key); Data.strings.Remove(key); }
        // Written on every change, so progress survives however the program ends.
        public static void Save()
        {
            Directory.CreateDirectory(Application.persistentDataPath);
            File.WriteAllText(FilePath, JsonSerializer.Serialize(Data));
        }
    }

    public static class Application
    {
        /// <summary>GALAXY_DATA_DIR when set, else a folder in the user's local data.</summary>
        public static string persistentDataPath =>
            Environment.GetEnvironmentVariable("GALAXY_DATA_DIR") is string dir && dir != ""
                ? dir : Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "GalaxyDefender");
        public static int targetFrameRate { get; set; } = -1;
        public static bool isPlaying => true;
        public static void Quit()
        {
            Engine.SendToAll("OnApplicationQuit");
            Debug.Log("[app] quit");
            // Calls OnApplicationQuit and raises a flag for Engine; the process is not stopped
            // here, unlike a Unity player build.
            Engine.QuitRequested = true;
        }
        // The device's browser or store is not here: the address is printed.
        public static void OpenURL(string url) => Debug.Log("[url] " + url);
    }

    public static class QualitySettings
    {
        public static int vSyncCount { get; set; } = 1;
    }

    public static class Screen
    {
        /// <summary>
        /// A fixed portrait size, where Unity reports the actual window or display.
        /// </summary>
        public static int width => 1080;
        public static int height => 1920;
    }

    public static class SystemInfo
    {
        /// <summary>
        /// The machine name stands in for the device identifier Unity generates.
        /// </summary>
        public static string deviceUniqueIdentifier => Environment.MachineName;
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
        public static void LogError(object message) => Console.WriteLine("[error] " + message);
    }

    public enum TextAnchor { UpperLeft }

    public class GUIStyleState { public Color textColor; }

    public class GUIStyle
    {
        public TextAnchor alignment;
        public int fontSize;
        public GUIStyleState normal = new GUIStyleState();
    }

    public static class GUI
    {
        // Nothing is drawn; the label is kept for the host's screen print.
        public static void Label(Rect position, string text, GUIStyle style = null) => Engine.Labels.Add(text);
    }

    /// <summary>Art is not here: a sprite or a clip is a named placeholder.</summary>
    public class Sprite : Object
    {
        public Vector2 size;
        public Sprite(string name, float width = 100, float height = 100) { this.name = name; size = new Vector2(width, height); }
    }

    public class AudioClip : Object
    {
        public AudioClip(string name) { this.name = name; }
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool loop;
        public bool isPlaying { get; private set; }
        public void Play() { isPlaying = true; Debug.Log("[sound] play " + clip?.name); }
        public void Stop() { if (isPlaying) Debug.Log("[sound] stop " + clip?.name); isPlaying = false; }
        public void PlayOneShot(AudioClip oneShot) => Debug.Log("[sound] " + oneShot?.name);
    }

    public class BoxCollider2D : Behaviour { }

    /// <summary>No animation plays; the last trigger is kept.</summary>
    public class Animator : Behaviour
    {
        public string lastTrigger;
        public void SetTrigger(string name) => lastTrigger = name;
    }

    /// <summary>An orthographic camera at the origin, 10 units high, 9:16.</summary>
    public class Camera : Behaviour
    {
        public float orthographicSize = 5;
        public float aspect = 9f / 16f;
        static Camera fallback;
        /// <summary>
        /// Any camera found counts here, and if there is none one is created; Unity picks the
        /// camera tagged MainCamera and gives null when there is none.
        /// </summary>
        public static Camera main => FindObjectOfType<Camera>() ?? (fallback ??= new GameObject("Main Camera").AddComponent<Camera>());
        public Vector3 WorldToViewportPoint(Vector3 p)
        {
            Vector3 c = transform.position;
            return new Vector3((p.x - c.x) / (2 * orthographicSize * aspect) + 0.5f, (p.y - c.y) / (2 * orthographicSize) + 0.5f, p.z);
        }
        public Vector3 ViewportToWorldPoint(Vector3 v)
        {
            Vector3 c = transform.position;
            return new Vector3((v.x - 0.5f) * 2 * orthographicSize * aspect + c.x, (v.y - 0.5f) * 2 * orthographicSize + c.y, v.z);
        }
    }

    /// <summary>The online settings service: values come from remote_settings.json beside the prefs.</summary>
    public static class RemoteSettings
    {
        public delegate void UpdatedEventHandler();
        public static event UpdatedEventHandler Updated;
        internal static Dictionary<string, JsonElement> values = new Dictionary<string, JsonElement>();

        internal static void Fetch()
        {
            string path = Path.Combine(Application.persistentDataPath, "remote_settings.json");
            values = File.Exists(path) ? JsonSerializer.Deserialize<Dictionary<string, JsonElement>>(File.ReadAllText(path)) : new Dictionary<string, JsonElement>();
            Updated?.Invoke();
        }
        public static int GetInt(string key, int defaultValue = 0) => values.TryGetValue(key, out JsonElement v) ? v.GetInt32() : defaultValue;
    }

    [AttributeUsage(AttributeTargets.Field)] public class SerializeField : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public class HeaderAttribute : Attribute { public HeaderAttribute(string header) { } }
    [AttributeUsage(AttributeTargets.Field)] public class RangeAttribute : Attribute { public RangeAttribute(float min, float max) { } }

    /// <summary>Disposables tied to an object's life (AddTo a component).</summary>
    internal static class Disposables
    {
        static readonly Dictionary<Object, List<IDisposable>> byOwner = new Dictionary<Object, List<IDisposable>>();
        internal static void Add(Object owner, IDisposable d)
        {
            if (!byOwner.TryGetValue(owner, out List<IDisposable> list)) byOwner[owner] = list = new List<IDisposable>();
            list.Add(d);
        }
        internal static void Dispose(Object owner)
        {
            foreach (Object o in byOwner.Keys.Where(k => k == owner || k is Component c && c.gameObject.destroyed).ToList())
            {
                foreach (IDisposable d in byOwner[o]) d.Dispose();
                byOwner.Remove(o);
            }
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name { get; internal set; }
    }

    public static class SceneManager
    {
        // Takes effect at the end of the frame.
        public static void LoadScene(string sceneName) => Engine.SceneLoadRequested(sceneName);
        public static Scene GetActiveScene() => new Scene { name = Engine.ActiveScene };
    }
}

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    [Serializable]
    public class UnityEvent
    {
        readonly List<UnityAction> listeners = new List<UnityAction>();
        public void AddListener(UnityAction call) => listeners.Add(call);
        public void Invoke() { foreach (UnityAction a in listeners.ToArray()) a(); }
    }
}

namespace UnityEngine.UI
{
    public class Graphic : Behaviour
    {
        public Color color = Color.white;
        public RectTransform rectTransform => transform as RectTransform;
    }

    public class Text : Graphic
    {
        public string text = "";
    }

    public class Image : Graphic
    {
        public Sprite sprite;
        public float fillAmount = 1;
        public void SetNativeSize() { if (rectTransform != null && sprite != null) rectTransform.sizeDelta = sprite.size; }
    }

    public class InputField : Behaviour
    {
        public string text = "";
        // What the player's typing leaves in the field.
        public void SetTextWithoutNotify(string input) => text = input;
    }
}
