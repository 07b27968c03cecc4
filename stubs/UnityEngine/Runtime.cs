// Stand-in for the Unity engine (UnityEngine.dll): time, log, input, camera, PlayerPrefs, Resources, scenes, rendering
// and audio components. Rendering and audio are devices: nothing is drawn or heard; a played clip is recorded in
// UnityHost.Sounds.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public static class Time
    {
        /// <summary>
        /// Every frame lasts a fixed 0.02 seconds here, unlike Unity, where deltaTime is the
        /// measured length of the last frame.
        /// </summary>
        public static float deltaTime => UnityHost.FrameTime;
        /// <summary>
        /// Time.time is internal here, so scripts cannot read it, unlike Unity's public Time.time.
        /// </summary>
        internal static double time;
    }

    public static class Debug
    {
        public static void Log(object message) => UnityHost.Log.WriteLine(message);
    }

    public static class Application
    {
        public static void Quit() => UnityHost.QuitRequested = true;
    }

    /// <summary>
    /// Only a few keys exist here, and their numeric values differ from Unity's KeyCode values.
    /// </summary>
    public enum KeyCode { None, Return, Escape, Space, A, D, E, H, I, J, K, Q, S, U, W, Y }

    public static class Input
    {
        static readonly HashSet<KeyCode> down = new HashSet<KeyCode>(), up = new HashSet<KeyCode>();
        static readonly HashSet<int> mouse = new HashSet<int>();

        public static Vector3 mousePosition { get; internal set; }
        public static bool GetKeyDown(KeyCode key) => down.Contains(key);
        public static bool GetKeyUp(KeyCode key) => up.Contains(key);
        public static bool GetMouseButtonDown(int button) => mouse.Contains(button);

        internal static void Press(KeyCode key) => down.Add(key);
        internal static void PressMouse(int button) => mouse.Add(button);

        // a key that went down in this frame goes up in the next
        internal static void EndFrame()
        {
            up.Clear();
            up.UnionWith(down);
            down.Clear();
            mouse.Clear();
        }
    }

    public class Camera : Behaviour
    {
        public static Camera main =>
            GameObject.FindGameObjectsWithTag("MainCamera").Select(g => g.GetComponent<Camera>()).FirstOrDefault(c => c != null);

        // screen and world are mapped one to one
        public Vector3 ScreenToWorldPoint(Vector3 position) => position;
    }

    public static class PlayerPrefs
    {
        /// <summary>
        /// Prefs live in a tab-separated text file here, unlike Unity, which keeps them in a
        /// platform store such as the Windows registry.
        /// </summary>
        internal static string path = Environment.GetEnvironmentVariable("PVZ_PLAYERPREFS") ??
            Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".pvz", "PlayerPrefs.txt");
        static Dictionary<string, string> values;
        static bool dirty;

        static Dictionary<string, string> Values
        {
            get
            {
                if (values != null) return values;
                values = new Dictionary<string, string>();
                if (File.Exists(path))
                    foreach (var line in File.ReadAllLines(path))
                    {
                        int tab = line.IndexOf('\t');
                        if (tab > 0) values[Unescape(line.Substring(0, tab))] = Unescape(line.Substring(tab + 1));
                    }
                return values;
            }
        }

        static string Escape(string s) => s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n");
        static string Unescape(string s) => s.Replace("\\n", "\n").Replace("\\t", "\t").Replace("\\\\", "\\");

        internal static void Reload() { values = null; dirty = false; }

        internal static void Flush()
        {
            if (!dirty) return;
            dirty = false;
            Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(path)));
            File.WriteAllLines(path, Values.Select(kv => Escape(kv.Key) + "\t" + Escape(kv.Value)));
        }

        static void Set(string key, string value)
        {
            if (Values.TryGetValue(key, out var old) && old == value) return;
            Values[key] = value;
            dirty = true;
        }

        static string Get(string key) => Values.TryGetValue(key, out var v) ? v : null;

        public static void SetInt(string key, int value) => Set(key, value.ToString());
        public static void SetFloat(string key, float value) => Set(key, value.ToString("R", System.Globalization.CultureInfo.InvariantCulture));
        public static void SetString(string key, string value) => Set(key, value ?? "");
        public static int GetInt(string key, int defaultValue = 0) => int.TryParse(Get(key), out var v) ? v : defaultValue;
        public static float GetFloat(string key, float defaultValue = 0) =>
            float.TryParse(Get(key), System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out var v) ? v : defaultValue;
        public static string GetString(string key, string defaultValue = "") => Get(key) ?? defaultValue;

        public static void DeleteKey(string key)
        {
            if (Values.Remove(key)) dirty = true;
        }
    }

    public static class Resources
    {
        public static T Load<T>(string path) where T : Object =>
            UnityHost.assets.TryGetValue(path, out var o) ? o as T ?? (o as GameObject)?.GetComponent<T>() : null;
    }

    public class Sprite : Object { }

    public class Material : Object
    {
        public Color color { get; set; } = Color.white;
    }

    public class Renderer : Component
    {
        [SerializeField] int m_SortingOrder;
        Material m_Material;

        public int sortingOrder { get => m_SortingOrder; set => m_SortingOrder = value; }
        public Material material => m_Material ??= new Material();
    }

    public class MeshRenderer : Renderer { }

    public class SpriteRenderer : Renderer
    {
        [SerializeField] Sprite m_Sprite;
        [SerializeField] Color m_Color = Color.white;

        public Sprite sprite { get => m_Sprite; set => m_Sprite = value; }
        public Color color { get => m_Color; set => m_Color = value; }
    }

    // Unity's Animator, as far as the game uses it: one clip played once, whose animation events call a method by name
    // on every script of its object (the shovel's sprite animation ends by calling 动画结束).
    public class Animator : Behaviour
    {
        [SerializeField] internal List<float> m_EventTimes = new List<float>();
        [SerializeField] internal List<string> m_EventFunctions = new List<string>();
        float m_Time;

        internal void Tick()
        {
            float before = m_Time;
            m_Time += Time.deltaTime;
            for (int i = 0; i < m_EventTimes.Count; i++)
                if (m_EventTimes[i] > before && m_EventTimes[i] <= m_Time) gameObject.SendMessage(m_EventFunctions[i]);
        }
    }

    public class Canvas : Behaviour
    {
        [SerializeField] int m_SortingOrder;
        public int sortingOrder { get => m_SortingOrder; set => m_SortingOrder = value; }
    }

    public class AudioClip : Object
    {
        /// <summary>A blank clip: audio is a device this stand-in does not have.</summary>
        public AudioClip(string name) { this.name = name; }
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1;

        public void Play()
        {
            if (clip != null) UnityHost.Sounds.Add((clip.name, volume));
        }
        /// <summary>
        /// Stop and Pause do nothing here, unlike Unity, where they halt or pause the source's
        /// playback.
        /// </summary>
        public void Stop() { }
        public void Pause() { }

        public static void PlayClipAtPoint(AudioClip clip, Vector3 position, float volume)
        {
            if (clip != null) UnityHost.Sounds.Add((clip.name, volume));
        }
    }
}

namespace UnityEngine.Rendering
{
    public class SortingGroup : Behaviour
    {
        [SerializeField] int m_SortingOrder;
        public int sortingOrder { get => m_SortingOrder; set => m_SortingOrder = value; }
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
        public static void LoadScene(string sceneName) => UnityHost.RequestScene(sceneName);
        public static Scene GetActiveScene() => new Scene { name = UnityHost.activeScene };
    }
}

// two namespaces the scripts import and use nothing of; a namespace exists only with a type in it
namespace UnityEngine.Audio
{
    public class AudioMixer : Object { }
}

namespace UnityEngine.EventSystems
{
    public class EventSystem : Behaviour { }
}
