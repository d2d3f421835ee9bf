// Stand-in for the Unity engine's player loop and scene loading, with the host's side of it
// (Register, Load, Step, Run), and for Time, Input, Application, Resources and PlayerPrefs.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        /// <summary>Each frame is a sixtieth of a second.</summary>
        public const float frame = 1f / 60;
        public static string scene;
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<GameObject> doomed = new List<GameObject>();
        internal static readonly List<Timer> timers = new List<Timer>();
        internal static string pending;
        static bool loading;
        static readonly Dictionary<string, Action> builders = new Dictionary<string, Action>();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

        internal class Timer
        {
            public MonoBehaviour owner;
            public string method;
            public float wait;
            public IEnumerator routine;

            public bool Resume()
            {
                if (routine == null || !routine.MoveNext()) return false;
                wait = routine.Current is WaitForSeconds w ? w.seconds : 0;
                return true;
            }
        }

        public static void Register(string sceneName, Action build) => builders[sceneName] = build;

        /// <summary>Replaces the scene by what its builder makes; statics survive.</summary>
        public static void Load(string sceneName)
        {
            objects.ForEach(o => o.destroyed = true);
            objects.Clear();
            timers.Clear();
            scene = sceneName;
            loading = true;
            builders[sceneName]();
            loading = false;
            foreach (GameObject root in objects.Where(o => o.transform.parent == null).ToArray())
                Activate(root);
        }

        public static void Run(float seconds)
        {
            for (int i = (int)Math.Round(seconds / frame); i > 0; i--)
                Step();
        }

        public static void Step()
        {
            Physics2D.Step(frame * Time.timeScale);
            MonoBehaviour[] scripts = Object.FindObjectsOfType<MonoBehaviour>();
            foreach (MonoBehaviour m in scripts.Where(m => m.enabled && !m.started && m.gameObject.activeInHierarchy))
            {
                m.started = true;
                Call(m, "Start", null);
            }
            foreach (MonoBehaviour m in scripts.Where(m => m.enabled && m.gameObject.activeInHierarchy))
                Call(m, "Update", null);
            Input.down.Clear();
            Input.up.Clear();
            foreach (Timer t in timers.ToArray())
            {
                if (!timers.Contains(t)) continue;
                if (t.owner.gameObject.destroyed || (t.routine != null && !t.owner.gameObject.activeInHierarchy))
                {
                    timers.Remove(t);
                    continue;
                }
                if ((t.wait -= frame * Time.timeScale) > 0) continue;
                if (t.routine == null)
                {
                    timers.Remove(t);
                    Call(t.owner, t.method, null);
                }
                else if (!t.Resume())
                    timers.Remove(t);
            }
            foreach (Animator a in Object.FindObjectsOfType<Animator>().Where(a => a.enabled))
                a.Step(frame * (a.updateMode == AnimatorUpdateMode.UnscaledTime ? 1 : Time.timeScale));
            Camera main = Camera.main;
            foreach (Renderer r in Object.FindObjectsOfType<Renderer>().Where(r => main != null))
            {
                bool visible = r.visible;
                r.visible = main.Sees(r.transform.position);
                if (visible && !r.visible)
                    Send(r.gameObject, "OnBecameInvisible", null);
            }
            foreach (GameObject o in doomed)
                Doom(o);
            doomed.Clear();
            objects.RemoveAll(o => o.destroyed);
            if (pending != null)
            {
                string next = pending;
                pending = null;
                Load(next);
            }
        }

        static void Doom(GameObject o)
        {
            o.destroyed = true;
            o.transform.parent = null;
            foreach (Transform child in o.transform.children.ToArray())
                Doom(child.gameObject);
        }

        /// <summary>Awake (once) and OnEnable on each component of the hierarchy now active.</summary>
        internal static void Activate(GameObject o)
        {
            if (loading || !o.activeInHierarchy) return;
            foreach (Component c in o.components.ToArray())
                Enable(c);
            foreach (Transform child in o.transform.children.ToArray())
                Activate(child.gameObject);
        }

        internal static void Enable(Component c)
        {
            if (loading || !c.gameObject.activeInHierarchy) return;
            if (c is MonoBehaviour m)
            {
                if (!m.awoken)
                {
                    m.awoken = true;
                    Call(m, "Awake", null);
                }
                if (m.enabled) Call(m, "OnEnable", null);
            }
            c.OnEnabled();
        }

        /// <summary>Sends a message by name to every script of the object, as the engine does.</summary>
        internal static bool Send(GameObject o, string method, object argument)
        {
            MonoBehaviour[] receivers = o.components.OfType<MonoBehaviour>().Where(m => Find(m.GetType(), method) != null).ToArray();
            foreach (MonoBehaviour m in receivers)
                Call(m, method, argument);
            return receivers.Length > 0;
        }

        internal static object Call(MonoBehaviour m, string method, object argument)
        {
            MethodInfo info = Find(m.GetType(), method);
            object[] arguments = info?.GetParameters().Length == 1 ? new[] { argument } : null;
            return info?.Invoke(m, BindingFlags.DoNotWrapExceptions, null, arguments, null);
        }

        /// <summary>Private methods of base classes count too.</summary>
        static MethodInfo Find(Type type, string method)
        {
            if (methods.TryGetValue((type, method), out MethodInfo info)) return info;
            for (Type t = type; info == null && t != typeof(MonoBehaviour); t = t.BaseType)
                info = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(mi => mi.Name == method && mi.GetParameters().Length <= 1);
            return methods[(type, method)] = info;
        }
    }

    public static class Time
    {
        public static float timeScale = 1;
        /// <summary>
        /// Unity measures and smooths the real frame time; here it is always one sixtieth of a
        /// second times timeScale, e.g. about 0.0083 at a timeScale of 0.5.
        /// </summary>
        public static float smoothDeltaTime => Engine.frame * timeScale;
    }

    /// <summary>
    /// Only these five keys exist here; Unity's KeyCode has many more, with other numeric values.
    /// </summary>
    public enum KeyCode { LeftArrow, RightArrow, UpArrow, Space, Z }

    public static class Input
    {
        static readonly HashSet<KeyCode> held = new HashSet<KeyCode>();
        internal static readonly HashSet<KeyCode> down = new HashSet<KeyCode>(), up = new HashSet<KeyCode>();

        public static bool GetKey(KeyCode key) => held.Contains(key);
        public static bool GetKeyDown(KeyCode key) => down.Contains(key);
        public static bool GetKeyUp(KeyCode key) => up.Contains(key);

        /// <summary>Host's part: the key goes down before the next frame.</summary>
        public static void Press(KeyCode key)
        {
            if (held.Add(key)) down.Add(key);
        }

        public static void Release(KeyCode key)
        {
            if (held.Remove(key)) up.Add(key);
        }
    }

    public enum RuntimePlatform { Android }

    public static class Application
    {
        /// <summary>The game runs on phones: the stand-in says Android.</summary>
        public static RuntimePlatform platform => RuntimePlatform.Android;

        /// <summary>The scene is replaced at the end of the frame.</summary>
        public static void LoadLevel(string name) => Engine.pending = name;

        /// <summary>
        /// Unity opens the address in a browser; this only prints it.
        /// </summary>
        public static void OpenURL(string url) => Console.WriteLine("[url] " + url);
    }

    public class TextAsset : Object
    {
        readonly string text;

        internal TextAsset(string text) { this.text = text; }

        public override string ToString() => text;
    }

    public static class Resources
    {
        /// <summary>Reads Resources/{path}.txt beside the program; null where there is none.</summary>
        public static Object Load(string path)
        {
            string file = Path.Combine(AppContext.BaseDirectory, "Resources", path + ".txt");
            return File.Exists(file) ? new TextAsset(File.ReadAllText(file)) : null;
        }
    }

    public static class PlayerPrefs
    {
        /// <summary>
        /// The values live only in memory and are lost when the program ends, whereas Unity's
        /// PlayerPrefs are saved on the device.
        /// </summary>
        static readonly Dictionary<string, int> values = new Dictionary<string, int>();

        public static int GetInt(string key) => values.TryGetValue(key, out int value) ? value : 0;
        public static void SetInt(string key, int value) => values[key] = value;
    }
}
