// Stand-in for the Unity engine (UnityEngine and its UI, EventSystems, Events, SceneManagement,
// Serialization and U2D parts). Not Unity: a small runtime that keeps objects, components, a
// hierarchy, the life cycle (Awake/Start/Update/OnDestroy), coroutines, Invoke, scenes and a fixed
// time step, with only the members the game's scripts call. Art and audio are blank placeholders.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>The runtime that plays Unity's part: scene building, frames and the object registry.</summary>
    public static class Engine
    {
        public static readonly Dictionary<string, Action> Scenes = new Dictionary<string, Action>();
        public static string ActiveScene;
        public static string PendingScene;
        public static AsyncOperation PendingOperation;
        public static float Step = 1f / 30f;
        public static Action<string> Log = Console.WriteLine;
        internal static readonly List<GameObject> All = new List<GameObject>();
        internal static readonly List<MonoBehaviour> Behaviours = new List<MonoBehaviour>();
        internal static readonly List<Routine> Routines = new List<Routine>();
        internal static readonly List<Action> FrameHooks = new List<Action>();
        static readonly List<Object> destroyQueue = new List<Object>();
        internal static bool Building;
        static readonly Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();

        public static IEnumerable<GameObject> Objects => All.Where(g => !g.destroyed && !g.IsTemplate);

        public static void Reset()
        {
            foreach (var g in All.ToList()) { g.destroyed = true; foreach (var c in g.components) c.destroyed = true; }
            All.Clear(); Behaviours.Clear(); Routines.Clear(); destroyQueue.Clear();
            PendingScene = null; ActiveScene = null; Time.time = 0; Random.Source = new System.Random(1);
            foreach (var h in ResetHooks) h();
        }
        public static readonly List<Action> ResetHooks = new List<Action>();

        public static void AddFrameHook(Action a) { if (!FrameHooks.Contains(a)) FrameHooks.Add(a); }

        /// <summary>Ends the current scene (not the persistent objects) and builds scene <paramref name="name"/>.</summary>
        public static void LoadScene(string name)
        {
            if (!Scenes.TryGetValue(name, out var build)) { Log("No scene named " + name); return; }
            foreach (var g in All.ToList())
                if (!g.destroyed && g.Root == g && !g.persistent) DestroyNow(g);
            Routines.RemoveAll(r => r.owner == null);
            ActiveScene = name;
            Building = true;
            try { build(); } catch (Exception e) { LogError(e); } finally { Building = false; }
            foreach (var b in Behaviours.ToList())
                if (!b.awoken && b.gameObject.activeInHierarchy && !b.gameObject.IsTemplate) Awake(b);
        }

        public static void RunFrames(int count) { for (int i = 0; i < count; i++) Frame(); }
        public static void RunSeconds(float seconds) => RunFrames(Math.Max(1, (int)Math.Round(seconds / Step)));

        public static void Frame()
        {
            if (PendingScene != null)
            {
                var s = PendingScene; var op = PendingOperation; PendingScene = null;
                LoadScene(s);
                if (op != null) op.isDone = true;
            }
            Time.deltaTime = Step * Time.timeScale;
            foreach (var b in Behaviours.ToList())
                if (!b.started && b.isActiveAndEnabled && b.awoken) { b.started = true; Call(b, "Start"); }
            foreach (var b in Behaviours.ToList())
                if (b.started && b.isActiveAndEnabled) Call(b, "Update");
            foreach (var r in Routines.ToList())
            {
                if (r.done) continue;
                if (r.owner != null && (r.owner.destroyed || !r.owner.gameObject.activeInHierarchy)) { r.done = true; continue; }
                if (r.Ready()) Advance(r);
            }
            Routines.RemoveAll(r => r.done);
            foreach (var h in FrameHooks.ToList()) Guard(h);
            Time.time += Time.deltaTime; Time.fixedTime = Time.time;
            FlushDestroyed();
        }

        /// <summary>
        /// A component with its field initializers run, as Unity makes it: through its parameterless
        /// constructor or, when it has none, through its first one with default arguments.
        /// </summary>
        internal static Component New(Type t)
        {
            const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
            if (t.GetConstructor(flags, null, Type.EmptyTypes, null) != null) return (Component)Activator.CreateInstance(t, true);
            var c = System.Runtime.Serialization.FormatterServices.GetUninitializedObject(t);
            var ctor = t.GetConstructors(flags)[0];
            var args = ctor.GetParameters().Select(p => p.HasDefaultValue ? p.DefaultValue : p.ParameterType.IsValueType ? Activator.CreateInstance(p.ParameterType) : null);
            ctor.Invoke(c, args.ToArray());
            return (Component)c;
        }

        internal static void Guard(Action a)
        {
            try { a(); }
            catch (Exception e) { LogError(e); }
        }

        public static void LogError(Exception e)
        {
            while (e is TargetInvocationException && e.InnerException != null) e = e.InnerException;
            Log("Exception: " + e.GetType().Name + ": " + e.Message + "\n" + e.StackTrace);
        }

        internal static MethodInfo Method(Type t, string name)
        {
            var key = t.FullName + "." + name;
            if (methods.TryGetValue(key, out var m)) return m;
            for (var x = t; x != null && x != typeof(MonoBehaviour); x = x.BaseType)
            {
                m = x.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(mi => mi.Name == name && mi.GetParameters().Length <= 1);
                if (m != null) break;
            }
            methods[key] = m;
            return m;
        }

        internal static object Call(MonoBehaviour b, string name, object arg = null)
        {
            var m = Method(b.GetType(), name);
            if (m == null) return null;
            try { return m.Invoke(b, m.GetParameters().Length == 1 ? new[] { arg } : null); }
            catch (Exception e) { LogError(e); return null; }
        }

        internal static void Awake(MonoBehaviour b)
        {
            if (b.awoken) return;
            b.awoken = true;
            Call(b, "Awake");
        }

        internal static void WakeTree(GameObject g)
        {
            if (Building || g.IsTemplate || !g.activeInHierarchy) return;
            foreach (var c in g.components.ToList()) if (c is MonoBehaviour mb && !mb.destroyed) Awake(mb);
            foreach (var t in g.transform.children.ToList()) WakeTree(t.gameObject);
        }

        internal static Routine Start(MonoBehaviour owner, IEnumerator e)
        {
            var r = new Routine { owner = owner, e = e };
            Advance(r);
            if (!r.done) Routines.Add(r);
            return r;
        }

        static void Advance(Routine r)
        {
            try
            {
                if (!r.e.MoveNext()) { r.done = true; return; }
                var y = r.e.Current;
                r.until = y is WaitForSeconds w ? Time.time + w.seconds : -1;
                r.inner = y as Coroutine;
            }
            catch (Exception ex) { r.done = true; LogError(ex); }
        }

        public static void Schedule(float delay, Action a) => Start(null, Delay(delay, a));
        static IEnumerator Delay(float delay, Action a) { yield return new WaitForSeconds(delay); a(); }

        internal static void QueueDestroy(Object o) { if (!destroyQueue.Contains(o)) destroyQueue.Add(o); }

        static void FlushDestroyed()
        {
            while (destroyQueue.Count > 0)
            {
                var o = destroyQueue[0]; destroyQueue.RemoveAt(0);
                DestroyNow(o);
            }
        }

        internal static void DestroyNow(Object o)
        {
            if (o == null || o.destroyed) return;
            if (o is GameObject g)
            {
                foreach (var t in g.transform.children.ToList()) DestroyNow(t.gameObject);
                foreach (var c in g.components.ToList()) DestroyNow(c);
                g.destroyed = true;
                if (g.transform.parent != null) g.transform.parent.children.Remove(g.transform);
                All.Remove(g);
            }
            else if (o is Component c)
            {
                if (c is MonoBehaviour mb)
                {
                    if (mb.awoken) Call(mb, "OnDestroy");
                    Behaviours.Remove(mb);
                }
                c.destroyed = true;
                if (!(c is Transform)) c.gameObject.components.Remove(c);
            }
            else o.destroyed = true;
        }

        // ---- Instantiate: a deep copy of the object tree with inner references re-pointed ----
        internal static GameObject Clone(GameObject src)
        {
            var map = new Dictionary<object, object>();
            var copy = CloneTree(src, null, map);
            foreach (var pair in map.ToList())
                if (pair.Key is Component sc && !(sc is Transform))
                    CopyFields(sc, (Component)pair.Value, map);
            foreach (var pair in map.ToList())
                if (pair.Key is Transform st) CopyTransform(st, (Transform)pair.Value);
            return copy;
        }

        static GameObject CloneTree(GameObject src, Transform parent, Dictionary<object, object> map)
        {
            var was = Building; Building = true;
            var g = new GameObject(src.name);
            Building = was;
            g.activeSelf = src.activeSelf;
            map[src] = g; map[src.transform] = g.transform;
            if (parent != null) { g.transform._parent = parent; parent.children.Add(g.transform); }
            foreach (var c in src.components)
            {
                if (c is Transform) continue;
                var nc = New(c.GetType());
                g.Attach(nc);
                map[c] = nc;
            }
            foreach (var t in src.transform.children) CloneTree(t.gameObject, g.transform, map);
            return g;
        }

        static void CopyTransform(Transform s, Transform d)
        {
            d.localPosition = s.localPosition; d.localScale = s.localScale; d.localRotation = s.localRotation;
            if (s is RectTransform rs && d is RectTransform rd) { rd.sizeDelta = rs.sizeDelta; rd.pivot = rs.pivot; }
        }

        public static IEnumerable<FieldInfo> SerializedFields(Type t)
        {
            for (var x = t; x != null && x != typeof(MonoBehaviour) && x != typeof(Component) && x != typeof(Object); x = x.BaseType)
                foreach (var f in x.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (!f.IsInitOnly && !f.IsNotSerialized && (f.IsPublic || f.IsDefined(typeof(SerializeField), true)) && Serializable(f.FieldType, true))
                        yield return f;
        }

        /// <summary>What Unity's serializer keeps: values, strings, engine objects, [Serializable] records, and one-level lists and arrays of them.</summary>
        static bool Serializable(Type t, bool outer)
        {
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t) || typeof(Events.UnityEventBase).IsAssignableFrom(t)) return true;
            if (outer && t.IsArray && t.GetArrayRank() == 1) return Serializable(t.GetElementType(), false);
            if (outer && t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return Serializable(t.GetGenericArguments()[0], false);
            return !t.IsGenericType && !t.IsArray && !t.IsAbstract && !t.IsInterface && !typeof(Delegate).IsAssignableFrom(t)
                && t.IsSerializable && !typeof(IEnumerable).IsAssignableFrom(t);
        }

        static void CopyFields(object s, object d, Dictionary<object, object> map)
        {
            foreach (var f in SerializedFields(s.GetType())) f.SetValue(d, CopyValue(f.GetValue(s), map));
        }

        static object CopyValue(object v, Dictionary<object, object> map)
        {
            if (v == null) return null;
            if (v is Object o) return map.TryGetValue(o, out var m) ? m : o;
            var t = v.GetType();
            if (v is Events.UnityEventBase ue) return ue.CloneWith(x => x != null && map.TryGetValue(x, out var mx) ? (Object)mx : x);
            if (t.IsPrimitive || t.IsEnum || v is string || t.IsValueType || v is Delegate) return v;
            if (v is Array a)
            {
                var na = Array.CreateInstance(t.GetElementType(), a.Length);
                for (int i = 0; i < a.Length; i++) na.SetValue(CopyValue(a.GetValue(i), map), i);
                return na;
            }
            if (v is IList l && t.IsGenericType)
            {
                var nl = (IList)Activator.CreateInstance(t);
                foreach (var e in l) nl.Add(CopyValue(e, map));
                return nl;
            }
            if (t.IsSerializable && !(v is IDictionary) && t.GetConstructor(Type.EmptyTypes) != null && !(v is Events.UnityEventBase))
            {
                var n = Activator.CreateInstance(t);
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)) f.SetValue(n, CopyValue(f.GetValue(v), map));
                return n;
            }
            return v;
        }
    }

    internal class Routine
    {
        public MonoBehaviour owner; public IEnumerator e; public float until = -1; public Coroutine inner; public bool done;
        public bool Ready() => (until < 0 || Time.time + 1e-4f >= until) && (inner == null || inner.routine.done);
    }

    public class Object
    {
        internal bool destroyed;
        static int lastId;
        readonly int id = ++lastId;
        public int GetInstanceID() => id;
        private string _name = "";
        public virtual string name { get => _name; set => _name = value; }

        public static bool operator ==(Object a, Object b)
        {
            bool an = ReferenceEquals(a, null) || a.destroyed, bn = ReferenceEquals(b, null) || b.destroyed;
            if (an || bn) return an && bn;
            return ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) => !(a == b);
        public static implicit operator bool(Object o) => !ReferenceEquals(o, null) && !o.destroyed;
        public override bool Equals(object o) => o is Object ob ? this == ob : (o == null && destroyed);
        public override int GetHashCode() => base.GetHashCode();
        public override string ToString() => name;

        public static T Instantiate<T>(T original) where T : Object => (T)Instantiate((Object)original);
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            var r = Instantiate(original);
            var t = (r as GameObject)?.transform ?? (r as Component)?.transform;
            if (t != null) { t.position = position; t.rotation = rotation; }
            return r;
        }
        public static Object Instantiate(Object original)
        {
            if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject src = original as GameObject ?? (original as Component)?.gameObject;
            // An object that is neither a GameObject nor a Component comes back as the same
            // instance, unlike Unity, which copies assets such as a ScriptableObject.
            if (src == null) return original;
            var copy = Engine.Clone(src);
            copy.name = src.name + "(Clone)";
            Engine.WakeTree(copy);
            if (original is GameObject) return copy;
            return copy.GetComponent(original.GetType());
        }
        public static void Destroy(Object o) { if (o != null) Engine.QueueDestroy(o); }
        public static void DontDestroyOnLoad(Object o)
        {
            var g = o as GameObject ?? (o as Component)?.gameObject;
            if (g != null) g.Root.persistent = true;
        }
        public static T FindObjectOfType<T>() where T : Object => (T)FindObjectOfType(typeof(T));
        public static Object FindObjectOfType(Type t)
        {
            foreach (var g in Engine.Objects)
                if (g.activeInHierarchy) { var c = g.GetComponent(t); if (c != null) return c; }
            return null;
        }
    }

    public class ScriptableObject : Object { }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        public Transform transform { get; private set; }
        internal bool persistent, template;
        public bool activeSelf { get; internal set; } = true;

        public GameObject() : this("New Game Object") { }
        public GameObject(string name, params Type[] types)
        {
            this.name = name;
            // Every object gets a RectTransform here, unlike Unity, where a plain new GameObject
            // gets a Transform.
            transform = new RectTransform();
            Attach(transform);
            Engine.All.Add(this);
            foreach (var t in types) AddComponent(t);
        }

        public GameObject gameObject => this;
        internal GameObject Root => transform.parent == null ? this : transform.parent.gameObject.Root;
        internal bool IsTemplate => Root.template;
        /// <summary>Marks a root object as a prefab template: no life cycle, not found by Find.</summary>
        public void MakeTemplate() => template = true;

        public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            if (activeSelf == value) return;
            activeSelf = value;
            if (value) Engine.WakeTree(this);
        }

        internal void Attach(Component c)
        {
            c.gameObject = this;
            components.Add(c);
            if (c is MonoBehaviour mb) Engine.Behaviours.Add(mb);
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
        public Component AddComponent(Type t)
        {
            var c = Engine.New(t);
            Attach(c);
            if (c is MonoBehaviour mb && !Engine.Building && activeInHierarchy && !IsTemplate) Engine.Awake(mb);
            return c;
        }

        public Component GetComponent(Type t) => components.FirstOrDefault(c => !c.destroyed && t.IsInstanceOfType(c));
        public T GetComponent<T>() => (T)(object)GetComponent(typeof(T));
        public T[] GetComponents<T>() => components.Where(c => !c.destroyed).OfType<T>().ToArray();
        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            var list = new List<T>();
            Collect(this, list, includeInactive);
            return list.ToArray();
        }
        static void Collect<T>(GameObject g, List<T> list, bool inactive)
        {
            if (!inactive && !g.activeInHierarchy) return;
            list.AddRange(g.GetComponents<T>());
            foreach (var t in g.transform.children) Collect(t.gameObject, list, inactive);
        }

        public static GameObject Find(string name)
        {
            if (name == null) return null;
            if (name.Contains("/"))
            {
                var parts = name.Trim('/').Split('/');
                var first = Engine.Objects.FirstOrDefault(g => g.activeInHierarchy && g.name == parts[0] && g.transform.parent == null);
                var t = first?.transform;
                for (int i = 1; t != null && i < parts.Length; i++) t = t.Find(parts[i]);
                return t != null && t.gameObject.activeInHierarchy ? t.gameObject : null;
            }
            return Engine.Objects.FirstOrDefault(g => g.name == name && g.activeInHierarchy);
        }
    }

    public class Component : Object
    {
        private GameObject _go;
        public GameObject gameObject { get => _go; internal set => _go = value; }
        public Transform transform => _go.transform;
        public override string name { get => _go.name; set => _go.name = value; }
        public T GetComponent<T>() => _go.GetComponent<T>();
        public Component GetComponent(Type t) => _go.GetComponent(t);
        public T[] GetComponents<T>() => _go.GetComponents<T>();
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) => _go.GetComponentsInChildren<T>(includeInactive);
    }

    public class Behaviour : Component
    {
        public bool enabled { get; set; } = true;
        public bool isActiveAndEnabled => enabled && !destroyed && gameObject != null && gameObject.activeInHierarchy && !gameObject.IsTemplate;
    }

    public class Coroutine : YieldInstruction { internal Routine routine; }
    public class YieldInstruction { }
    public sealed class WaitForSeconds : YieldInstruction { internal float seconds; public WaitForSeconds(float seconds) { this.seconds = seconds; } }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started;
        public Coroutine StartCoroutine(IEnumerator routine) => new Coroutine { routine = Engine.Start(this, routine) };
        public Coroutine StartCoroutine(string methodName, object value = null)
        {
            var m = GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            var e = (IEnumerator)m.Invoke(this, m.GetParameters().Length == 1 ? new[] { value } : null);
            return StartCoroutine(e);
        }
        public void Invoke(string methodName, float time)
        {
            Engine.Start(this, InvokeLater(methodName, time));
        }
        IEnumerator InvokeLater(string methodName, float time)
        {
            yield return new WaitForSeconds(time);
            Engine.Call(this, methodName);
        }
    }

    public class Transform : Component, IEnumerable
    {
        internal Transform _parent;
        internal readonly List<Transform> children = new List<Transform>();
        public Vector3 localPosition { get; set; }
        public Vector3 localScale { get; set; } = Vector3.one;
        public Quaternion localRotation { get; set; } = Quaternion.identity;

        public Transform parent { get => _parent; set => SetParent(value, true); }
        public int childCount => children.Count;
        public IEnumerator GetEnumerator() => children.ToList().GetEnumerator();

        public void SetParent(Transform p, bool worldPositionStays)
        {
            if (p == _parent) return;
            var world = position;
            bool wasActive = gameObject.activeInHierarchy;
            _parent?.children.Remove(this);
            _parent = p;
            p?.children.Add(this);
            if (worldPositionStays) position = world;
            if (!wasActive && gameObject.activeInHierarchy) Engine.WakeTree(gameObject);
        }

        public Vector3 lossyScale => _parent == null ? localScale : Vector3.Scale(_parent.lossyScale, localScale);
        public Vector3 position
        {
            get => _parent == null ? localPosition : _parent.TransformPoint(localPosition);
            set => localPosition = _parent == null ? value : _parent.InverseTransformPoint(value);
        }
        /// <summary>
        /// Rotation is only the local rotation, with no parent rotation applied, unlike Unity,
        /// where rotation composes the rotations of all parents.
        /// </summary>
        public Quaternion rotation { get => localRotation; set => localRotation = value; }
        public Vector3 eulerAngles { get => localRotation.eulerAngles; set => localRotation = Quaternion.Euler(value.x, value.y, value.z); }
        /// <summary>
        /// A stored value that rotation never changes, unlike Unity, where up is derived from the
        /// transform's rotation.
        /// </summary>
        public Vector3 up { get; set; } = new Vector3(0, 1, 0);
        /// <summary>
        /// Only the parent position and scale are applied, never rotation, unlike Unity's
        /// TransformPoint, which also rotates the point.
        /// </summary>
        public Vector3 TransformPoint(Vector3 p) => position + Vector3.Scale(lossyScale, p);
        public Vector3 InverseTransformPoint(Vector3 p)
        {
            var s = lossyScale; var d = p - position;
            return new Vector3(s.x == 0 ? 0 : d.x / s.x, s.y == 0 ? 0 : d.y / s.y, s.z == 0 ? 0 : d.z / s.z);
        }
        public void Rotate(float x, float y, float z) => eulerAngles = eulerAngles + new Vector3(x, y, z);
        public void Rotate(Vector3 e) => Rotate(e.x, e.y, e.z);
        public void SetAsLastSibling() { if (_parent != null) { _parent.children.Remove(this); _parent.children.Add(this); } }
        public Transform Find(string n)
        {
            if (n.Contains("/")) { var t = this; foreach (var p in n.Split('/')) { t = t?.Find(p); } return t; }
            return children.FirstOrDefault(c => c.name == n);
        }
    }

    public class RectTransform : Transform
    {
        public Vector2 sizeDelta { get; set; } = new Vector2(100, 100);
        public Vector2 pivot { get; set; } = new Vector2(0.5f, 0.5f);
        public Rect rect => new Rect(-pivot.x * sizeDelta.x, -pivot.y * sizeDelta.y, sizeDelta.x, sizeDelta.y);
    }

    public static class RectTransformUtility
    {
        /// <summary>
        /// The camera is ignored and the result is always true, unlike Unity, which uses the camera
        /// and returns false when the point cannot be mapped onto the rectangle's plane.
        /// </summary>
        public static bool ScreenPointToLocalPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector2 localPoint)
        {
            localPoint = rect.InverseTransformPoint(screenPoint);
            return true;
        }
    }

    // ---------- values ----------
    [Serializable]
    public struct Vector2
    {
        public float x, y;
        public Vector2(float x, float y) { this.x = x; this.y = y; }
        public static Vector2 zero => new Vector2(0, 0);
        public static Vector2 one => new Vector2(1, 1);
        public float sqrMagnitude => x * x + y * y;
        public static implicit operator Vector3(Vector2 v) => new Vector3(v.x, v.y, 0);
        public static implicit operator Vector2(Vector3 v) => new Vector2(v.x, v.y);
        public static Vector2 operator +(Vector2 a, Vector2 b) => new Vector2(a.x + b.x, a.y + b.y);
        public static Vector2 operator -(Vector2 a, Vector2 b) => new Vector2(a.x - b.x, a.y - b.y);
        public static Vector2 operator *(Vector2 a, float d) => new Vector2(a.x * d, a.y * d);
        public static bool operator ==(Vector2 a, Vector2 b) => (a - b).sqrMagnitude < 1e-10f;
        public static bool operator !=(Vector2 a, Vector2 b) => !(a == b);
        public override bool Equals(object o) => o is Vector2 v && this == v;
        public override int GetHashCode() => x.GetHashCode() ^ y.GetHashCode();
        public override string ToString() => $"({x:0.##}, {y:0.##})";
    }

    [Serializable]
    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
        public Vector3(float x, float y) : this(x, y, 0) { }
        public static Vector3 zero => new Vector3(0, 0, 0);
        public static Vector3 one => new Vector3(1, 1, 1);
        public float magnitude => (float)Math.Sqrt(sqrMagnitude);
        public float sqrMagnitude => x * x + y * y + z * z;
        public void Set(float newX, float newY, float newZ) { x = newX; y = newY; z = newZ; }
        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
        public static Vector3 operator /(Vector3 a, float d) => new Vector3(a.x / d, a.y / d, a.z / d);
        public static bool operator ==(Vector3 a, Vector3 b) => (a - b).sqrMagnitude < 1e-10f;
        public static bool operator !=(Vector3 a, Vector3 b) => !(a == b);
        public override bool Equals(object o) => o is Vector3 v && this == v;
        public override int GetHashCode() => x.GetHashCode() ^ y.GetHashCode() ^ z.GetHashCode();
        public static float Distance(Vector3 a, Vector3 b) => (a - b).magnitude;
        public static Vector3 Lerp(Vector3 a, Vector3 b, float t) { t = Mathf.Clamp01(t); return a + (b - a) * t; }
        public static Vector3 Scale(Vector3 a, Vector3 b) => new Vector3(a.x * b.x, a.y * b.y, a.z * b.z);
        public static Vector3 LerpUnclamped(Vector3 a, Vector3 b, float t) => a + (b - a) * t;
        public override string ToString() => $"({x:0.##}, {y:0.##}, {z:0.##})";
    }

    [Serializable]
    public struct Quaternion
    {
        public float x, y, z, w;
        public Quaternion(float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; }
        public static Quaternion identity => new Quaternion(0, 0, 0, 1);
        const float Rad = (float)(Math.PI / 180);
        public static Quaternion Euler(float ex, float ey, float ez)
        {
            double cx = Math.Cos(ex * Rad / 2), sx = Math.Sin(ex * Rad / 2), cy = Math.Cos(ey * Rad / 2), sy = Math.Sin(ey * Rad / 2), cz = Math.Cos(ez * Rad / 2), sz = Math.Sin(ez * Rad / 2);
            return new Quaternion((float)(sx * cy * cz + cx * sy * sz), (float)(cx * sy * cz - sx * cy * sz), (float)(cx * cy * sz - sx * sy * cz), (float)(cx * cy * cz + sx * sy * sz));
        }
        public Vector3 eulerAngles
        {
            get
            {
                double sinr = 2 * (w * x + y * z), cosr = 1 - 2 * (x * x + y * y);
                double sinp = 2 * (w * y - z * x);
                double siny = 2 * (w * z + x * y), cosy = 1 - 2 * (y * y + z * z);
                float ax = (float)(Math.Atan2(sinr, cosr) / Rad), ay = (float)((Math.Abs(sinp) >= 1 ? Math.PI / 2 * Math.Sign(sinp) : Math.Asin(sinp)) / Rad), az = (float)(Math.Atan2(siny, cosy) / Rad);
                return new Vector3((ax + 360) % 360, (ay + 360) % 360, (az + 360) % 360);
            }
        }
        /// <summary>
        /// The result is neither normalized nor taken along the shorter path, unlike Unity's
        /// Quaternion.Lerp, which returns a normalized rotation.
        /// </summary>
        public static Quaternion Lerp(Quaternion a, Quaternion b, float t) =>
            new Quaternion(a.x + (b.x - a.x) * t, a.y + (b.y - a.y) * t, a.z + (b.z - a.z) * t, a.w + (b.w - a.w) * t);
        public override string ToString() => eulerAngles.ToString();
    }

    [Serializable]
    public struct Color
    {
        public float r, g, b, a;
        public Color(float r, float g, float b, float a = 1) { this.r = r; this.g = g; this.b = b; this.a = a; }
        public static Color white => new Color(1, 1, 1, 1);
    }

    public struct Rect
    {
        public float x, y, width, height;
        public Rect(float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }
        public float xMax => x + width;
    }

    public struct Resolution { public int width, height; }

    public static class Mathf
    {
        public static float Abs(float f) => Math.Abs(f);
        public static int Abs(int f) => Math.Abs(f);
        public static float Floor(float f) => (float)Math.Floor(f);
        public static int CeilToInt(float f) => (int)Math.Ceiling(f);
        public static float Lerp(float a, float b, float t) => a + (b - a) * Clamp01(t);
        public static float Max(float a, float b) => Math.Max(a, b);
        public static float Min(float a, float b) => Math.Min(a, b);
        public static int Max(int a, int b) => Math.Max(a, b);
        public static int Min(int a, int b) => Math.Min(a, b);
        public static float Pow(float f, float p) => (float)Math.Pow(f, p);
        public static float Sqrt(float f) => (float)Math.Sqrt(f);
        public static float Clamp01(float v) => v < 0 ? 0 : v > 1 ? 1 : v;
    }

    public static class Random
    {
        /// <summary>
        /// Seeded with a fixed value, and Engine.Reset seeds it again, so every run gives the same
        /// sequence, unlike Unity, which seeds differently on each start.
        /// </summary>
        public static System.Random Source = new System.Random(1);
        public static float Range(float min, float max) => min + (float)Source.NextDouble() * (max - min);
        public static int Range(int min, int max) => max <= min ? min : Source.Next(min, max);
        public static float value => (float)Source.NextDouble();
    }

    public static class Time
    {
        public static float deltaTime { get; internal set; } = 1f / 30f;
        public static float time { get; internal set; }
        public static float fixedTime { get; internal set; }
        public static float fixedDeltaTime { get; } = 0.02f;
        public static float timeScale { get; set; } = 1;
    }

    public static class Debug
    {
        /// <summary>
        /// The message is discarded, unlike Unity, which writes it to the console and log.
        /// </summary>
        public static void Log(object message) { }
        public static void LogException(Exception exception) => Engine.LogError(exception);
    }

    public enum RuntimePlatform { OSXEditor, OSXPlayer, WindowsPlayer, WindowsEditor, IPhonePlayer, Android, LinuxPlayer, LinuxEditor, WebGLPlayer, MetroPlayerX86, MetroPlayerX64, MetroPlayerARM, PS4, tvOS }
    public enum SystemLanguage { English, Russian }
    public enum CursorMode { Auto, ForceSoftware }
    public enum KeyCode { None, Mouse0 }
    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }
    public enum AudioRolloffMode { Logarithmic, Linear, Custom }

    public static class Application
    {
        /// <summary>
        /// Always LinuxPlayer whatever the host, unlike Unity, which reports the platform actually
        /// running.
        /// </summary>
        public static RuntimePlatform platform => RuntimePlatform.LinuxPlayer;
        public static string companyName = "Company";
        public static string streamingAssetsPath => Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "StreamingAssets");
        static string _persistent;
        public static string persistentDataPath
        {
            // Taken from the GAME_SAVE_DIR environment variable or a folder under local
            // application data, and assignable, unlike Unity, where persistentDataPath is read
            // only and chosen by the platform.
            get => _persistent ?? (_persistent = Environment.GetEnvironmentVariable("GAME_SAVE_DIR") ?? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "match3-saves"));
            set => _persistent = value;
        }
        public static Action OnQuit = () => Environment.Exit(0);
        public static void Quit() => OnQuit();
    }

    public static class PlayerPrefs
    {
        /// <summary>
        /// Values live only in memory for the process, so nothing is stored between runs, unlike
        /// Unity, which keeps PlayerPrefs on disk.
        /// </summary>
        static readonly Dictionary<string, object> values = new Dictionary<string, object>();
        public static void SetString(string key, string value) => values[key] = value;
        public static string GetString(string key) => values.TryGetValue(key, out var v) ? v as string ?? "" : "";
        public static void SetInt(string key, int value) => values[key] = value;
        public static void DeleteKey(string key) => values.Remove(key);
        /// <summary>
        /// Does nothing, since nothing is written to disk.
        /// </summary>
        public static void Save() { }
    }

    public static class Screen
    {
        public static Resolution currentResolution = new Resolution { width = 1920, height = 1080 };
        public static bool fullScreen = true;
        /// <summary>
        /// Width and height are ignored and only the full-screen flag is kept, unlike Unity, which
        /// changes the screen size.
        /// </summary>
        public static void SetResolution(int width, int height, bool fullscreen) { fullScreen = fullscreen; }
    }

    public static class Cursor
    {
        public static Texture2D current;
        public static CursorMode mode;
        public static void SetCursor(Texture2D texture, Vector2 hotspot, CursorMode cursorMode) { current = texture; mode = cursorMode; }
    }

    public struct Touch { public TouchPhase phase; public Vector2 position; }

    public static class Input
    {
        public static Vector3 mousePosition;
        /// <summary>
        /// No input ever arrives: there are no touches and every mouse and key query is false,
        /// unlike Unity, which reports the device state.
        /// </summary>
        public static int touchCount => 0;
        public static Touch GetTouch(int index) => new Touch();
        public static bool GetMouseButton(int b) => false;
        public static bool GetMouseButtonDown(int b) => false;
        public static bool GetMouseButtonUp(int b) => false;
        public static bool GetKeyDown(KeyCode k) => false;
    }

    /// <summary>
    /// Draws nothing and returns the selection unchanged, so a click can never change it.
    /// </summary>
    public static class GUILayout { public static int Toolbar(int selected, string[] texts) => selected; }

    public static class JsonUtility
    {
        /// <summary>
        /// Deserialized with Newtonsoft defaults, which set public properties too and skip private
        /// fields marked [SerializeField], unlike Unity's JsonUtility, which uses public fields and
        /// [SerializeField] fields only.
        /// </summary>
        public static T FromJson<T>(string json) => Newtonsoft.Json.JsonConvert.DeserializeObject<T>(json);
    }

    // ---------- assets: blank placeholders ----------
    public class TextAsset : Object
    {
        public string text { get; }
        public TextAsset(string text) { this.text = text; }
    }
    public class Texture : Object { public int width { get; protected set; } public int height { get; protected set; } }
    public sealed class Texture2D : Texture
    {
        public Texture2D(int width, int height) { this.width = width; this.height = height; }
        /// <summary>
        /// Returns true for any data and changes the size only when it finds a PNG header, whose
        /// big-endian width and height are at bytes 16 to 23; Unity's LoadImage decodes the pixels
        /// and returns false when it cannot.
        /// </summary>
        public bool LoadImage(byte[] data)
        {
            if (data.Length > 24 && data[1] == 'P' && data[2] == 'N' && data[3] == 'G')
            { width = data[16] << 24 | data[17] << 16 | data[18] << 8 | data[19]; height = data[20] << 24 | data[21] << 16 | data[22] << 8 | data[23]; }
            return true;
        }
    }
    public sealed class Sprite : Object
    {
        public Texture2D texture;
        /// <summary>
        /// The rectangle, pivot and pixels per unit are ignored, and the sprite only records the
        /// texture and its name.
        /// </summary>
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit) => new Sprite { texture = texture, name = texture?.name ?? "" };
    }
    public class Material : Object { }
    /// <summary>
    /// Every clip reports one second, whatever sound it stands for.
    /// </summary>
    public sealed class AudioClip : Object { public float length => 1f; }

    public static class Resources
    {
        public static string Root => Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Resources");
        public static Object Load(string path) => Load(path, typeof(Object));
        public static T Load<T>(string path) where T : Object => (T)Load(path, typeof(T));
        /// <summary>
        /// Only TextAssets are read from disk, from a .json file under the Resources folder; for
        /// texture, sprite, atlas, clip and other creatable types a blank object named after the
        /// path is returned whether or not any asset exists, unlike Unity, which returns null for a
        /// missing asset.
        /// </summary>
        public static Object Load(string path, Type type)
        {
            var file = Path.Combine(Root, path + ".json");
            if ((type == typeof(Object) || type == typeof(TextAsset)) && File.Exists(file))
                return new TextAsset(File.ReadAllText(file)) { name = Path.GetFileName(path) };
            if (type == typeof(TextAsset)) return null;
            if (type == typeof(Object)) return null;
            var name = Path.GetFileName(path);
            if (type == typeof(Texture2D)) return new Texture2D(32, 32) { name = name };
            if (type == typeof(Sprite)) return new Sprite { name = name };
            if (type == typeof(U2D.SpriteAtlas)) return new U2D.SpriteAtlas { name = name };
            if (type == typeof(AudioClip)) return new AudioClip { name = name };
            if (typeof(Object).IsAssignableFrom(type) && type.GetConstructor(Type.EmptyTypes) != null)
            { var o = (Object)Activator.CreateInstance(type); o.name = name; return o; }
            return null;
        }
        /// <summary>
        /// Always an empty array, unlike Unity, which returns every matching asset in the folder.
        /// </summary>
        public static T[] LoadAll<T>(string path) where T : Object => new T[0];
    }

    // ---------- plain components ----------
    public sealed class Camera : Behaviour
    {
        static Camera _main;
        /// <summary>
        /// A camera with no GameObject, created on first use, unlike Unity, where Camera.main finds
        /// an enabled camera tagged MainCamera or gives null.
        /// </summary>
        public static Camera main => _main ?? (_main = new Camera());
        public float aspect = 16f / 9f;
        /// <summary>
        /// Returns the point unchanged, with no projection, unlike Unity, which maps the screen
        /// point through the camera.
        /// </summary>
        public Vector3 ScreenToWorldPoint(Vector3 p) => p;
    }
    public sealed class CanvasGroup : Behaviour { public float alpha = 1; }
    public sealed class CanvasRenderer : Component { public float alpha = 1; public void SetAlpha(float a) => alpha = a; }
    public class Renderer : Component { public Material[] materials = new Material[0]; }
    public class MeshRenderer : Renderer { }
    public class SkinnedMeshRenderer : Renderer { }
    public sealed class Animation : Behaviour { }
    public class Animator : Behaviour
    {
        public string lastTrigger;
        public bool isInitialized => true;
        /// <summary>
        /// Only records the name and changes no animation state, unlike Unity's Animator.
        /// </summary>
        public void SetTrigger(string name) => lastTrigger = name;
        public void Rebind() { }
    }
    public sealed class AudioSource : Behaviour
    {
        public AudioClip clip; public float volume = 1; public float dopplerLevel = 1; public AudioRolloffMode rolloffMode;
        public bool isPlaying { get; private set; }
        /// <summary>
        /// isPlaying stays true until Pause or Stop, since no clip ever ends, unlike Unity, where
        /// it turns false when playback finishes.
        /// </summary>
        public void Play() => isPlaying = true;
        public void Pause() => isPlaying = false;
        public void Stop() => isPlaying = false;
    }
    public sealed class ParticleSystem : Component
    {
        public bool isPlaying { get; private set; }
        public bool isStopped => !isPlaying;
        MainModule _main = new MainModule();
        /// <summary>
        /// main returns a copy of a struct, so values set through it stay in that copy, unlike
        /// Unity, where MainModule writes through to the particle system.
        /// </summary>
        public MainModule main => _main;
        public void Play() => isPlaying = true;
        public void Stop() => isPlaying = false;
        public struct MainModule { public MinMaxCurve startLifetime { get; set; } public MinMaxGradient startColor { get; set; } }
        public struct MinMaxCurve { public float constant; public MinMaxCurve(float constant) { this.constant = constant; } public static implicit operator MinMaxCurve(float c) => new MinMaxCurve(c); }
        public struct MinMaxGradient { public Color color; public static implicit operator MinMaxGradient(Color c) => new MinMaxGradient { color = c }; }
    }

    public class AsyncOperation : YieldInstruction { public bool isDone { get; internal set; } }

    [AttributeUsage(AttributeTargets.Field)] public sealed class SerializeField : Attribute { }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        public static AsyncOperation LoadSceneAsync(string sceneName)
        {
            var op = new AsyncOperation();
            Engine.PendingScene = sceneName; Engine.PendingOperation = op;
            return op;
        }
    }
}

