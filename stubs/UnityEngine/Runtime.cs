// Stand-in for the game engine's player loop (UnityEngine): frames, messages, coroutines, scenes,
// time, input, screen, settings storage and the console. EngineHost is the host's side: the
// example and the tests use it to register scenes and to run frames, as the engine would.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class EngineHost
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly Queue<(string name, bool additive)> pendingLoads = new Queue<(string, bool)>();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

        /// <summary>Scene builders by scene name; each makes the objects that scene holds.</summary>
        public static readonly Dictionary<string, Action> Scenes = new Dictionary<string, Action>();
        /// <summary>Scene names in build order, so that a level index finds its scene.</summary>
        public static readonly List<string> BuildOrder = new List<string>();
        /// <summary>What the device did: sounds played, textures drawn, pages opened, errors raised.</summary>
        public static readonly List<string> Sounds = new List<string>();
        public static readonly List<(Rect rect, Texture texture, float angle)> Draws = new List<(Rect, Texture, float)>();
        public static readonly List<string> Urls = new List<string>();
        public static readonly List<Exception> Errors = new List<Exception>();

        /// <summary>Drops every object, setting and record, as a fresh start of the game.</summary>
        public static void Reset()
        {
            foreach (var go in objects) go.destroyed = true;
            objects.Clear();
            coroutines.Clear();
            pendingLoads.Clear();
            Scenes.Clear();
            BuildOrder.Clear();
            Sounds.Clear();
            Draws.Clear();
            Urls.Clear();
            Errors.Clear();
            PlayerPrefs.DeleteAll();
            Time.Reset();
            Input.Clear();
            Screen.width = 640;
            Screen.height = 960;
            Physics.gravity = new Vector3(0, -9.81f, 0);
            Application.loadedLevelName = "";
            Application.platform = RuntimePlatform.Android;
            Application.isEditor = false;
            Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
        }

        /// <summary>Loads a scene at once, dropping what is not kept across loads.</summary>
        public static void LoadScene(string name)
        {
            Application.LoadLevel(name);
            ApplyLoads();
        }

        internal static IEnumerable<GameObject> Live() => objects.Where(o => !o.destroyed).ToList();

        /// <summary>The components of a kind on active objects, as they stand now.</summary>
        internal static List<T> Active<T>() => Live().Where(o => o.activeInHierarchy).SelectMany(o => o.components.OfType<T>()).ToList();

        static IEnumerable<MonoBehaviour> Running() => Active<MonoBehaviour>().Where(b => b.enabled && b.started).ToList();

        /// <summary>Runs frames of the given length for the given time.</summary>
        public static void Run(float seconds, float frame = 1 / 30f)
        {
            for (float t = 0; t < seconds - 1e-6f; t += frame) Frame(frame);
        }

        /// <summary>Runs frames until the condition holds; false if it did not within the time.</summary>
        public static bool RunUntil(Func<bool> condition, float maxSeconds, float frame = 1 / 30f)
        {
            for (float t = 0; t < maxSeconds; t += frame)
            {
                if (condition()) return true;
                Frame(frame);
            }
            return condition();
        }

        /// <summary>One frame in the engine's order.</summary>
        public static void Frame(float dt = 1 / 30f)
        {
            Time.BeginFrame(dt);
            foreach (var b in Active<MonoBehaviour>())
                if (!b.started && b.enabled && !b.IsDead && b.gameObject.activeInHierarchy) { b.started = true; Send(b, "Start", null); }
            while (Time.fixedTime + Time.fixedDeltaTime <= Time.time + 1e-5f)
            {
                Time.BeginFixedStep();
                foreach (var b in Running()) if (!b.IsDead) Send(b, "FixedUpdate", null);
                Physics.Step(Time.fixedDeltaTime);
                Time.EndFixedStep();
            }
            foreach (var b in Running()) if (!b.IsDead) Send(b, "Update", null);
            foreach (var a in Active<Animation>())
                if (a.enabled) a.Tick(Time.deltaTime);
            ResumeCoroutines(false);
            foreach (var b in Running()) if (!b.IsDead) Send(b, "LateUpdate", null);
            foreach (var b in Running()) if (!b.IsDead) { GUI.BeginPass(); Send(b, "OnGUI", null); }
            ResumeCoroutines(true);
            ApplyLoads();
            Input.Clear();
        }

        static void ApplyLoads()
        {
            while (pendingLoads.Count > 0)
            {
                var (name, additive) = pendingLoads.Dequeue();
                if (!additive)
                    foreach (var go in Live().Where(o => o.transform.parent == null && !o.persistent)) go.DestroyTree();
                Application.loadedLevelName = name;
                if (Scenes.TryGetValue(name, out Action build)) build();
                else Debug.Log("No scene named " + name + " is registered.");
            }
        }

        internal static void QueueLoad(string name, bool additive) => pendingLoads.Enqueue((name, additive));

        /// <summary>Sends a message to every behaviour of every active object, as on pause or quit.</summary>
        public static void Broadcast(string message, object value = null)
        {
            foreach (var b in Active<MonoBehaviour>()) Send(b, message, value);
        }

        /// <summary>A finger's touch for the next frame.</summary>
        public static void Touch(Vector2 position, TouchPhase phase, Vector2 delta = default) =>
            Input.touchList.Add(new Touch { position = position, phase = phase, deltaPosition = delta });

        /// <summary>A finger put down at one point, moved and lifted at another over the given time.</summary>
        public static void Swipe(Vector2 from, Vector2 to, float seconds = 0.1f, float frame = 1 / 30f)
        {
            Touch(from, TouchPhase.Began);
            Frame(frame);
            int steps = Math.Max(1, (int)Math.Round(seconds / frame) - 1);
            Vector2 previous = from;
            for (int i = 1; i < steps; i++)
            {
                Vector2 at = from + (to - from) * (i / (float)steps);
                Touch(at, TouchPhase.Moved, at - previous);
                Frame(frame);
                previous = at;
            }
            Touch(to, TouchPhase.Ended, to - previous);
            Frame(frame);
        }

        /// <summary>A key pressed (down true) or released for the next frame.</summary>
        public static void Key(string key, bool down) => (down ? Input.keysDown : Input.keysUp).Add(key.ToLowerInvariant());

        /// <summary>A mouse button pressed or released at a point for the next frame.</summary>
        public static void Mouse(int button, bool down, Vector3 position)
        {
            Input.mousePosition = position;
            (down ? Input.buttonsDown : Input.buttonsUp).Add(button);
        }

        internal static MethodInfo Method(Type type, string name)
        {
            if (methods.TryGetValue((type, name), out MethodInfo m)) return m;
            for (Type t = type; t != null && m == null; t = t.BaseType)
                m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .Where(x => x.Name == name && x.GetParameters().Length <= 1).OrderBy(x => x.GetParameters().Length).FirstOrDefault();
            return methods[(type, name)] = m;
        }

        /// <summary>Calls a message method of any visibility; one that returns IEnumerator runs as a coroutine.</summary>
        internal static void Send(MonoBehaviour target, string name, object value)
        {
            MethodInfo m = Method(target.GetType(), name);
            if (m == null) return;
            object result;
            try
            {
                var parameters = m.GetParameters();
                object arg = value ?? (parameters.Length == 1 && parameters[0].ParameterType.IsValueType ? Activator.CreateInstance(parameters[0].ParameterType) : null);
                result = m.Invoke(target, parameters.Length == 1 ? new[] { arg } : null);
            }
            catch (TargetInvocationException e) { Fail(e.InnerException); return; }
            if (result is IEnumerator routine) StartCoroutine(target, routine);
        }

        internal static void Fail(Exception e)
        {
            Errors.Add(e);
            Console.WriteLine("Exception: " + e);
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            var c = new Coroutine { owner = owner, routine = routine };
            coroutines.Add(c);
            Step(c);
            return c;
        }

        static void Step(Coroutine c)
        {
            c.waitingOn = null;
            while (true)
            {
                if (c.owner.IsDead) { c.done = true; return; }
                bool more;
                try { more = c.routine.MoveNext(); }
                catch (Exception e) { Fail(e); more = false; }
                if (!more)
                {
                    // As in the engine, a coroutine waiting on this one goes on at once.
                    c.done = true;
                    foreach (var parent in coroutines.Where(o => o.waitingOn == c).ToList()) Step(parent);
                    return;
                }
                object y = c.routine.Current;
                if (y is Coroutine nested && nested.done) continue;
                // As in the engine, a wait, however short, ends no sooner than the next frame.
                if (y is WaitForSeconds w) { c.resumeAt = Time.time + w.seconds; c.frame = Time.frameCount; }
                c.waitingOn = y ?? "frame";
                // Coroutines resume in the order they yielded, so one waiting on another comes after it.
                coroutines.Remove(c);
                coroutines.Add(c);
                return;
            }
        }

        static void ResumeCoroutines(bool endOfFrame)
        {
            foreach (var c in coroutines.ToList())
            {
                if (c.done || c.waitingOn == null) continue;
                if (c.owner.IsDead) { c.done = true; continue; }
                object w = c.waitingOn;
                bool ready = w is WaitForEndOfFrame ? endOfFrame
                    : endOfFrame ? false
                    : w is WaitForSeconds ? Time.frameCount > c.frame && Time.time >= c.resumeAt - 1e-5f
                    : w is Coroutine nested ? nested.done
                    : w is WWW www ? www.isDone
                    : true;
                if (ready) Step(c);
            }
            coroutines.RemoveAll(c => c.done);
        }
    }

    public static class Time
    {
        public static float deltaTime { get; private set; }
        public static float unscaledDeltaTime { get; private set; }
        public static float fixedDeltaTime { get; set; } = 0.02f;
        public static float time { get; private set; }
        public static float fixedTime { get; private set; }
        public static float realtimeSinceStartup { get; private set; }
        public static float timeScale { get; set; } = 1;
        public static int frameCount { get; private set; }
        static float frameDelta, frameTime;

        internal static void Reset()
        {
            deltaTime = unscaledDeltaTime = time = fixedTime = realtimeSinceStartup = 0;
            timeScale = 1;
            frameCount = 0;
        }

        internal static void BeginFrame(float dt)
        {
            frameCount++;
            unscaledDeltaTime = dt;
            realtimeSinceStartup += dt;
            deltaTime = frameDelta = dt * timeScale;
            time = frameTime = time + deltaTime;
        }

        // Inside FixedUpdate the step is the fixed one, and time is the fixed time.
        internal static void BeginFixedStep()
        {
            fixedTime += fixedDeltaTime;
            deltaTime = fixedDeltaTime;
            time = fixedTime;
        }

        internal static void EndFixedStep()
        {
            deltaTime = frameDelta;
            time = frameTime;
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

    public enum KeyCode { None = 0, A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z }

    public static class Input
    {
        internal static readonly List<Touch> touchList = new List<Touch>();
        internal static readonly HashSet<string> keysDown = new HashSet<string>(), keysUp = new HashSet<string>();
        internal static readonly HashSet<int> buttonsDown = new HashSet<int>(), buttonsUp = new HashSet<int>();

        public static Touch[] touches => touchList.ToArray();
        public static int touchCount => touchList.Count;
        public static Vector3 mousePosition { get; internal set; }
        public static bool GetMouseButtonDown(int button) => buttonsDown.Contains(button);
        public static bool GetMouseButtonUp(int button) => buttonsUp.Contains(button);
        public static bool GetKeyDown(string name) => keysDown.Contains(name);
        public static bool GetKeyUp(string name) => keysUp.Contains(name);
        public static bool GetKeyDown(KeyCode key) => GetKeyDown(key.ToString().ToLowerInvariant());
        public static bool GetKeyUp(KeyCode key) => GetKeyUp(key.ToString().ToLowerInvariant());

        internal static void Clear()
        {
            touchList.Clear();
            keysDown.Clear();
            keysUp.Clear();
            buttonsDown.Clear();
            buttonsUp.Clear();
        }
    }

    public static class Screen
    {
        public static int width = 640;
        public static int height = 960;
    }

    public enum RuntimePlatform { OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, WindowsEditor = 7, IPhonePlayer = 8, Android = 11 }

    public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }

    public static class Application
    {
        public static string loadedLevelName { get; internal set; } = "";
        /// <summary>A phone unless the host says otherwise, so touches drive input.</summary>
        public static RuntimePlatform platform = RuntimePlatform.Android;
        public static bool isEditor;
        /// <summary>Set by the host; reachable by default.</summary>
        public static NetworkReachability internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;

        /// <summary>Takes effect at the end of the frame.</summary>
        public static void LoadLevel(string name) => EngineHost.QueueLoad(name, false);
        public static void LoadLevel(int index) => EngineHost.QueueLoad(EngineHost.BuildOrder[index], false);
        public static void LoadLevelAdditive(int index) => EngineHost.QueueLoad(EngineHost.BuildOrder[index], true);

        public static void OpenURL(string url)
        {
            EngineHost.Urls.Add(url);
            Console.WriteLine("[browser] " + url);
        }
    }

    /// <summary>Settings kept in memory for the life of the process.</summary>
    public static class PlayerPrefs
    {
        static readonly Dictionary<string, object> values = new Dictionary<string, object>();

        public static int GetInt(string key, int defaultValue = 0) => values.TryGetValue(key, out object v) && v is int i ? i : defaultValue;
        public static void SetInt(string key, int value) => values[key] = value;
        public static string GetString(string key, string defaultValue = "") => values.TryGetValue(key, out object v) && v is string s ? s : defaultValue;
        public static void SetString(string key, string value) => values[key] = value;
        public static bool HasKey(string key) => values.ContainsKey(key);
        public static void DeleteAll() => values.Clear();
        public static void Save() { }
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
        public static void LogError(object message) => Console.WriteLine("Error: " + message);
        public static void Break() { }
    }
}
