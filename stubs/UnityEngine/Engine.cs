// Stand-in for the Unity engine's player loop (Unity engine, not rebuilt): EngineHost (the host's handle:
// scene loading, frames, keys, app pause/quit, reset), Time, Debug, Resources, message dispatch by name and
// the coroutine scheduler.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class EngineHost
    {
        public const float FrameTime = 1f / 60f;
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        internal static readonly List<Object> destroyQueue = new List<Object>();
        internal static bool loading;

        public static System.IO.TextWriter Out { get; set; } = Console.Out;
        public static int FrameCount { get; private set; }

        /// <summary>Root objects of the scene (not prefab assets), in creation order.</summary>
        public static IEnumerable<GameObject> SceneRoots =>
            objects.Where(g => g.inScene && !g.destroyed && g.transform.parentTransform == null).ToArray();

        /// <summary>From here until EndLoad, AddComponent and SetActive run no messages.</summary>
        public static void BeginLoad() { loading = true; }

        /// <summary>Awake then OnEnable on every component of every active scene object: the types of
        /// awakeFirst first (in that order), then all others in creation order.</summary>
        public static void EndLoad(params Type[] awakeFirst)
        {
            loading = false;
            var all = behaviours.ToList();
            var order = new List<MonoBehaviour>();
            foreach (Type t in awakeFirst ?? Type.EmptyTypes) order.AddRange(all.Where(b => b.GetType() == t && !order.Contains(b)));
            order.AddRange(all.Where(b => !order.Contains(b)));
            foreach (MonoBehaviour b in order) Refresh(b);
        }

        /// <summary>One frame of 1/60 s: Start, physics, Update, coroutines, LateUpdate, end of frame.</summary>
        public static void Step()
        {
            FrameCount++;
            Time.BeginFrame();
            AudioListener.Tick(FrameTime);
            Input.BeginFrame();
            MonoBehaviour[] snap = behaviours.ToArray();
            foreach (MonoBehaviour b in snap)
                if (b.live && !b.started && !b.destroyed && b.go.inScene)
                {
                    b.started = true;
                    Call(b, "Start");
                }
            // Physics advances once per frame by the scaled frame time, and no FixedUpdate message
            // is ever sent. Unity instead runs physics and FixedUpdate on their own fixed
            // timestep, zero or more times per frame.
            if (Time.timeScale > 0f) Physics.Simulate(Time.deltaTime);
            foreach (MonoBehaviour b in snap) if (b.live && b.started && !b.destroyed && b.go.inScene) Call(b, "Update");
            Coroutines.RunFrame();
            foreach (MonoBehaviour b in snap) if (b.live && b.started && !b.destroyed && b.go.inScene) Call(b, "LateUpdate");
            Coroutines.RunEndOfFrame();
            ProcessDestroys();
            Input.EndFrame();
        }

        public static void Run(float seconds)
        {
            int frames = (int)Math.Round(seconds / FrameTime);
            for (int i = 0; i < frames; i++) Step();
        }

        /// <summary>Input.GetKeyUp(key) is true during the next frame only.</summary>
        public static void PressKey(KeyCode key) => Input.Press(key);

        public static void ApplicationPause(bool paused) => Broadcast("OnApplicationPause", true, paused);
        public static void ApplicationQuit() => Broadcast("OnApplicationQuit", false, null);

        static void Broadcast(string message, bool hasArg, object arg)
        {
            foreach (MonoBehaviour b in behaviours.ToArray())
                if (b.live && !b.destroyed) Invoke(b, message, hasArg, arg, false);
        }

        /// <summary>Destroys every object, clears the Resources registry and all device records, time back to 0.</summary>
        public static void Reset()
        {
            foreach (GameObject g in objects) { g.destroyed = true; foreach (Component c in g.components) c.destroyed = true; }
            objects.Clear();
            behaviours.Clear();
            destroyQueue.Clear();
            Coroutines.all.Clear();
            loading = false;
            FrameCount = 0;
            Time.Reset();
            Input.Reset();
            Resources.registry.Clear();
            Application.Reset();
            PlayerPrefs.Drop();
            Physics.Reset();
            AudioListener.pause = false;
            AudioListener.clock = 0f;
        }

        // ---- life cycle ----

        /// <summary>Brings one behaviour's state in line with its object: Awake on first activation, then
        /// OnEnable/OnDisable when it becomes live or stops being live; coroutines stop on deactivation.</summary>
        internal static void Refresh(MonoBehaviour b)
        {
            if (loading || b.destroyed || !b.go.inScene) return;
            bool active = b.go.activeInHierarchy;
            if (active && !b.awoken)
            {
                b.awoken = true;
                Call(b, "Awake");
                if (b.destroyed) return;
                active = b.go.activeInHierarchy;
            }
            bool want = active && b.enabledValue && !b.destroyPending;
            if (want && !b.live) { b.live = true; Call(b, "OnEnable"); }
            else if (!want && b.live) { b.live = false; Call(b, "OnDisable"); }
            if (!active) Coroutines.Stop(b, c => true);
        }

        /// <summary>Runs Refresh on every behaviour of a subtree, parents first.</summary>
        internal static void Activate(GameObject root)
        {
            if (loading) return;
            foreach (MonoBehaviour b in Subtree(root).SelectMany(g => g.components.OfType<MonoBehaviour>()).ToArray())
                Refresh(b);
        }

        internal static List<GameObject> Subtree(GameObject root)
        {
            var list = new List<GameObject>();
            void Walk(Transform t) { list.Add(t.go); foreach (Transform c in t.children) Walk(c); }
            Walk(root.transform);
            return list;
        }

        internal static void SetInScene(GameObject root, bool inScene)
        {
            foreach (GameObject g in Subtree(root)) g.inScene = inScene;
        }

        static void ProcessDestroys()
        {
            while (destroyQueue.Count > 0)
            {
                Object[] queue = destroyQueue.ToArray();
                destroyQueue.Clear();
                foreach (Object o in queue) DestroyNow(o);
            }
        }

        static void DestroyNow(Object o)
        {
            if (o.destroyed) return;
            if (o is GameObject g)
            {
                List<GameObject> tree = Subtree(g);
                foreach (GameObject x in tree)
                    foreach (MonoBehaviour b in x.components.OfType<MonoBehaviour>().ToArray()) Kill(b);
                g.transform.parentTransform?.children.Remove(g.transform);
                g.transform.parentTransform = null;
                foreach (GameObject x in tree)
                {
                    foreach (Component c in x.components) { c.destroyed = true; Physics.Track(c, false); }
                    x.destroyed = true;
                    objects.Remove(x);
                }
            }
            else if (o is Transform) Debug.LogError("Destroying the transform component is not permitted.");
            else if (o is Component c)
            {
                if (c is MonoBehaviour b) Kill(b);
                c.destroyed = true;
                c.go.components.Remove(c);
                Physics.Track(c, false);
            }
            else o.destroyed = true;
        }

        static void Kill(MonoBehaviour b)
        {
            // No OnDestroy message is sent when a behaviour is destroyed in this stub, unlike
            // Unity, which calls OnDestroy on a destroyed behaviour whose Awake has run.
            if (b.live) { b.live = false; Call(b, "OnDisable"); }
            Coroutines.Stop(b, c => true);
            b.destroyed = true;
            behaviours.Remove(b);
        }

        // ---- messages ----

        static readonly Dictionary<(Type, string), MethodInfo[]> methodCache = new Dictionary<(Type, string), MethodInfo[]>();

        /// <summary>Instance methods of that name with at most one parameter, private or public, most derived first.</summary>
        internal static MethodInfo[] Methods(Type type, string name)
        {
            if (methodCache.TryGetValue((type, name), out var r)) return r;
            var list = new List<MethodInfo>();
            for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (m.Name == name && m.GetParameters().Length <= 1 && !m.IsGenericMethodDefinition
                        && !list.Any(x => SameSlot(x, m))) list.Add(m);
            return methodCache[(type, name)] = list.ToArray();
        }

        static bool SameSlot(MethodInfo a, MethodInfo b)
        {
            MethodInfo x = a.GetBaseDefinition(), y = b.GetBaseDefinition();
            return x.MetadataToken == y.MetadataToken && x.Module == y.Module;
        }

        internal static MethodInfo Pick(MethodInfo[] methods, bool hasArg)
        {
            if (hasArg) return methods.FirstOrDefault(m => m.GetParameters().Length == 1) ?? methods.FirstOrDefault();
            return methods.FirstOrDefault(m => m.GetParameters().Length == 0);
        }

        static void Call(MonoBehaviour b, string message) => Invoke(b, message, false, null, false);

        /// <summary>Calls a message on one behaviour; returns whether it has a method of that name.
        /// An exception is printed with its stack and swallowed, as Unity does.</summary>
        internal static bool Invoke(MonoBehaviour b, string name, bool hasArg, object arg, bool reportMismatch)
        {
            MethodInfo[] methods = Methods(b.GetType(), name);
            if (methods.Length == 0) return false;
            MethodInfo m = Pick(methods, hasArg);
            if (m == null)
            {
                if (reportMismatch) Out.WriteLine($"Failed to call function {name} of class {b.GetType().Name}: calling with no parameters but the function requires 1.");
                return true;
            }
            try
            {
                object result = m.Invoke(b, m.GetParameters().Length == 1 ? new[] { arg } : null);
                if (result is IEnumerator e) Coroutines.Start(b, e, name);
            }
            catch (Exception ex) { Report(ex); }
            return true;
        }

        internal static void Report(Exception ex)
        {
            if (ex is TargetInvocationException && ex.InnerException != null) ex = ex.InnerException;
            Out.WriteLine(ex.ToString());
        }

        internal static void SendMessage(GameObject g, string name, bool hasArg, object arg, SendMessageOptions options)
        {
            bool received = false;
            if (g.activeInHierarchy)
                foreach (Component c in g.components.ToArray())
                    if (c is MonoBehaviour b && !b.destroyed) received |= Invoke(b, name, hasArg, arg, true);
            if (!received && options == SendMessageOptions.RequireReceiver)
                Out.WriteLine($"SendMessage {name} has no receiver!");
        }
    }

    /// <summary>The coroutine scheduler.</summary>
    static class Coroutines
    {
        internal static readonly List<Coroutine> all = new List<Coroutine>();

        internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine, string method)
        {
            if (routine == null) throw new NullReferenceException("routine is null");
            if (!owner.go.activeInHierarchy || owner.destroyed)
            {
                EngineHost.Out.WriteLine($"Coroutine couldn't be started because the game object '{owner.name}' is inactive!");
                return null;
            }
            var c = new Coroutine { owner = owner, method = method };
            c.routines.Add(routine);
            all.Add(c);
            Advance(c);
            return c;
        }

        internal static Coroutine Start(MonoBehaviour owner, string method, bool hasArg, object arg)
        {
            MethodInfo m = EngineHost.Pick(EngineHost.Methods(owner.GetType(), method), hasArg);
            if (m == null || !typeof(IEnumerator).IsAssignableFrom(m.ReturnType))
            {
                EngineHost.Out.WriteLine($"Coroutine '{method}' couldn't be started!");
                return null;
            }
            IEnumerator e;
            try { e = (IEnumerator)m.Invoke(owner, m.GetParameters().Length == 1 ? new[] { arg } : null); }
            catch (Exception ex) { EngineHost.Report(ex); return null; }
            return Start(owner, e, method);
        }

        internal static void Stop(MonoBehaviour owner, Predicate<Coroutine> which)
        {
            foreach (Coroutine c in all) if (c.owner == (object)owner && !c.done && which(c)) c.done = true;
        }

        /// <summary>Resumes the coroutines waiting for the next frame, for their time, or for another coroutine.</summary>
        internal static void RunFrame()
        {
            foreach (Coroutine c in all.ToArray())
            {
                if (c.done || c.waitEndOfFrame || c.lastStepFrame == EngineHost.FrameCount) continue;
                if (c.waitFor != null ? !c.waitFor.done : Time.time < c.waitUntil) continue;
                Advance(c);
            }
            all.RemoveAll(c => c.done);
        }

        internal static void RunEndOfFrame()
        {
            foreach (Coroutine c in all.ToArray())
                if (!c.done && c.waitEndOfFrame) Advance(c);
            all.RemoveAll(c => c.done);
        }

        static void Advance(Coroutine c)
        {
            c.lastStepFrame = EngineHost.FrameCount;
            c.waitFor = null;
            c.waitEndOfFrame = false;
            c.waitUntil = float.NegativeInfinity;
            while (true)
            {
                if (c.done) return;
                IEnumerator top = c.routines[c.routines.Count - 1];
                bool more;
                try { more = top.MoveNext(); }
                catch (Exception ex) { EngineHost.Report(ex); c.done = true; return; }
                if (!more)
                {
                    c.routines.RemoveAt(c.routines.Count - 1);
                    if (c.routines.Count == 0) { c.done = true; return; }
                    continue;   // the outer routine goes on at once, as after a nested routine ends
                }
                switch (top.Current)
                {
                    case WaitForSeconds w: c.waitUntil = Time.time + w.seconds; return;
                    case WaitForEndOfFrame _: c.waitEndOfFrame = true; return;
                    case Coroutine other: c.waitFor = other; return;
                    case IEnumerator nested: c.routines.Add(nested); continue;
                    // Any other yield instruction, such as WaitForFixedUpdate or an
                    // AsyncOperation, resumes after one frame in this stub. Unity waits for that
                    // instruction's own condition.
                    default: return;    // null or anything else: the next frame
                }
            }
        }
    }

    public static class Time
    {
        static float _timeScale = 1f;
        public static float time { get; private set; }
        public static float deltaTime { get; private set; } = EngineHost.FrameTime;
        public static float unscaledDeltaTime { get; private set; } = EngineHost.FrameTime;
        public static float realtimeSinceStartup { get; private set; }
        public static float timeScale
        {
            get => _timeScale;
            set
            {
                if (value < 0f) throw new ArgumentException("Time.timeScale is out of range.");
                _timeScale = value;
            }
        }

        /// <summary>
        /// Every frame lasts exactly FrameTime in this stub, so deltaTime and realtimeSinceStartup
        /// advance by fixed steps. Unity measures them from the real clock, so they vary from frame
        /// to frame.
        /// </summary>
        internal static void BeginFrame()
        {
            unscaledDeltaTime = EngineHost.FrameTime;
            deltaTime = EngineHost.FrameTime * _timeScale;
            time += deltaTime;
            realtimeSinceStartup += EngineHost.FrameTime;
        }

        internal static void Reset()
        {
            time = 0f;
            realtimeSinceStartup = 0f;
            _timeScale = 1f;
            deltaTime = unscaledDeltaTime = EngineHost.FrameTime;
        }
    }

    public static class Debug
    {
        public static void Log(object message) => EngineHost.Out.WriteLine(message);
        public static void LogWarning(object message) => EngineHost.Out.WriteLine("Warning: " + message);
        public static void LogError(object message) => EngineHost.Out.WriteLine("Error: " + message);
    }

    public static class Resources
    {
        internal static readonly Dictionary<string, Object> registry = new Dictionary<string, Object>();

        /// <summary>Registers an asset under a path. A GameObject becomes a prefab asset: it and its children
        /// leave the scene and never receive messages.</summary>
        public static void Register(string path, Object asset)
        {
            registry[path] = asset;
            if (asset is GameObject g)
            {
                g.transform.parent = null;
                EngineHost.SetInScene(g, false);
                if (g.GetComponentsInChildren<MonoBehaviour>(true).Any(b => b.awoken))
                    EngineHost.Out.WriteLine($"Warning: prefab '{path}' was registered after its Awake ran; register prefabs before EngineHost.EndLoad.");
            }
        }

        /// <summary>
        /// Only objects passed to Register can be found, and a missing path gives null. Unity
        /// instead loads assets from the project's Resources folders.
        /// </summary>
        public static Object Load(string path) => registry.TryGetValue(path, out Object o) && o ? o : null;
        public static Object Load(string path, Type systemTypeInstance)
        {
            Object o = Load(path);
            return o != null && systemTypeInstance.IsInstanceOfType(o) ? o : null;
        }
    }
}