namespace UnityEngine.Serialization
{
    /// <summary>
    /// The old name is ignored, unlike Unity, which uses it to load data saved under that name.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field)] public class FormerlySerializedAsAttribute : Attribute { public FormerlySerializedAsAttribute(string oldName) { } }
}

namespace UnityEngine.U2D
{
    public class SpriteAtlas : Object
    {
        readonly Dictionary<string, Sprite> sprites = new Dictionary<string, Sprite>();
        /// <summary>
        /// Any name gives a sprite, made blank on first request and then reused, unlike Unity,
        /// which returns null for a name the atlas does not hold.
        /// </summary>
        public Sprite GetSprite(string name) => sprites.TryGetValue(name, out var s) ? s : sprites[name] = new Sprite { name = name };
    }
}

namespace UnityEngine.Events
{
    using System.Reflection;
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);

    /// <summary>
    /// Listeners set in a scene (target object and method name, as the Inspector keeps them) are
    /// persistent: they survive RemoveAllListeners and follow the copy when the object is instantiated.
    /// </summary>
    public abstract class UnityEventBase
    {
        internal class PersistentCall { public Object target; public string method; public object arg; public bool hasArg; }
        internal List<PersistentCall> persistent = new List<PersistentCall>();
        public void AddPersistentListener(Object target, string method) => persistent.Add(new PersistentCall { target = target, method = method });
        public void AddPersistentListener(Object target, string method, object arg) => persistent.Add(new PersistentCall { target = target, method = method, arg = arg, hasArg = true });
        internal void InvokePersistent(object[] args)
        {
            foreach (var p in persistent.ToList())
            {
                if (!p.target) continue;
                var pass = p.hasArg ? new[] { p.arg } : args;
                var m = p.target.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                    .FirstOrDefault(mi => mi.Name == p.method && mi.GetParameters().Length == pass.Length)
                    ?? p.target.GetType().GetMethod(p.method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
                if (m == null) { Engine.Log("No method " + p.method + " on " + p.target.GetType().Name); continue; }
                m.Invoke(p.target, m.GetParameters().Length == 0 ? null : pass);
            }
        }
        internal UnityEventBase CloneWith(Func<Object, Object> map)
        {
            var copy = (UnityEventBase)Activator.CreateInstance(GetType());
            copy.persistent = persistent.Select(p => new PersistentCall { target = map(p.target), method = p.method, arg = p.arg, hasArg = p.hasArg }).ToList();
            return copy;
        }
        protected abstract IEnumerable<Delegate> Runtime { get; }
        public IEnumerable<string> Targets => persistent.Select(p => p.target?.GetType().Name + "." + p.method)
            .Concat(Runtime.Select(c => c.Method.DeclaringType?.Name + "." + c.Method.Name));
    }

    [Serializable]
    public class UnityEvent : UnityEventBase
    {
        readonly List<UnityAction> calls = new List<UnityAction>();
        public void AddListener(UnityAction call) => calls.Add(call);
        public void RemoveListener(UnityAction call) => calls.Remove(call);
        public void RemoveAllListeners() => calls.Clear();
        public void Invoke() { InvokePersistent(new object[0]); foreach (var c in calls.ToList()) c(); }
        protected override IEnumerable<Delegate> Runtime => calls;
    }

    [Serializable]
    public abstract class UnityEvent<T0> : UnityEventBase
    {
        readonly List<UnityAction<T0>> calls = new List<UnityAction<T0>>();
        public void AddListener(UnityAction<T0> call) => calls.Add(call);
        public void RemoveListener(UnityAction<T0> call) => calls.Remove(call);
        public void RemoveAllListeners() => calls.Clear();
        public void Invoke(T0 arg) { InvokePersistent(new object[] { arg }); foreach (var c in calls.ToList()) c(arg); }
        protected override IEnumerable<Delegate> Runtime => calls;
    }
}

