// Stand-in for the Unity engine: the stand-in's own class, not a Unity API. It is what the host program uses to play
// Unity's part: register scene builders and Resources assets, load a scene, run frames in Unity's order, feed input,
// and read what the engine logged and played.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class UnityHost
    {
        public const float FrameTime = 0.02f;

        static readonly List<GameObject> roots = new List<GameObject>();
        static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        static readonly List<MonoBehaviour> pendingStart = new List<MonoBehaviour>();
        static readonly List<GameObject> pendingAwake = new List<GameObject>();
        static readonly List<Object> destroyQueue = new List<Object>();
        static readonly List<InvokeCall> invokes = new List<InvokeCall>();
        static readonly Dictionary<string, Action> sceneBuilders = new Dictionary<string, Action>();
        internal static readonly Dictionary<string, Object> assets = new Dictionary<string, Object>();
        static readonly Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo>();
        static bool loading;
        static string pendingScene;
        internal static string activeScene = "";

        /// <summary>Where Debug.Log and engine errors go.</summary>
        public static TextWriter Log = Console.Out;
        /// <summary>Every error line logged (exceptions in scripts, missing receivers), for the host and tests.</summary>
        public static readonly List<string> Errors = new List<string>();
        /// <summary>Clips played on the audio device: name and volume.</summary>
        public static readonly List<(string clip, float volume)> Sounds = new List<(string, float)>();
        public static bool QuitRequested;

        class InvokeCall
        {
            public MonoBehaviour target;
            public MethodInfo method;
            public double time;
            public float rate;
        }

        // ---- registration -------------------------------------------------------------------------------------------

        public static void RegisterScene(string name, Action builder) => sceneBuilders[name] = builder;

        public static IEnumerable<string> SceneNames => sceneBuilders.Keys;

        /// <summary>An asset as Resources.Load finds it by name.</summary>
        public static void RegisterAsset(string name, Object asset) => assets[name] = asset;

        /// <summary>A prefab asset: a game object outside the scene that gets no messages; Instantiate clones it into the scene.</summary>
        public static GameObject NewPrefab(string name) => new GameObject(name, true);

        /// <summary>Wires a button's onClick to a method of a script, with an optional argument, as the inspector would.</summary>
        public static void Wire(Events.UnityEvent e, Object target, string method, object argument = null) =>
            e.m_Calls.Add(new Events.PersistentCall { target = target, method = method, argument = argument });

        /// <summary>A click, as the pointer gives it: nothing happens on a button that is inactive or not interactable.</summary>
        public static bool Click(UI.Button button)
        {
            RunStarts();
            if (!button.interactable || !button.isActiveAndEnabled) return false;
            button.onClick.Invoke();
            return true;
        }

        /// <summary>An animation event on the object's Animator clip: at that time it calls the method on the object's scripts.</summary>
        public static void AnimationEvent(GameObject g, float time, string function)
        {
            var a = g.GetComponent<Animator>() ?? g.AddComponent<Animator>();
            a.m_EventTimes.Add(time);
            a.m_EventFunctions.Add(function);
        }

        // ---- scenes -------------------------------------------------------------------------------------------------

        /// <summary>Unloads the current scene and builds the named one at once (Unity's first scene, or a test's start).</summary>
        public static void LoadScene(string name)
        {
            foreach (var g in roots.ToArray()) MarkDestroy(g);
            ProcessDestroys();
            roots.Clear();
            behaviours.Clear();
            pendingStart.Clear();
            invokes.Clear();
            Physics2D.Reset();
            pendingScene = null;
            if (!sceneBuilders.TryGetValue(name, out var builder))
            {
                Error($"Scene '{name}' couldn't be loaded because it has not been added to the build settings");
                return;
            }
            activeScene = name;
            loading = true;
            try { builder(); }
            finally { loading = false; }
            foreach (var g in pendingAwake.ToArray()) if (g.InScene) Awaken(g);
            pendingAwake.Clear();
        }

        internal static void RequestScene(string name) => pendingScene = name;

        internal static void AddRoot(GameObject g) { if (!roots.Contains(g)) roots.Add(g); }
        internal static void RemoveRoot(GameObject g) => roots.Remove(g);

        /// <summary>Every live game object of the scene, parents before children.</summary>
        public static IEnumerable<GameObject> SceneObjects()
        {
            var stack = new Stack<Transform>();
            for (int i = roots.Count - 1; i >= 0; i--) stack.Push(roots[i].transform);
            while (stack.Count > 0)
            {
                var t = stack.Pop();
                if (t.gameObject.m_Destroyed) continue;
                yield return t.gameObject;
                for (int i = t.m_Children.Count - 1; i >= 0; i--) stack.Push(t.m_Children[i]);
            }
        }

        // ---- lifecycle ----------------------------------------------------------------------------------------------

        internal static void Awaken(GameObject g)
        {
            if (!g.InScene || !g.activeInHierarchy) return;
            if (loading) { if (!pendingAwake.Contains(g)) pendingAwake.Add(g); return; }
            foreach (var c in g.m_Components.ToArray())
            {
                if (!(c is MonoBehaviour mb) || mb.m_Awoken || mb.m_Destroyed) continue;
                mb.m_Awoken = true;
                behaviours.Add(mb);
                pendingStart.Add(mb);
                Call(mb, "Awake");
            }
            foreach (var child in g.transform.m_Children.ToArray()) Awaken(child.gameObject);
        }

        /// <summary>One frame: Start, FixedUpdate and the physics step, Update, due invokes, LateUpdate, destroys, scene change.</summary>
        public static void Frame()
        {
            Time.time += FrameTime;
            RunStarts();
            Each("FixedUpdate");
            Physics2D.Step();
            RunStarts();
            Each("Update");
            foreach (var a in SceneObjects().Where(g => g.activeInHierarchy).SelectMany(g => g.GetComponents<Animator>()).ToList())
                if (a.isActiveAndEnabled) a.Tick();
            RunInvokes();
            Each("LateUpdate");
            ProcessDestroys();
            if (pendingScene != null) LoadScene(pendingScene);
            PlayerPrefs.Flush();
            Input.EndFrame();
        }

        /// <summary>Runs frames for the given seconds of engine time.</summary>
        public static void Run(float seconds)
        {
            int frames = (int)Math.Round(seconds / FrameTime);
            for (int i = 0; i < frames && !QuitRequested; i++) Frame();
        }

        static void RunStarts()
        {
            while (true)
            {
                var ready = pendingStart.Where(m => m.isActiveAndEnabled).ToList();
                if (ready.Count == 0) return;
                foreach (var m in ready)
                {
                    pendingStart.Remove(m);
                    if (m.m_Started || !m.isActiveAndEnabled) continue;
                    m.m_Started = true;
                    Call(m, "Start");
                }
            }
        }

        static void Each(string message)
        {
            foreach (var m in behaviours.ToArray())
                if (m.m_Started && m.isActiveAndEnabled) Call(m, message);
        }

        internal static void AddInvoke(MonoBehaviour target, string name, float time, float rate)
        {
            var mi = Find(target.GetType(), name, 0);
            if (mi == null)
            {
                Error($"Trying to Invoke method: {target.GetType().Name}.{name} couldn't be called.");
                return;
            }
            invokes.Add(new InvokeCall { target = target, method = mi, time = Time.time + Math.Max(0, time), rate = rate });
        }

        static void RunInvokes()
        {
            foreach (var c in invokes.ToArray())
            {
                if (c.target.m_Destroyed) { invokes.Remove(c); continue; }
                if (c.time > Time.time + 1e-6) continue;
                if (c.rate > 0) c.time += c.rate; else invokes.Remove(c);
                if (c.target.gameObject.activeInHierarchy) Invoke(c.target, c.method, null);
            }
        }

        internal static void MarkDestroy(Object o)
        {
            if (!destroyQueue.Contains(o)) destroyQueue.Add(o);
        }

        static void ProcessDestroys()
        {
            while (destroyQueue.Count > 0)
            {
                var batch = destroyQueue.ToArray();
                destroyQueue.Clear();
                var dead = new List<Object>();
                foreach (var o in batch)
                {
                    if (o.m_Destroyed) continue;
                    if (o is GameObject g)
                    {
                        foreach (var t in Hierarchy(g.transform))
                        {
                            dead.Add(t.gameObject);
                            dead.AddRange(t.gameObject.m_Components);
                        }
                        if (g.transform.m_Parent != null) g.transform.m_Parent.m_Children.Remove(g.transform);
                        else roots.Remove(g);
                    }
                    else if (o is Component c && !(c is Transform))
                    {
                        dead.Add(c);
                        c.gameObject.m_Components.Remove(c);
                    }
                    else dead.Add(o);
                }
                foreach (var o in dead)
                    if (o is MonoBehaviour mb && mb.m_Awoken && !mb.m_Destroyed) Call(mb, "OnDestroy");
                foreach (var o in dead)
                {
                    o.m_Destroyed = true;
                    if (o is MonoBehaviour mb) { behaviours.Remove(mb); pendingStart.Remove(mb); }
                }
            }
        }

        static IEnumerable<Transform> Hierarchy(Transform t)
        {
            yield return t;
            foreach (var c in t.m_Children.ToArray())
                foreach (var d in Hierarchy(c)) yield return d;
        }

        // ---- messages -----------------------------------------------------------------------------------------------

        static MethodInfo Find(Type type, string name, int args)
        {
            var key = (type, name, args);
            if (methods.TryGetValue(key, out var mi)) return mi;
            for (var t = type; t != null && mi == null; t = t.BaseType)
                mi = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                      .FirstOrDefault(m => m.Name == name && m.GetParameters().Length == args);
            return methods[key] = mi;
        }

        static void Call(MonoBehaviour target, string name)
        {
            var mi = Find(target.GetType(), name, 0);
            if (mi != null) Invoke(target, mi, null);
        }

        /// <summary>Calls a script's method by name, as the engine calls messages: an exception is logged and the frame goes on.</summary>
        internal static object Invoke(Object target, MethodInfo mi, object[] args)
        {
            try { return mi.Invoke(target, args); }
            catch (TargetInvocationException e) { Exception(e.InnerException ?? e); }
            catch (ArgumentException e) { Exception(e); }
            return null;
        }

        internal static void SendMessage(GameObject g, string name, object value, bool withValue)
        {
            bool received = false;
            foreach (var c in g.m_Components.ToArray())
            {
                if (!(c is MonoBehaviour mb) || mb.m_Destroyed) continue;
                var mi = withValue ? Find(c.GetType(), name, 1) ?? Find(c.GetType(), name, 0) : Find(c.GetType(), name, 0);
                if (mi == null) continue;
                received = true;
                Invoke(mb, mi, mi.GetParameters().Length == 1 ? new[] { value } : null);
            }
            if (!received) Error($"SendMessage {name} has no receiver!");
        }

        internal static void Trigger(GameObject g, string message, Collider2D other)
        {
            if (!g.InScene || !g.activeInHierarchy) return;
            foreach (var c in g.m_Components.ToArray())
            {
                if (!(c is MonoBehaviour mb) || !mb.isActiveAndEnabled) continue;
                var mi = Find(c.GetType(), message, 1);
                if (mi != null) Invoke(mb, mi, new object[] { other });
            }
        }

        // ---- log ----------------------------------------------------------------------------------------------------

        static readonly HashSet<string> logged = new HashSet<string>();

        // each distinct error line is printed once, as the engine's console collapses repeats; all are kept in Errors
        internal static void Error(string line)
        {
            Errors.Add(line);
            if (logged.Add(line)) Log.WriteLine(line);
        }

        static void Exception(Exception e)
        {
            var at = e.StackTrace?.Split('\n').Select(l => l.Trim()).FirstOrDefault(l => l.Length > 0) ?? "";
            Error($"{e.GetType().Name}: {e.Message} {at}");
        }

        // ---- input --------------------------------------------------------------------------------------------------

        /// <summary>A key goes down in the next frame and up in the frame after.</summary>
        public static void PressKey(KeyCode key) => Input.Press(key);

        /// <summary>A mouse button goes down in the next frame.</summary>
        public static void PressMouse(int button) => Input.PressMouse(button);

        /// <summary>The mouse pointer, in world units (the camera maps screen to world one to one).</summary>
        public static void MoveMouse(float x, float y) => Input.mousePosition = new Vector3(x, y, 0);

        // ---- player prefs -------------------------------------------------------------------------------------------

        /// <summary>The file PlayerPrefs are kept in; read again when it changes.</summary>
        public static string PrefsPath { get => PlayerPrefs.path; set { PlayerPrefs.path = value; PlayerPrefs.Reload(); } }
    }
}
