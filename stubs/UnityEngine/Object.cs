// Stand-in for the Unity engine's object model (Unity is not available here): Object with
// destroyed-equals-null, GameObject, Component, Behaviour, MonoBehaviour, Instantiate and Destroy.
// The frame loop that drives them is in Player.cs.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;
        private string objectName = string.Empty;

        public virtual string name { get { return objectName; } set { objectName = value; } }

        public static bool operator ==(Object a, Object b)
        {
            bool aNull = a is null || a.destroyed;
            bool bNull = b is null || b.destroyed;
            if (aNull || bNull) return aNull && bNull;
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) { return !(a == b); }

        public static implicit operator bool(Object o) { return o != null; }

        public override bool Equals(object other) { return other is Object o ? this == o : (other == null && destroyed); }

        public override int GetHashCode() { return base.GetHashCode(); }

        public override string ToString() { return name; }

        public static T Instantiate<T>(T original) where T : Object { return (T)Instantiate((Object)original); }

        public static Object Instantiate(Object original)
        {
            if (original is GameObject go) return Cloner.Clone(go);
            if (original is Component c)
            {
                GameObject copy = Cloner.Clone(c.gameObject);
                return copy.GetComponent(c.GetType());
            }
            throw new ArgumentException("Instantiate needs a GameObject or a Component");
        }

        /// <summary>The components of type T on active objects, in creation order.</summary>
        public static T[] FindObjectsOfType<T>() where T : Object
        {
            List<T> found = new List<T>();
            foreach (GameObject go in Player.Objects.ToArray())
            {
                if (!go.activeInHierarchy) continue;
                foreach (Component c in go.components)
                {
                    if (!c.destroyed && c is T t) found.Add(t);
                }
            }
            return found.ToArray();
        }

        public static void Destroy(Object obj) { Player.QueueDestroy(obj); }

        /// <summary>
        /// The delay t is ignored and the object goes at the end of the current frame; Unity waits
        /// t seconds before destroying it.
        /// </summary>
        public static void Destroy(Object obj, float t) { Player.QueueDestroy(obj); }

        public static void DestroyObject(Object obj) { Player.QueueDestroy(obj); }

        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target is Component c ? c.gameObject : target as GameObject;
            // A child, or a component on a child, makes its root survive loading here; Unity
            // applies DontDestroyOnLoad only to root objects and warns for others.
            if (go != null) go.transform.root.gameObject.keptOnLoad = true;
        }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool activeSelfValue = true;
        internal bool keptOnLoad;
        internal readonly long order;
        public int layer;
        public string tag = "Untagged";

        public GameObject() : this("New Game Object") { }

        public GameObject(string name, params Type[] componentTypes)
        {
            this.name = name;
            order = Player.NextOrder();
            // Every object gets a RectTransform here, where Unity gives a plain Transform to
            // objects that are not UI elements.
            RectTransform t = new RectTransform();
            t.gameObject = this;
            components.Add(t);
            Player.Register(this);
            foreach (Type type in componentTypes)
            {
                if (type != typeof(Transform) && type != typeof(RectTransform)) AddComponent(type);
            }
        }

        public Transform transform { get { return (Transform)components[0]; } }

        public GameObject gameObject { get { return this; } }

        public bool activeSelf { get { return activeSelfValue; } }

        public bool activeInHierarchy
        {
            get
            {
                if (!activeSelfValue || destroyed) return false;
                Transform parent = transform.parent;
                return parent == null || parent.gameObject.activeInHierarchy;
            }
        }

        public void SetActive(bool value)
        {
            if (activeSelfValue == value) return;
            bool was = activeInHierarchy;
            activeSelfValue = value;
            bool now = activeInHierarchy;
            if (was != now) Player.ActivationChanged(this, now);
        }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

        public Component AddComponent(Type type)
        {
            Component c = (Component)Activator.CreateInstance(type);
            c.gameObject = this;
            components.Add(c);
            Player.ComponentAdded(c);
            return c;
        }

        public T GetComponent<T>()
        {
            foreach (Component c in components)
            {
                if (!c.destroyed && c is T t) return t;
            }
            return default(T);
        }

        public Component GetComponent(Type type)
        {
            foreach (Component c in components)
            {
                if (!c.destroyed && type.IsInstanceOfType(c)) return c;
            }
            return null;
        }

        public T[] GetComponentsInChildren<T>()
        {
            List<T> found = new List<T>();
            Collect(this, found);
            return found.ToArray();
        }

        private static void Collect<T>(GameObject go, List<T> found)
        {
            foreach (Component c in go.components)
            {
                if (!c.destroyed && c is T t) found.Add(t);
            }
            foreach (Transform child in go.transform.children) Collect(child.gameObject, found);
        }

        public void SendMessage(string methodName)
        {
            // No error is reported when no script has the method, unlike Unity's SendMessage,
            // which logs one by default.
            foreach (Component c in components.ToArray())
            {
                if (c is MonoBehaviour b && !b.destroyed) Player.Call(b, methodName);
            }
        }

        public static GameObject Find(string name)
        {
            foreach (GameObject go in Player.Objects)
            {
                // Only whole names are compared here, so a path such as "Parent/Child" finds
                // nothing, while Unity's Find walks such paths.
                if (go.name == name && go.activeInHierarchy) return go;
            }
            return null;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }

        public Transform transform { get { return gameObject.transform; } }

        public override string name { get { return gameObject.name; } set { gameObject.name = value; } }

        public string tag { get { return gameObject.tag; } set { gameObject.tag = value; } }

        public T GetComponent<T>() { return gameObject.GetComponent<T>(); }

        public Component GetComponent(Type type) { return gameObject.GetComponent(type); }

        public void SendMessage(string methodName) { gameObject.SendMessage(methodName); }
    }

    public class Behaviour : Component
    {
        private bool enabledValue = true;

        public bool enabled
        {
            get { return enabledValue; }
            set
            {
                if (enabledValue == value) return;
                enabledValue = value;
                if (this is MonoBehaviour b && gameObject != null && gameObject.activeInHierarchy && b.awoken)
                {
                    Player.Call(b, value ? "OnEnable" : "OnDisable");
                }
            }
        }

        internal void SetEnabledRaw(bool value) { enabledValue = value; }

    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken;
        internal bool started;

        public Coroutine StartCoroutine(IEnumerator routine) { return Player.StartCoroutine(this, routine); }

        public void Invoke(string methodName, float time) { Player.AddInvoke(this, methodName, time); }

        public void CancelInvoke() { Player.CancelInvoke(this, null); }

        public void CancelInvoke(string methodName) { Player.CancelInvoke(this, methodName); }
    }

    public class YieldInstruction { }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction { }

    public sealed class Coroutine : YieldInstruction
    {
        internal readonly MonoBehaviour owner;
        internal readonly IEnumerator routine;
        internal bool done;
        internal object current;
        internal float resumeAt;
        internal long advancedFrame = -1;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            this.owner = owner;
            this.routine = routine;
        }
    }

    public class AsyncOperation : YieldInstruction
    {
        public bool isDone { get; internal set; }
    }

    public sealed class HideInInspector : Attribute { }

    /// <summary>Copies a GameObject tree as Instantiate does: fields copied, references into the
    /// copied tree (also inside arrays and lists) pointed at the copies.</summary>
    internal static class Cloner
    {
        internal static GameObject Clone(GameObject source)
        {
            Dictionary<Object, Object> map = new Dictionary<Object, Object>();
            List<Component> copies = new List<Component>();
            Player.Suspend();
            GameObject root;
            try
            {
                root = CopyTree(source, null, map, copies);
                root.name = source.name + "(Clone)";
                root.transform.localPosition = source.transform.position;
                root.transform.localRotation = source.transform.rotation;
                foreach (Component copy in copies) Remap(copy, map);
            }
            finally
            {
                Player.Resume();
            }
            if (root.activeInHierarchy) Player.ActivationChanged(root, true);
            return root;
        }

        private static GameObject CopyTree(GameObject source, Transform parent, Dictionary<Object, Object> map, List<Component> copies)
        {
            GameObject copy = new GameObject(source.name);
            copy.activeSelfValue = source.activeSelfValue;
            copy.layer = source.layer;
            copy.tag = source.tag;
            map[source] = copy;
            Transform st = source.transform;
            Transform ct = copy.transform;
            map[st] = ct;
            if (parent != null) ct.SetParentRaw(parent);
            ct.localPosition = st.localPosition;
            ct.localScale = st.localScale;
            ct.localRotation = st.localRotation;
            ((RectTransform)ct).CopyRect((RectTransform)st);
            foreach (Component c in source.components)
            {
                if (c is Transform || c.destroyed) continue;
                Component cc = (Component)Activator.CreateInstance(c.GetType());
                cc.gameObject = copy;
                copy.components.Add(cc);
                // Every instance field is copied here, private ones included, except delegates;
                // Unity copies only serialized fields. Values of plain class types, and lists that
                // are not generic, end up shared by the original and the copy, while Unity gives
                // the copy its own instances.
                foreach (FieldInfo f in Fields(c.GetType())) f.SetValue(cc, f.GetValue(c));
                if (c is Behaviour b) ((Behaviour)cc).SetEnabledRaw(b.enabled);
                map[c] = cc;
                copies.Add(cc);
                Player.ComponentAdded(cc);
            }
            foreach (Transform child in st.children) CopyTree(child.gameObject, ct, map, copies);
            return copy;
        }

        private static void Remap(Component copy, Dictionary<Object, Object> map)
        {
            foreach (FieldInfo f in Fields(copy.GetType()))
            {
                object value = f.GetValue(copy);
                if (value is Object o)
                {
                    if (map.TryGetValue(o, out Object mapped)) f.SetValue(copy, mapped);
                }
                else if (value is Array array)
                {
                    Array fresh = (Array)array.Clone();
                    for (int i = 0; i < fresh.Length; i++)
                    {
                        if (fresh.GetValue(i) is Object e && map.TryGetValue(e, out Object m)) fresh.SetValue(m, i);
                    }
                    f.SetValue(copy, fresh);
                }
                else if (value is IList list && value.GetType().IsGenericType)
                {
                    IList fresh = (IList)Activator.CreateInstance(value.GetType());
                    foreach (object e in list) fresh.Add(e is Object eo && map.TryGetValue(eo, out Object m) ? m : e);
                    f.SetValue(copy, fresh);
                }
            }
        }

        private static readonly Dictionary<Type, List<FieldInfo>> FieldCache = new Dictionary<Type, List<FieldInfo>>();

        private static List<FieldInfo> Fields(Type type)
        {
            if (FieldCache.TryGetValue(type, out List<FieldInfo> list)) return list;
            list = new List<FieldInfo>();
            for (Type t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (!typeof(Delegate).IsAssignableFrom(f.FieldType)) list.Add(f);
                }
            }
            FieldCache[type] = list;
            return list;
        }
    }
}