namespace UnityEngine.EventSystems
{
    public interface IEventSystemHandler { }
    public interface IPointerDownHandler : IEventSystemHandler { void OnPointerDown(PointerEventData eventData); }
    public interface IPointerUpHandler : IEventSystemHandler { void OnPointerUp(PointerEventData eventData); }
    public interface IPointerClickHandler : IEventSystemHandler { void OnPointerClick(PointerEventData eventData); }
    public interface IPointerEnterHandler : IEventSystemHandler { void OnPointerEnter(PointerEventData eventData); }
    public interface IPointerExitHandler : IEventSystemHandler { void OnPointerExit(PointerEventData eventData); }
    public interface IBeginDragHandler : IEventSystemHandler { void OnBeginDrag(PointerEventData eventData); }
    public interface IDragHandler : IEventSystemHandler { void OnDrag(PointerEventData eventData); }
    public interface IEndDragHandler : IEventSystemHandler { void OnEndDrag(PointerEventData eventData); }

    public class UIBehaviour : MonoBehaviour { }
    /// <summary>
    /// Created on first use with no GameObject, unlike Unity, where current is null until an
    /// EventSystem is enabled.
    /// </summary>
    public class EventSystem : UIBehaviour { static EventSystem _current; public static EventSystem current => _current ?? (_current = new EventSystem()); }

