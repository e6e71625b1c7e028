// Stand-in for the Unity engine (not Unity itself): the frame loop that a host drives, with
// coroutines, Invoke, scene loading, time, input, PlayerPrefs and the log.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    /// <summary>
    /// One frame: Start for new behaviours, FixedUpdate (not while time is frozen), Update, the
    /// coroutines and Invokes that are due, then a pending scene load. An exception in a script is
    /// logged and the loop goes on.
    /// </summary>
    public static class Engine
    {
        internal class Routine
        {
            public MonoBehaviour owner;
            public string name;
            public IEnumerator body;
            public int frame;
            public double due;
            public bool stopped;
        }

        internal static readonly List<GameObject> objects = new List<GameObject>();
        static readonly List<Routine> routines = new List<Routine>();
        static readonly List<(MonoBehaviour owner, string method, double due)> invokes = new List<(MonoBehaviour, string, double)>();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        static double scaledTime;
        static int frame;
        static bool loading;
        internal static string pendingScene;
        internal static AsyncOperation pendingAsync;

        internal static List<Component> Components() => objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components).ToList();

        public static void Frame(float seconds)
        {
            frame++;
            Time.deltaTime = seconds * Time.timeScale;
            scaledTime += Time.deltaTime;
            RunStarts();
            if (Time.timeScale > 0) Call("FixedUpdate");
            Call("Update");
            foreach (var r in routines.ToList())
                if (!r.stopped && frame >= r.frame && scaledTime >= r.due) Step(r);
            foreach (var i in invokes.Where(i => scaledTime >= i.due).ToList())
            {
                invokes.Remove(i);
                Send(i.owner, i.method);
            }
            Input.released.Clear();
            var op = pendingAsync;
            if (op != null && op.progress >= 0.9f && op.allowSceneActivation)
            {
                pendingAsync = null;
                pendingScene = op.scene;
                op.progress = 1;
                op.isDone = true;
            }
            else if (op != null) op.progress = Math.Min(op.progress + 0.3f, 0.9f);
            if (pendingScene != null) Load();
        }

        /// <summary>Replaces the loaded scene's objects with the built scene: Awake and OnEnable for all, then Start.</summary>
        static void Load()
        {
            var name = pendingScene;
            pendingScene = null;
            if (!SceneManager.builders.TryGetValue(name, out var build))
            {
                Debug.Log("Error: scene '" + name + "' is not in the build");
                return;
            }
            foreach (var b in Components().OfType<Behaviour>().Where(b => b.enabled && b.awake)) Send(b, "OnDisable");
            objects.Clear();
            routines.Clear();
            invokes.Clear();
            loading = true;
            build();
            loading = false;
            foreach (var o in objects.ToList()) if (o.activeInHierarchy) Awaken(o);
            RunStarts();
        }

        static void RunStarts()
        {
            foreach (var b in Components().OfType<Behaviour>().Where(b => b.enabled && b.awake && !b.started))
            {
                b.started = true;
                Send(b, "Start");
            }
        }

        static void Call(string message)
        {
            foreach (var b in Components().OfType<Behaviour>())
                if (b.started && b.enabled && b.gameObject.activeInHierarchy) Send(b, message);
        }

        static void Awaken(GameObject o)
        {
            foreach (var c in o.components.ToList())
            {
                if (!c.awake)
                {
                    c.awake = true;
                    Send(c, "Awake");
                }
                if (c is Behaviour b && b.enabled) Send(b, "OnEnable");
            }
        }

        static IEnumerable<GameObject> Tree(GameObject o) =>
            new[] { o }.Concat(Enumerable.Range(0, o.transform.childCount).SelectMany(i => Tree(o.transform.GetChild(i).gameObject)));

        internal static void Activated(GameObject o)
        {
            if (loading) return;
            foreach (var g in Tree(o).Where(g => g.activeInHierarchy).ToList()) Awaken(g);
        }

        /// <summary>Called before an object goes inactive: OnDisable, and its coroutines stop.</summary>
        internal static void Deactivating(GameObject o)
        {
            foreach (var g in Tree(o).Where(g => g.activeInHierarchy).ToList())
            {
                foreach (var b in g.components.OfType<Behaviour>().Where(b => b.enabled && b.awake)) Send(b, "OnDisable");
                StopRoutines(r => r.owner.gameObject == g);
            }
        }

        internal static MethodInfo Method(Type type, string name)
        {
            if (methods.TryGetValue((type, name), out var found)) return found;
            for (var t = type; t != null && found == null; t = t.BaseType)
                found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(m => m.Name == name && m.GetParameters().Length <= 1);
            return methods[(type, name)] = found;
        }

        /// <summary>Calls a script's method by name, if it has one; what it throws is logged.</summary>
        internal static void Send(Component target, string name, object value = null)
        {
            var method = Method(target.GetType(), name);
            if (method == null) return;
            try
            {
                method.Invoke(target, method.GetParameters().Length == 0 ? null : new[] { value });
            }
            catch (TargetInvocationException e)
            {
                Debug.Log("Exception: " + e.InnerException);
            }
        }

        internal static void StartRoutine(MonoBehaviour owner, string name, IEnumerator body)
        {
            var r = new Routine { owner = owner, name = name, body = body };
            routines.Add(r);
            Step(r);
        }

        /// <summary>Runs a coroutine up to its next yield: null waits a frame, WaitForSeconds waits on scaled time.</summary>
        static void Step(Routine r)
        {
            bool more;
            try
            {
                more = r.body.MoveNext();
            }
            catch (Exception e)
            {
                Debug.Log("Exception: " + e);
                more = false;
            }
            if (!more || r.stopped)
            {
                routines.Remove(r);
                return;
            }
            r.frame = frame + 1;
            r.due = r.body.Current is WaitForSeconds wait ? scaledTime + wait.seconds : 0;
        }

        internal static void StopRoutines(Predicate<Routine> match)
        {
            foreach (var r in routines.Where(r => match(r))) r.stopped = true;
            routines.RemoveAll(match);
        }

        internal static void Invoke(MonoBehaviour owner, string method, float time)
        {
            if (Method(owner.GetType(), method) == null) Debug.Log("Error: " + owner.GetType().Name + " has no method '" + method + "' to invoke");
            else invokes.Add((owner, method, scaledTime + time));
        }
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public static class Time
    {
        /// <summary>The last frame's length, scaled.</summary>
        public static float deltaTime;
        public static float timeScale = 1;
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);

        /// <summary>Nothing is drawn: there is no renderer.</summary>
        public static void DrawRay(Vector3 start, Vector3 dir, Color color) { }
    }

    public class AsyncOperation
    {
        internal string scene;
        public float progress;
        public bool isDone;
        public bool allowSceneActivation = true;
    }

    public static class Application
    {
        /// <summary>False once Quit is called; the host's run ends then.</summary>
        public static bool isPlaying = true;

        /// <summary>The scene loads at the end of this frame.</summary>
        public static void LoadLevel(string name) => Engine.pendingScene = name;

        /// <summary>Progress stops at exactly 0.9 while allowSceneActivation is false; the scene loads once it is true.</summary>
        public static AsyncOperation LoadLevelAsync(string name) => Engine.pendingAsync = new AsyncOperation { scene = name };

        public static void OpenURL(string url) => Debug.Log("OpenURL " + url);

        public static void Quit()
        {
            PlayerPrefs.Save();
            isPlaying = false;
            Debug.Log("Application quit");
        }
    }

    /// <summary>Integer values kept in a file: Save writes them, and the next run's Load reads them.</summary>
    public static class PlayerPrefs
    {
        static Dictionary<string, int> values = new Dictionary<string, int>();
        static string file;

        public static void Load(string path)
        {
            file = path;
            values = File.Exists(path)
                ? File.ReadAllLines(path).Select(l => l.Split('=')).ToDictionary(p => p[0], p => int.Parse(p[1]))
                : new Dictionary<string, int>();
        }

        public static int GetInt(string key, int defaultValue = 0) => values.TryGetValue(key, out var value) ? value : defaultValue;

        public static void SetInt(string key, int value) => values[key] = value;

        public static void Save() => File.WriteAllLines(file, values.Select(p => p.Key + "=" + p.Value));
    }

    public enum KeyCode { Escape }

    public static class Input
    {
        internal static readonly HashSet<KeyCode> released = new HashSet<KeyCode>();

        public static bool GetKeyUp(KeyCode key) => released.Contains(key);

        /// <summary>The host's key press: GetKeyUp is true for the next frame.</summary>
        public static void PressAndRelease(KeyCode key) => released.Add(key);
    }
}

namespace UnityEngine.SceneManagement
{
    /// <summary>The scenes in the build: the host registers a builder for each name.</summary>
    public static class SceneManager
    {
        internal static readonly Dictionary<string, Action> builders = new Dictionary<string, Action>();

        public static void Register(string name, Action build) => builders[name] = build;
    }
}
