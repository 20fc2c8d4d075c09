// Stands in for the Unity engine's player loop: the host's API, frames, coroutines, invokes, messages, Instantiate.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        class Routine { public MonoBehaviour owner; public IEnumerator body; public object wait; public float at; public int frame; public Coroutine handle; }
        class Timer { public MonoBehaviour owner; public string method; public float at, rate; public bool gone; }

        internal static readonly List<GameObject> scene = new List<GameObject>();
        internal static readonly Dictionary<string, Object> resources = new Dictionary<string, Object>();
        internal static int frame;
        internal static string pendingLevel;
        internal static System.Threading.Thread mainThread;   // the thread of Reset and the frames: scene objects are only touched there
        static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        static readonly List<Routine> routines = new List<Routine>();
        static readonly List<Timer> timers = new List<Timer>();
        static readonly List<KeyValuePair<string, string>> messages = new List<KeyValuePair<string, string>>();
        static readonly Dictionary<(Type, string, bool), MethodInfo> methods = new Dictionary<(Type, string, bool), MethodInfo>();
        static readonly Stopwatch clock = Stopwatch.StartNew();
        static float lastTime;

        public static event Action<string> Logged;
        internal static void RaiseLogged(string line) => Logged?.Invoke(line);

        // ---- host side ----

        public static void Reset(string dataPath)
        {
            mainThread = System.Threading.Thread.CurrentThread;
            scene.Clear(); resources.Clear(); scenes.Clear(); routines.Clear(); timers.Clear();
            lock (messages) messages.Clear();
            Input.Clear();
            PlayerPrefs.Forget();
            Network = true;
            Opened.Clear();
            pendingLevel = null;
            Application.loadedLevelName = "";
            Application.targetFrameRate = -1;
            Screen.sleepTimeout = -2;
            Application.persistentDataPath = Path.GetFullPath(dataPath);
            Directory.CreateDirectory(Application.persistentDataPath);
            frame = 0;
            Time.time = Time.deltaTime = lastTime = 0;
            clock.Restart();
        }

        public static void RegisterScene(string name, Action build) { scenes[name] = build; }
        public static void RegisterResource(string name, Object obj) { resources[name] = obj; }

        // At once: destroys the current scene and builds the registered one.
        public static void LoadLevel(string name)
        {
            if (!scenes.TryGetValue(name, out Action build)) { Debug.LogError("Scene '" + name + "' is not registered"); return; }
            // The scene's scripts get no OnDisable or OnDestroy call here, which Unity sends to
            // each one as its scene unloads.
            foreach (GameObject go in scene) go.destroyed = true;
            scene.Clear();
            routines.RemoveAll(r => r.owner.gameObject.destroyed);
            timers.RemoveAll(t => t.owner.gameObject.destroyed);
            Application.loadedLevelName = name;
            build();
        }

        // Takes go and its descendants out of the scene: an asset for Instantiate.
        public static void MakePrefab(GameObject go)
        {
            go.isPrefab = true;
            scene.Remove(go);
            foreach (Transform child in go.transform) MakePrefab(child.gameObject);
        }

        public static IEnumerable<GameObject> Objects => scene.ToArray();

        // A device message (UnitySendMessage), delivered at the start of the next frame.
        public static void SendMessage(string method, string arg)
        {
            lock (messages) messages.Add(new KeyValuePair<string, string>(method, arg ?? ""));
        }

        public static void Press(KeyCode k) { lock (Input.gate) { Input.held.Add(k); Input.nextDown.Add(k); } }
        public static void Release(KeyCode k) { lock (Input.gate) { Input.held.Remove(k); Input.nextUp.Add(k); } }
        public static void SetAxis(string name, float v) { lock (Input.gate) Input.axes[name] = v; }
        public static bool Gamepad { get => Input.gamepad; set => Input.gamepad = value; }

        public static bool Network { get; set; } = true;
        public static List<string> Opened { get; } = new List<string>();
        public static string InstalledFile => Path.Combine(Application.persistentDataPath, "installed.txt");

        // ---- one frame ----

        public static void Frame()
        {
            frame++;
            float now = (float)clock.Elapsed.TotalSeconds;
            Time.deltaTime = frame == 1 ? 0.02f : Math.Max(now - lastTime, 1e-6f);
            Time.time = lastTime = now;
            Input.NextFrame();

            KeyValuePair<string, string>[] mail;
            lock (messages) { mail = messages.ToArray(); messages.Clear(); }
            // Each message goes to every active script that has a matching one-string method,
            // whereas UnitySendMessage names a single GameObject to receive it.
            foreach (var m in mail)
                foreach (MonoBehaviour mb in Behaviours())
                    if (mb.gameObject.activeInHierarchy && Method(mb.GetType(), m.Key, true) != null) Call(mb, m.Key, m.Value);

            foreach (MonoBehaviour mb in Behaviours())
            {
                if (mb.started || mb.born >= frame || !Runs(mb)) continue;
                mb.started = true;
                // Awake runs here just before the script's own Start and only once the script is
                // enabled, whereas Unity calls Awake on every script of a loaded scene, enabled or
                // not, before any Start.
                if (!mb.awoken) Awake(mb);
                // A Start that returns IEnumerator is invoked but not run as a coroutine here,
                // unlike Unity, which starts it as one.
                Call(mb, "Start");
            }
            // FixedUpdate runs exactly once per frame here; Unity runs it on a fixed timestep,
            // zero or more times a frame.
            foreach (MonoBehaviour mb in Behaviours()) if (mb.started && Runs(mb)) Call(mb, "FixedUpdate");
            // LateUpdate is never called here, unlike Unity, which calls it after every Update.
            foreach (MonoBehaviour mb in Behaviours()) if (mb.started && Runs(mb)) Call(mb, "Update");

            foreach (Timer t in timers.ToArray())
            {
                if (t.gone || t.owner.gameObject.destroyed || t.at > Time.time) continue;
                if (t.rate < 0) t.gone = true;
                else t.at = t.at + t.rate > Time.time ? t.at + t.rate : Time.time + t.rate;
                if (Method(t.owner.GetType(), t.method, false) == null)
                    Debug.LogError("Trying to Invoke method: " + t.owner.GetType().Name + "." + t.method + " couldn't be called.");
                else Call(t.owner, t.method);
            }
            timers.RemoveAll(t => t.gone);

            foreach (Routine r in routines.ToArray())
                if (!r.handle.done && !r.owner.gameObject.destroyed && Ready(r)) Step(r);
            routines.RemoveAll(r => r.handle.done);

            if (pendingLevel != null)
            {
                string name = pendingLevel;
                pendingLevel = null;
                LoadLevel(name);
            }
        }

        static bool Runs(MonoBehaviour mb) => mb.enabled && mb.gameObject.activeInHierarchy;

        static List<MonoBehaviour> Behaviours()
        {
            var list = new List<MonoBehaviour>();
            foreach (GameObject go in scene.ToArray())
                foreach (Component c in go.components.ToArray())
                    if (c is MonoBehaviour mb) list.Add(mb);
            return list;
        }

        internal static void Awake(MonoBehaviour mb)
        {
            mb.awoken = true;
            Call(mb, "Awake");
        }

        // Script methods by name, public or private, on the class or a base class; none = not called.
        static MethodInfo Method(Type type, string name, bool withString)
        {
            if (methods.TryGetValue((type, name, withString), out MethodInfo found)) return found;
            Type[] args = withString ? new[] { typeof(string) } : Type.EmptyTypes;
            const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
            for (Type t = type; found == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                found = t.GetMethod(name, flags, null, args, null);
            return methods[(type, name, withString)] = found;
        }

        static void Call(MonoBehaviour mb, string name, string arg = null)
        {
            MethodInfo m = Method(mb.GetType(), name, arg != null);
            if (m == null) return;
            try { m.Invoke(mb, arg != null ? new object[] { arg } : null); }
            catch (Exception e) { Report(e); }
        }

        static void Report(Exception e)
        {
            while (e is TargetInvocationException && e.InnerException != null) e = e.InnerException;
            string at = e.StackTrace?.Split('\n')[0].Trim();
            Debug.LogError(e.GetType().Name + ": " + e.Message + (string.IsNullOrEmpty(at) ? "" : " (" + at + ")"));
        }

        // ---- coroutines and invokes ----

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator body)
        {
            var r = new Routine { owner = owner, body = body, handle = new Coroutine() };
            Step(r);
            if (!r.handle.done) routines.Add(r);
            return r.handle;
        }

        static void Step(Routine r)
        {
            try
            {
                if (!r.body.MoveNext()) { r.handle.done = true; return; }
            }
            catch (Exception e) { Report(e); r.handle.done = true; return; }
            r.wait = r.body.Current;
            r.frame = frame;
            if (r.wait is WaitForSeconds w) r.at = Time.time + w.seconds;
        }

        // Never in the frame of the yield; null, ints and the rest mean the next frame.
        static bool Ready(Routine r) => frame > r.frame && (r.wait is WaitForSeconds ? Time.time >= r.at
            : r.wait is WWW www ? www.isDone : !(r.wait is Coroutine c) || c.done);

        internal static void AddInvoke(MonoBehaviour owner, string method, float time, float rate)
        {
            timers.Add(new Timer { owner = owner, method = method, at = Time.time + time, rate = rate });
        }

        internal static void CancelInvoke(MonoBehaviour owner, string method)
        {
            foreach (Timer t in timers) if (t.owner == owner && (method == null || t.method == method)) t.gone = true;
        }

        // ---- Instantiate ----

        internal static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
        {
            // Only a GameObject can be copied here; Unity's Instantiate also takes a component or
            // another asset.
            if (!(original is GameObject source)) throw new ArgumentException("Instantiate: the original must be a GameObject");
            var map = new Dictionary<Object, Object>();
            GameObject root = Copy(source, null, position - source.transform.position, map);
            root.name += "(Clone)";
            root.transform.rotation = rotation;
            foreach (Object copy in map.Values)
                if (copy is Component c && !(c is Transform)) Remap(c, map);
            foreach (Object copy in map.Values)
                if (copy is MonoBehaviour mb && mb.gameObject.activeInHierarchy) Awake(mb);
            return root;
        }

        static GameObject Copy(GameObject source, Transform parent, Vector3 offset, Dictionary<Object, Object> map)
        {
            var go = new GameObject(source.name) { tag = source.tag, layer = source.layer };
            go.active = source.active;
            Transform from = source.transform, to = go.transform;
            to.position = from.position + offset;
            to.rotation = from.rotation;
            to.localScale = from.localScale;
            to.parent = parent;
            map[source] = go;
            map[from] = to;
            foreach (Component c in source.components)
            {
                if (c is Transform) continue;
                var copy = (Component)c.CloneRaw();
                copy.gameObject = go;
                if (copy is Renderer r) r.material = r.material?.Copy();
                if (copy is MonoBehaviour mb) { mb.awoken = mb.started = false; mb.born = frame; }
                go.components.Add(copy);
                map[c] = copy;
            }
            foreach (Transform child in from) Copy(child.gameObject, to, offset, map);
            return go;
        }

        // Points the script's own fields (and arrays) that reference the original hierarchy at the copy.
        static void Remap(Component c, Dictionary<Object, Object> map)
        {
            const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
            for (Type t = c.GetType(); t != null && t.Assembly != typeof(Engine).Assembly; t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(flags))
                {
                    object v = f.GetValue(c);
                    if (v is Object o && map.TryGetValue(o, out Object m)) f.SetValue(c, m);
                    else if (v is Array a && typeof(Object).IsAssignableFrom(a.GetType().GetElementType()))
                    {
                        var n = (Array)a.Clone();
                        for (int i = 0; i < n.Length; i++)
                            if (n.GetValue(i) is Object e && map.TryGetValue(e, out Object me)) n.SetValue(me, i);
                        f.SetValue(c, n);
                    }
                }
        }
    }
}