    public class BaseEventData { public BaseEventData(EventSystem eventSystem) { } }
    public class PointerEventData : BaseEventData
    {
        public enum InputButton { Left, Right, Middle }
        public PointerEventData(EventSystem eventSystem) : base(eventSystem) { }
        public Vector2 position, delta;
        public InputButton button = InputButton.Left;
        public Camera enterEventCamera => Camera.main;
        public GameObject pointerEnter, pointerPress;
    }

    public static class ExecuteEvents
    {
        public delegate void EventFunction<T1>(T1 handler, BaseEventData eventData);
        public static EventFunction<IPointerDownHandler> pointerDownHandler = (h, d) => h.OnPointerDown((PointerEventData)d);
        public static EventFunction<IPointerUpHandler> pointerUpHandler = (h, d) => h.OnPointerUp((PointerEventData)d);
        public static EventFunction<IPointerClickHandler> pointerClickHandler = (h, d) => h.OnPointerClick((PointerEventData)d);
        public static EventFunction<IPointerEnterHandler> pointerEnterHandler = (h, d) => h.OnPointerEnter((PointerEventData)d);
        public static EventFunction<IPointerExitHandler> pointerExitHandler = (h, d) => h.OnPointerExit((PointerEventData)d);
        public static EventFunction<IBeginDragHandler> beginDragHandler = (h, d) => h.OnBeginDrag((PointerEventData)d);
        public static EventFunction<IDragHandler> dragHandler = (h, d) => h.OnDrag((PointerEventData)d);
        public static EventFunction<IEndDragHandler> endDragHandler = (h, d) => h.OnEndDrag((PointerEventData)d);

