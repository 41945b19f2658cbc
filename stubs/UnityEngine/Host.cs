// Stand-in for the Unity engine's player loop (message loop, coroutines, scenes, Time, Input, Debug), driven by the host program.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    // The host program's side of the engine (not a Unity API).
    public static class Host
    {
        internal static readonly List<GameObject> _roots = new List<GameObject>();
        internal static readonly List<Object> _pendingDestroy = new List<Object>();
        internal static int _frames;
        internal static string _pendingScene;
        internal static readonly Dictionary<string, Action> _scenes = new Dictionary<string, Action>();
        static readonly List<Routine> _routines = new List<Routine>();
        static readonly Dictionary<(Type, string), MethodInfo> _methods = new Dictionary<(Type, string), MethodInfo>();
        static HashSet<(BoxCollider2D, BoxCollider2D)> _touching = new HashSet<(BoxCollider2D, BoxCollider2D)>();
        static int _building;

        public static Action<string> Log = Console.WriteLine;
        public static string ActiveScene { get; private set; }
        public static List<GameObject> Roots { get { return _roots.ToList(); } }

        public static void RegisterScene(string name, Action build) { _scenes[name] = build; }

        public static void LoadScene(string name)
        {
            Action build;
            if (!_scenes.TryGetValue(name, out build))
            {
                Debug.LogError("Scene '" + name + "' couldn't be loaded because it has not been added to the build settings");
                return;
            }
            foreach (GameObject root in _roots.Where(r => !r._keep).ToList())
                DestroyNow(root, true);
            // Unity's SceneManager.LoadScene completes in the next frame, but this destroys the
            // old roots and builds the new scene immediately; Awake and OnEnable for the new
            // objects wait until the build returns.
            ActiveScene = name;
            _building++;
            try { build(); }
            finally { _building--; }
            foreach (GameObject root in _roots.ToList())
                Refresh(root);
        }

        /// <summary>
        /// Each call is one engine frame with exactly one FixedUpdate pass before Update. Unity can
        /// run zero or several FixedUpdate steps per rendered frame.
        /// </summary>
        public static void Frame()
        {
            List<Routine> routines = _routines.ToList();
            foreach (Behaviour b in LiveBehaviours())
                EnsureStarted(b);
            foreach (Behaviour b in LiveBehaviours())
                if (b._live && b.IsAlive) { EnsureStarted(b); Send(b, "FixedUpdate"); }
            Triggers();
            foreach (Behaviour b in LiveBehaviours())
                if (b._live && b.IsAlive) { EnsureStarted(b); Send(b, "Update"); }
            foreach (Routine r in routines)
            {
                if (!r.owner.IsAlive || !r.owner.gameObject.activeInHierarchy) { r.handle._done = true; _routines.Remove(r); }
                else if (r.Ready()) Advance(r);
            }
            foreach (Object o in _pendingDestroy.ToList())
                DestroyNow(o, true);
            _pendingDestroy.Clear();
            if (_pendingScene != null)
            {
                string scene = _pendingScene;
                _pendingScene = null;
                LoadScene(scene);
            }
            Input._edges.Clear();
            _frames++;
        }

        public static void Run(float seconds)
        {
            for (int i = 0, n = (int)Math.Round(seconds / Time.fixedDeltaTime); i < n; i++)
                Frame();
        }

        public static void KeyDown(KeyCode key) { Input._edges.Add(("down", key)); }
        public static void KeyUp(KeyCode key) { Input._edges.Add(("up", key)); }
        public static void MouseDown(int button) { Input._edges.Add(("down", button)); }
        public static void MouseUp(int button) { Input._edges.Add(("up", button)); }
        public static void SetMousePosition(Vector3 position) { Input.mousePosition = position; }

        public static void Reset()
        {
            foreach (GameObject root in _roots.ToList())
                DestroyNow(root, false);
            _scenes.Clear();
            _routines.Clear();
            _pendingDestroy.Clear();
            _touching.Clear();
            _pendingScene = null;
            ActiveScene = null;
            _frames = 0;
            Input._edges.Clear();
            Input.mousePosition = Vector3.zero;
        }

        // Messages

        internal static void Send(Behaviour b, string message, params object[] args)
        {
            MethodInfo m = Find(b.GetType(), message, args.Length);
            if (m == null) return;
            try { m.Invoke(b, args); }
            catch (TargetInvocationException e) { Log("Exception in " + b.GetType().Name + "." + message + ": " + e.InnerException); }
        }

        static MethodInfo Find(Type type, string name, int argc)
        {
            MethodInfo m;
            if (_methods.TryGetValue((type, name), out m)) return m;
            for (Type t = type; m == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(x => x.Name == name && x.GetParameters().Length == argc);
            return _methods[(type, name)] = m;
        }

        // Brings Awake/OnEnable/OnDisable up to date for a component, or every component below an object.
        internal static void Refresh(Component c)
        {
            var b = c as Behaviour;
            if (b == null || _building > 0) return;
            bool active = b.IsAlive && b.gameObject.activeInHierarchy;
            if (active && !b._awoken) { b._awoken = true; Send(b, "Awake"); }
            bool live = active && b._enabled && b.IsAlive && b.gameObject.activeInHierarchy;
            if (live && !b._live) { b._live = true; Send(b, "OnEnable"); }
            else if (!live && b._live) { b._live = false; Send(b, "OnDisable"); }
        }

        internal static void Refresh(GameObject go)
        {
            if (_building > 0) return;
            foreach (Component c in go._components.ToList()) Refresh(c);
            foreach (Transform child in go.transform._children.ToList()) Refresh(child.gameObject);
        }

        static void EnsureStarted(Behaviour b)
        {
            if (b._started || !b._live) return;
            b._started = true;
            Send(b, "Start");
        }

        static List<Behaviour> LiveBehaviours()
        {
            var list = new List<Behaviour>();
            foreach (GameObject root in _roots.ToList()) Collect(root, list);
            return list;
        }

        static void Collect(GameObject go, List<Behaviour> list)
        {
            if (!go.activeSelf) return;
            foreach (Component c in go._components)
                if (c is Behaviour b && b._live) list.Add(b);
            foreach (Transform child in go.transform._children) Collect(child.gameObject, list);
        }

        internal static IEnumerable<GameObject> All()
        {
            var stack = new Stack<GameObject>(Enumerable.Reverse(_roots));
            while (stack.Count > 0)
            {
                GameObject go = stack.Pop();
                yield return go;
                for (int i = go.transform._children.Count - 1; i >= 0; i--) stack.Push(go.transform._children[i].gameObject);
            }
        }

        static void DestroyNow(Object o, bool messages)
        {
            if (o._destroyed) return;
            var go = o as GameObject;
            if (go != null)
            {
                if (go.transform._parent != null) go.transform._parent._children.Remove(go.transform);
                else _roots.Remove(go);
                MarkDestroyed(go, messages);
            }
            else if (o is Component c && !(c is Transform))
            {
                c._destroyed = true;
                c.gameObject._components.Remove(c);
                if (messages) Refresh(c);
            }
        }

        static void MarkDestroyed(GameObject go, bool messages)
        {
            go._destroyed = true;
            foreach (Component c in go._components)
            {
                c._destroyed = true;
                if (messages) Refresh(c);
            }
            foreach (Transform child in go.transform._children) MarkDestroyed(child.gameObject, messages);
        }

        // Instantiate: copies the original's whole GameObject hierarchy, remapping references into it.

        internal static T Clone<T>(T original, Transform parent, bool place, Vector3 position, Quaternion rotation) where T : Object
        {
            GameObject source = original as GameObject ?? (original as Component)?.gameObject;
            if (source == null) throw new ArgumentException("Instantiate: not a GameObject or Component");
            var map = new Dictionary<Object, Object>();
            var pairs = new List<(Component, Component)>();
            GameObject copy = CopyObject(source, null, map, pairs);
            copy.name = source.name + "(Clone)";
            foreach (var (from, to) in pairs) CopyFields(from, to, map);
            if (parent != null) copy.transform.SetParent(parent, false);
            if (place)
            {
                copy.transform.position = position;
                copy.transform.rotation = rotation;
            }
            Refresh(copy);
            return (T)map[original];
        }

        static GameObject CopyObject(GameObject source, Transform parent, Dictionary<Object, Object> map, List<(Component, Component)> pairs)
        {
            var go = new GameObject(source.name, source.transform is RectTransform ? new[] { typeof(RectTransform) } : new Type[0]);
            go.tag = source.tag;
            go.layer = source.layer;
            _building++;
            go.SetActive(source.activeSelf);
            _building--;
            if (parent != null) go.transform.Attach(parent);
            map[source] = go;
            map[source.transform] = go.transform;
            pairs.Add((source.transform, go.transform));
            foreach (Component c in source._components.Skip(1).Where(c => c.IsAlive))
            {
                var n = (Component)Activator.CreateInstance(c.GetType(), true);
                n._gameObject = go;
                go._components.Add(n);
                map[c] = n;
                pairs.Add((c, n));
            }
            foreach (Transform child in source.transform._children.Where(t => t.IsAlive))
                CopyObject(child.gameObject, go.transform, map, pairs);
            return go;
        }

        static readonly HashSet<Type> _bases = new HashSet<Type> { typeof(Object), typeof(Component), typeof(Behaviour), typeof(MonoBehaviour), typeof(Transform) };

        static void CopyFields(Component from, Component to, Dictionary<Object, Object> map)
        {
            if (from is Transform ft)
            {
                var tt = (Transform)to;
                tt.localPosition = ft.localPosition;
                tt.localRotation = ft.localRotation;
                tt.localScale = ft.localScale;
                if (ft is RectTransform fr) ((RectTransform)tt).sizeDelta = fr.sizeDelta;
                return;
            }
            if (from is Behaviour fb) ((Behaviour)to)._enabled = fb._enabled;
            for (Type t = from.GetType(); !_bases.Contains(t); t = t.BaseType)
            {
                bool builtIn = t.Assembly == typeof(Object).Assembly;
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (builtIn || Serialized(f))
                        f.SetValue(to, CopyValue(f.GetValue(from), map));
            }
        }

        static bool Serialized(FieldInfo f)
        {
            return (f.IsPublic || f.IsDefined(typeof(SerializeFieldAttribute))) && !f.IsInitOnly && !f.IsDefined(typeof(NonSerializedAttribute)) && Serializable(f.FieldType);
        }

        static bool Serializable(Type t)
        {
            if (t.IsArray) return Serializable(t.GetElementType());
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return Serializable(t.GetGenericArguments()[0]);
            return t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)
                || (t.IsValueType && t.Assembly == typeof(Object).Assembly) || (!t.IsGenericType && t.IsDefined(typeof(SerializableAttribute), false));
        }

        static object CopyValue(object value, Dictionary<Object, Object> map)
        {
            switch (value)
            {
                case null: return null;
                case Object o: return map.TryGetValue(o, out Object c) ? c : o;
                case string s: return s;
                case Array a:
                    Array na = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
                    for (int i = 0; i < a.Length; i++) na.SetValue(CopyValue(a.GetValue(i), map), i);
                    return na;
                case IList l when value.GetType().IsGenericType && value.GetType().GetGenericTypeDefinition() == typeof(List<>):
                    var nl = (IList)Activator.CreateInstance(value.GetType());
                    foreach (object x in l) nl.Add(CopyValue(x, map));
                    return nl;
            }
            Type type = value.GetType();
            if (type.IsValueType || !type.IsDefined(typeof(SerializableAttribute), false)) return value;
            object n = Activator.CreateInstance(type, true);
            for (Type t = type; t != null && t != typeof(object); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (Serialized(f)) f.SetValue(n, CopyValue(f.GetValue(value), map));
            return n;
        }

        // Coroutines

        class Routine
        {
            public MonoBehaviour owner;
            public Stack<IEnumerator> stack = new Stack<IEnumerator>();
            public object wait;
            public float resumeAt;
            public Coroutine handle = new Coroutine();

            public bool Ready()
            {
                switch (wait)
                {
                    case WaitForSeconds _: return Time.time >= resumeAt - 0.0001f;
                    case AsyncOperation op: return op.isDone;
                    case Coroutine c: return c._done;
                    default: return true;
                }
            }
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            var r = new Routine { owner = owner };
            r.stack.Push(routine);
            if (Advance(r)) _routines.Add(r);
            return r.handle;
        }

        // Runs a coroutine to its next wait; false when it has finished.
        static bool Advance(Routine r)
        {
            try
            {
                while (r.stack.Count > 0)
                {
                    IEnumerator top = r.stack.Peek();
                    if (!top.MoveNext()) { r.stack.Pop(); continue; }
                    if (top.Current is IEnumerator nested) { r.stack.Push(nested); continue; }
                    r.wait = top.Current;
                    if (r.wait is WaitForSeconds w) r.resumeAt = Time.time + w._seconds;
                    return true;
                }
            }
            catch (Exception e) { Log("Exception in coroutine of " + r.owner.GetType().Name + ": " + e); }
            r.handle._done = true;
            _routines.Remove(r);
            return false;
        }

        // 2D triggers: box overlap between active colliders, entering this frame.

        static void Triggers()
        {
            // Enter events fire for any two overlapping enabled BoxCollider2D on different
            // objects, with no trigger flag or Rigidbody2D needed and no stay or exit messages.
            // Unity needs one collider marked as a trigger and a Rigidbody2D on one of them.
            var boxes = All().Where(g => g.activeInHierarchy)
                .SelectMany(g => g._components.OfType<BoxCollider2D>().Where(c => c._enabled)).ToList();
            var now = new HashSet<(BoxCollider2D, BoxCollider2D)>();
            for (int i = 0; i < boxes.Count; i++)
                for (int j = i + 1; j < boxes.Count; j++)
                {
                    BoxCollider2D a = boxes[i], b = boxes[j];
                    if (a.gameObject == b.gameObject || !a.Overlaps(b)) continue;
                    var key = a._id < b._id ? (a, b) : (b, a);
                    now.Add(key);
                    if (_touching.Contains(key)) continue;
                    foreach (MonoBehaviour m in a.gameObject.GetComponents<MonoBehaviour>())
                        if (m._live && a.IsAlive && b.IsAlive) Send(m, "OnTriggerEnter2D", b);
                    foreach (MonoBehaviour m in b.gameObject.GetComponents<MonoBehaviour>())
                        if (m._live && a.IsAlive && b.IsAlive) Send(m, "OnTriggerEnter2D", a);
                }
            _touching = now;
        }
    }

    public static class Time
    {
        /// <summary>
        /// Time advances 0.02 seconds per Frame call, not by the clock, so it runs as fast as the
        /// host calls Frame; Unity's time follows real elapsed time.
        /// </summary>
        public static float time { get { return (float)(Host._frames * 0.02); } }
        public static float fixedTime { get { return time; } }
        public static float fixedDeltaTime { get { return 0.02f; } }
    }

    /// <summary>
    /// Only three keys exist here, with the same numbers as Unity's KeyCode.
    /// </summary>
    public enum KeyCode { UpArrow = 273, RightArrow = 275, LeftArrow = 276 }

    public static class Input
    {
        internal static readonly HashSet<(string, object)> _edges = new HashSet<(string, object)>();

        public static Vector3 mousePosition { get; internal set; }
        /// <summary>
        /// Only press and release edges exist, each true for the frame after the Host call; there
        /// is no GetKey for held keys as Unity has.
        /// </summary>
        public static bool GetKeyDown(KeyCode key) { return _edges.Contains(("down", key)); }
        public static bool GetKeyUp(KeyCode key) { return _edges.Contains(("up", key)); }
        public static bool GetMouseButtonDown(int button) { return _edges.Contains(("down", button)); }
        public static bool GetMouseButtonUp(int button) { return _edges.Contains(("up", button)); }
    }

    public static class Debug
    {
        public static void Log(object message) { Host.Log(message == null ? "Null" : message.ToString()); }
        /// <summary>
        /// Warnings and errors become plain log lines with a text prefix, where Unity logs them
        /// with their own severity.
        /// </summary>
        public static void LogWarning(object message) { Log("Warning: " + message); }
        public static void LogError(object message) { Log("Error: " + message); }
    }
}
