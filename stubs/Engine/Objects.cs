// Stand-in for the Unity engine (UnityEngine): objects, components, the transform hierarchy,
// behaviours with their messages, coroutines and Invoke. Plain: only what the game's scripts,
// the host and the tests call. Not the engine's code.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;
        public virtual string name { get; set; }

        public static implicit operator bool(Object o) => !(o is null) && !o.destroyed;
        public static bool operator ==(Object a, Object b)
        {
            bool aNull = !a, bNull = !b;
            return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) => !(a == b);
        public override bool Equals(object o) => o is Object u ? this == u : o == null && !this;
        public override int GetHashCode() => System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this);

        public static T Instantiate<T>(T original) where T : Object => (T)Clone(original, null, null);
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) => Clone(original, position, rotation);

        /// <summary>
        /// Unity delays the actual destruction to the end of the current frame. This stub destroys
        /// at once, so the object tests false and leaves its lists within the same call.
        /// </summary>
        public static void Destroy(Object obj)
        {
            if (!obj) return;
            if (obj is GameObject go) go.DestroyTree();
            else if (obj is Component c) c.gameObject.RemoveComponent(c);
            else obj.destroyed = true;
        }

        // The components of that type on active objects, in the order the objects were made.
        public static T[] FindObjectsOfType<T>() where T : Object
        {
            var list = new List<T>();
            foreach (var go in PlayerLoop.objects)
                if (go.activeInHierarchy) list.AddRange(go.GetComponents<T>());
            return list.ToArray();
        }

        public static void DontDestroyOnLoad(Object obj)
        {
            GameObject go = obj as GameObject ?? (obj as Component)?.gameObject;
            // Unity applies DontDestroyOnLoad only to root objects and warns when given a child.
            // This stub marks the child's whole root to be kept.
            if (go) go.transform.root.gameObject.keep = true;
        }

        // Copies a whole object tree with its components' serialized fields; references into the
        // copied tree point at the copies, references outside it stay as they are.
        static Object Clone(Object original, Vector3? position, Quaternion? rotation)
        {
            GameObject source = original as GameObject ?? ((Component)original).gameObject;
            var map = new Dictionary<object, object>();
            PlayerLoop.building++;
            GameObject copy;
            try
            {
                copy = CloneObject(source, null, map);
                foreach (var pair in map)
                    if (pair.Key is Component from && !(from is Transform)) CopyFields(from, (Component)pair.Value, map);
            }
            finally { PlayerLoop.building--; }
            copy.name = source.name + "(Clone)";
            copy.transform.localPosition = position ?? source.transform.position;
            copy.transform.rotation = rotation ?? source.transform.rotation;
            PlayerLoop.Refresh(copy);
            return (Object)map[original];
        }

        static GameObject CloneObject(GameObject source, Transform parent, Dictionary<object, object> map)
        {
            var copy = new GameObject(source.name, source.transform is RectTransform ? new[] { typeof(RectTransform) } : new Type[0]);
            map[source] = copy;
            map[source.transform] = copy.transform;
            copy.tag = source.tag;
            copy.layer = source.layer;
            copy.activeSelf = source.activeSelf;
            if (parent != null) copy.transform.SetParentRaw(parent);
            copy.transform.localPosition = source.transform.localPosition;
            copy.transform.localScale = source.transform.localScale;
            copy.transform.rotation = source.transform.rotation;
            foreach (var c in source.components)
                if (!(c is Transform)) map[c] = copy.AddComponent(c.GetType());
            foreach (var child in source.transform.children)
                CloneObject(child.gameObject, copy.transform, map);
            return copy;
        }

        static void CopyFields(object from, object to, Dictionary<object, object> map)
        {
            for (var type = from.GetType(); type != null && type != typeof(Object); type = type.BaseType)
                foreach (var f in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    bool serialized = (f.IsPublic && !f.IsNotSerialized) || f.IsDefined(typeof(SerializeField), false);
                    if (!serialized || f.IsInitOnly) continue;
                    object value = f.GetValue(from);
                    var ft = f.FieldType;
                    // A field that holds an instance of a plain serializable class matches no
                    // branch here, so the copy keeps its own initial value. Unity copies such a
                    // class into the clone.
                    if (ft.IsValueType || ft == typeof(string)) f.SetValue(to, value);
                    else if (value is Object o) f.SetValue(to, map.TryGetValue(o, out var mapped) ? mapped : o);
                    else if (value is Array array)
                    {
                        var a = Array.CreateInstance(ft.GetElementType(), array.Length);
                        for (int i = 0; i < array.Length; i++) a.SetValue(MapValue(array.GetValue(i), map), i);
                        f.SetValue(to, a);
                    }
                    else if (value is IList list && ft.IsGenericType)
                    {
                        var l = (IList)Activator.CreateInstance(ft);
                        foreach (var item in list) l.Add(MapValue(item, map));
                        f.SetValue(to, l);
                    }
                }
        }

        static object MapValue(object v, Dictionary<object, object> map) => v != null && map.TryGetValue(v, out var m) ? m : v;
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool isAsset, keep;
        public string tag = "Untagged";
        public int layer;
        public bool activeSelf { get; internal set; } = true;
        public Transform transform { get; private set; }
        public GameObject gameObject => this;

        public GameObject(string name, params Type[] types)
        {
            this.name = name;
            bool rect = Array.IndexOf(types, typeof(RectTransform)) >= 0;
            transform = rect ? new RectTransform() : new Transform();
            transform.gameObject = this;
            components.Add(transform);
            PlayerLoop.objects.Add(this);
            foreach (var t in types) if (t != typeof(RectTransform)) AddComponent(t);
        }

        public bool activeInHierarchy => activeSelf && !destroyed && !isAsset && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            if (activeSelf == value || destroyed) return;
            activeSelf = value;
            PlayerLoop.Refresh(this);
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        /// <summary>
        /// The RequireComponent attribute is ignored here, so adding a component adds nothing else.
        /// Unity also adds the components it requires.
        /// </summary>
        public Component AddComponent(Type type)
        {
            var c = (Component)Activator.CreateInstance(type, true);
            c.gameObject = this;
            components.Add(c);
            if (c is MonoBehaviour mb) PlayerLoop.Refresh(mb);
            return c;
        }

        public T GetComponent<T>()
        {
            foreach (var c in components) if (c is T t) return t;
            return default;
        }

        public T[] GetComponents<T>()
        {
            var list = new List<T>();
            foreach (var c in components) if (c is T t) list.Add(t);
            return list.ToArray();
        }

        public T GetComponentInParent<T>()
        {
            for (var t = transform; t != null; t = t.parent)
            {
                var c = t.gameObject.GetComponent<T>();
                if (c != null) return c;
            }
            return default;
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            var list = new List<T>();
            Collect(this, list, includeInactive);
            return list.ToArray();
        }

        static void Collect<T>(GameObject go, List<T> list, bool includeInactive)
        {
            if (!includeInactive && !go.activeInHierarchy) return;
            list.AddRange(go.GetComponents<T>());
            foreach (var child in go.transform.children) Collect(child.gameObject, list, includeInactive);
        }

        public bool CompareTag(string t) => tag == t;

        /// <summary>
        /// When no component has a method of that name, this stub does nothing. Unity's default
        /// option requires a receiver and logs an error.
        /// </summary>
        public void SendMessage(string methodName) => Send(methodName, null, false);
        public void SendMessage(string methodName, object value) => Send(methodName, value, true);

        void Send(string methodName, object value, bool hasValue)
        {
            foreach (var c in components.ToArray())
                if (c is MonoBehaviour mb && !mb.destroyed)
                {
                    if (hasValue) Messages.Call(mb, methodName, value);
                    else Messages.Call(mb, methodName);
                }
        }

        /// <summary>
        /// The name is compared whole here. Unity reads a name containing slashes as a path through
        /// the hierarchy.
        /// </summary>
        public static GameObject Find(string name)
        {
            foreach (var go in PlayerLoop.objects) if (go.name == name && go.activeInHierarchy) return go;
            return null;
        }

        /// <summary>
        /// A tag that is not defined gives null in this stub, unlike Unity, which throws.
        /// </summary>
        public static GameObject FindGameObjectWithTag(string tag)
        {
            foreach (var go in PlayerLoop.objects) if (go.tag == tag && go.activeInHierarchy) return go;
            return null;
        }

        internal void RemoveComponent(Component c)
        {
            // Only OnDisable is sent here; Unity also calls OnDestroy on a destroyed behaviour.
            if (c is MonoBehaviour mb && mb.onEnabled) { mb.onEnabled = false; Messages.Call(mb, "OnDisable"); }
            c.destroyed = true;
            components.Remove(c);
        }

        internal void DestroyTree()
        {
            if (destroyed) return;
            foreach (var child in transform.children.ToArray()) child.gameObject.DestroyTree();
            // As in RemoveComponent, OnDestroy is never sent, unlike Unity.
            foreach (var c in components.ToArray())
                if (c is MonoBehaviour mb && mb.onEnabled) { mb.onEnabled = false; Messages.Call(mb, "OnDisable"); }
            foreach (var c in components) c.destroyed = true;
            destroyed = true;
            transform.parent?.children.Remove(transform);
            PlayerLoop.objects.Remove(this);
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public string tag { get => gameObject.tag; set => gameObject.tag = value; }
        public override string name { get => gameObject.name; set => gameObject.name = value; }
        public T GetComponent<T>() => gameObject.GetComponent<T>();
        public T GetComponentInParent<T>() => gameObject.GetComponentInParent<T>();
        public bool CompareTag(string t) => gameObject.tag == t;
    }

    public class Transform : Component
    {
        Transform parentTransform;
        internal readonly List<Transform> children = new List<Transform>();
        public Vector3 localPosition;
        public Vector3 localScale = Vector3.one;
        public Quaternion rotation = Quaternion.identity;

        /// <summary>
        /// The world position here is the sum of the local positions up the chain of parents. Unity
        /// also applies the parents' rotation and scale, which this stub ignores.
        /// </summary>
        public Vector3 position
        {
            get => parentTransform == null ? localPosition : parentTransform.position + localPosition;
            set => localPosition = parentTransform == null ? value : value - parentTransform.position;
        }

        public Vector3 eulerAngles { get => rotation.eulerAngles; set => rotation = Quaternion.Euler(value); }

        public Transform root => parentTransform == null ? this : parentTransform.root;
        /// <summary>
        /// Only direct children are searched, by exact name. Unity's Find also accepts a path with
        /// slashes.
        /// </summary>
        public Transform Find(string childName) => children.Find(c => c.name == childName);

        // Setting the parent keeps the world position, as the engine does.
        public Transform parent
        {
            get => parentTransform;
            set
            {
                var world = position;
                SetParentRaw(value);
                position = world;
                PlayerLoop.Refresh(gameObject);
            }
        }

        internal void SetParentRaw(Transform value)
        {
            parentTransform?.children.Remove(this);
            parentTransform = value;
            value?.children.Add(this);
            if (value != null && value.gameObject.isAsset) PlayerLoop.MakePrefab(gameObject);
        }
    }

    public class RectTransform : Transform
    {
        public Vector3 anchoredPosition3D { get => localPosition; set => localPosition = value; }
    }

    public class Behaviour : Component
    {
        [SerializeField] bool isEnabled = true;
        public bool enabled
        {
            get => isEnabled;
            set { isEnabled = value; if (this is MonoBehaviour mb) PlayerLoop.Refresh(mb); }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started, onEnabled;

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            var co = new Coroutine(this, routine);
            if (!gameObject.activeInHierarchy)
            {
                Debug.Log("Coroutine couldn't be started because " + name + " is inactive");
                co.done = true;
                return co;
            }
            PlayerLoop.coroutines.Add(co);
            co.Advance();
            return co;
        }

        public void StopCoroutine(IEnumerator routine)
        {
            foreach (var co in PlayerLoop.coroutines) if (co.routine == routine) co.done = true;
        }

        public void StopCoroutine(Coroutine routine)
        {
            if (routine != null) routine.done = true;
        }

        public void Invoke(string methodName, float time) => PlayerLoop.invokes.Add(new PlayerLoop.Invocation { target = this, method = methodName, remaining = time });
    }

    public sealed class Coroutine
    {
        internal readonly MonoBehaviour owner;
        internal readonly IEnumerator routine;
        internal float wait;
        internal bool done;
        internal int frame;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine) { this.owner = owner; this.routine = routine; }

        internal void Advance()
        {
            frame = PlayerLoop.frameCount;
            try
            {
                if (!routine.MoveNext()) { done = true; return; }
            }
            catch (Exception e) { done = true; PlayerLoop.Report(e); return; }
            wait = routine.Current is WaitForSeconds w ? w.seconds : 0;
        }
    }

    public sealed class WaitForSeconds
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    [AttributeUsage(AttributeTargets.Field)] public class HideInInspector : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public class SerializeField : Attribute { }
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public class RequireComponent : Attribute { public RequireComponent(Type a, Type b = null) { } }

    // Calls the engine's messages by name, private methods and base classes' ones included.
    internal static class Messages
    {
        static readonly Dictionary<(Type, string, int), MethodInfo> cache = new Dictionary<(Type, string, int), MethodInfo>();

        internal static MethodInfo Find(Type type, string name, int argc)
        {
            if (cache.TryGetValue((type, name, argc), out var found)) return found;
            for (var t = type; t != null && t != typeof(MonoBehaviour) && found == null; t = t.BaseType)
                foreach (var m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (m.Name == name && m.GetParameters().Length == argc) { found = m; break; }
            return cache[(type, name, argc)] = found;
        }

        internal static void Call(MonoBehaviour target, string name)
        {
            var m = Find(target.GetType(), name, 0);
            if (m != null) Run(target, m, null);
        }

        internal static void Call(MonoBehaviour target, string name, object arg)
        {
            var m = Find(target.GetType(), name, 1);
            if (m == null) { Call(target, name); return; }
            var type = m.GetParameters()[0].ParameterType;
            if (arg != null && !type.IsInstanceOfType(arg) && arg is IConvertible)
                arg = type == typeof(int) ? (int)Math.Round(Convert.ToDouble(arg)) : Convert.ChangeType(arg, type);
            Run(target, m, new[] { arg });
        }

        static void Run(MonoBehaviour target, MethodInfo m, object[] args)
        {
            try
            {
                var result = m.Invoke(target, args);
                if (result is IEnumerator routine) target.StartCoroutine(routine);
            }
            catch (TargetInvocationException e) { PlayerLoop.Report(e.InnerException); }
        }
    }
}