        /// <summary>Calls <paramref name="functor"/> on each active component of <paramref name="target"/> that handles T.</summary>
        public static bool Execute<T>(GameObject target, BaseEventData eventData, EventFunction<T> functor) where T : IEventSystemHandler
        {
            if (target == null || !target.activeInHierarchy) return false;
            var handlers = target.GetComponents<T>().Where(h => !(h is Behaviour b) || b.isActiveAndEnabled).ToList();
            foreach (var h in handlers)
            {
                try { functor(h, eventData); }
                catch (Exception e) { Engine.LogError(e); }
            }
            return handlers.Count > 0;
        }
    }

    public enum EventTriggerType { PointerEnter, PointerExit, PointerDown, PointerUp, PointerClick, Drag, Drop, Scroll, UpdateSelected, Select, Deselect, Move, InitializePotentialDrag, BeginDrag, EndDrag, Submit, Cancel }

    public class EventTrigger : MonoBehaviour, IPointerDownHandler, IPointerUpHandler, IPointerClickHandler, IPointerEnterHandler, IPointerExitHandler, IBeginDragHandler, IDragHandler, IEndDragHandler
    {
        [Serializable] public class TriggerEvent : Events.UnityEvent<BaseEventData> { }
        [Serializable] public class Entry { public EventTriggerType eventID = EventTriggerType.PointerClick; public TriggerEvent callback = new TriggerEvent(); }
        public List<Entry> triggers = new List<Entry>();
        void Fire(EventTriggerType t, BaseEventData d) { foreach (var e in triggers.ToList()) if (e.eventID == t) e.callback.Invoke(d); }
        public void OnPointerDown(PointerEventData d) => Fire(EventTriggerType.PointerDown, d);
        public void OnPointerUp(PointerEventData d) => Fire(EventTriggerType.PointerUp, d);
        public void OnPointerClick(PointerEventData d) => Fire(EventTriggerType.PointerClick, d);
        public void OnPointerEnter(PointerEventData d) => Fire(EventTriggerType.PointerEnter, d);
        public void OnPointerExit(PointerEventData d) => Fire(EventTriggerType.PointerExit, d);
        public void OnBeginDrag(PointerEventData d) => Fire(EventTriggerType.BeginDrag, d);
        public void OnDrag(PointerEventData d) => Fire(EventTriggerType.Drag, d);
        public void OnEndDrag(PointerEventData d) => Fire(EventTriggerType.EndDrag, d);
    }
}

namespace UnityEngine.UI
{
    using UnityEngine.Events;
    using UnityEngine.EventSystems;

    public abstract class Graphic : UIBehaviour
    {
        public Color color = Color.white;
        public bool raycastTarget = true;
        public RectTransform rectTransform => (RectTransform)transform;
        public CanvasRenderer canvasRenderer => GetComponent<CanvasRenderer>() ?? gameObject.AddComponent<CanvasRenderer>();
        /// <summary>
        /// The alpha is set at once and the duration and ignoreTimeScale are ignored, unlike Unity,
        /// which fades over the duration.
        /// </summary>
        public void CrossFadeAlpha(float alpha, float duration, bool ignoreTimeScale) => canvasRenderer.SetAlpha(alpha);
        /// <summary>
        /// Does nothing, unlike Unity, which resizes the graphic to its content's native size.
        /// </summary>
        public virtual void SetNativeSize() { }
    }
    public abstract class MaskableGraphic : Graphic { }
    public class Image : MaskableGraphic
    {
        public Sprite sprite; public float fillAmount = 1; public bool preserveAspect;
    }
    public class Text : MaskableGraphic { public string text = ""; }
    public class Selectable : UIBehaviour { }
    public class Button : Selectable, IPointerClickHandler
    {
        [Serializable] public class ButtonClickedEvent : UnityEvent { }
        public ButtonClickedEvent onClick = new ButtonClickedEvent();
        /// <summary>
        /// The mouse button is not checked and there is no interactable flag, unlike Unity's
        /// Button, which reacts only to a left click while interactable.
        /// </summary>
        public void OnPointerClick(PointerEventData eventData) { if (isActiveAndEnabled) onClick.Invoke(); }
    }
    public class Slider : Selectable
    {
        [Serializable] public class SliderEvent : UnityEvent<float> { }
        public SliderEvent onValueChanged = new SliderEvent();
        float _value;
        public float value { get => _value; set { var v = Mathf.Clamp01(value); if (v == _value) return; _value = v; onValueChanged.Invoke(v); } }
    }
    public class CanvasScaler : UIBehaviour { public float matchWidthOrHeight; }
}
