// Stand-in for the Unity player loop (Unity is not available here): the life cycle of scripts
// (Awake, OnEnable, Start, Update, OnDisable, OnDestroy), coroutines, Invoke, destruction at the
// frame's end and scene loading through the builders the host registers.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public static class Player
    {
        internal static readonly List<GameObject> Objects = new List<GameObject>();
        private static readonly List<Component> Components = new List<Component>();
        private static readonly List<Coroutine> Coroutines = new List<Coroutine>();
        private static readonly List<InvokeEntry> Invokes = new List<InvokeEntry>();
        private static readonly List<Object> DestroyQueue = new List<Object>();
        private static readonly Dictionary<string, Action> Builders = new Dictionary<string, Action>();
        private static readonly List<AsyncOperation> PendingLoads = new List<AsyncOperation>();
        private static long orderCounter;
        private static int suspended;
        private static string pendingScene;

        /// <summary>Errors the scripts threw; the frame goes on after each, as in Unity.</summary>
        public static readonly List<string> Errors = new List<string>();

        /// <summary>Systems that advance each frame after the scripts: tweens, animators, physics.</summary>
        public static event Action<float> FrameSystems;

        public static long Frame { get; private set; }

        public static string ActiveScene { get; private set; } = string.Empty;

        public static bool QuitRequested { get; internal set; }

        public static void RegisterScene(string name, Action builder) { Builders[name] = builder; }

        /// <summary>Loads the first scene at once (as the player does at launch).</summary>
        public static void Boot(string scene)
        {
            pendingScene = scene;
            LoadPendingScene();
        }

        /// <summary>One frame of dt seconds: Start, Update, coroutines, Invoke, the frame systems,
        /// OnPreRender, then destruction and scene loading.</summary>
        public static void Step(float dt)
        {
            Frame++;
            Time.deltaTime = dt;
            Time.time += dt;
            foreach (Component c in Components.ToArray())
            {
                if (c is MonoBehaviour b && b.awoken && !b.started && Live(b))
                {
                    b.started = true;
                    object result = Call(b, "Start");
                    if (result is IEnumerator routine) StartCoroutine(b, routine);
                }
            }
            // Only Update runs here; this stub never calls FixedUpdate or LateUpdate, which Unity
            // calls each frame.
            foreach (Component c in Components.ToArray())
            {
                if (c is MonoBehaviour b && b.started && Live(b)) Call(b, "Update");
            }
            RunCoroutines();
            RunInvokes();
            FrameSystems?.Invoke(dt);
            foreach (Camera cam in Camera.allCameras)
            {
                foreach (Component c in cam.gameObject.components.ToArray())
                {
                    if (c is MonoBehaviour b && b.started && Live(b)) Call(b, "OnPreRender");
                }
            }
            Input.EndFrame();
            FlushDestroyed();
            if (pendingScene != null) LoadPendingScene();
        }

        internal static bool Live(Behaviour b)
        {
            return !b.destroyed && b.enabled && b.gameObject.activeInHierarchy;
        }

        internal static long NextOrder() { return ++orderCounter; }

        internal static void Register(GameObject go) { Objects.Add(go); }

        internal static void Suspend() { suspended++; }

        internal static void Resume() { suspended--; }

        internal static void ComponentAdded(Component c)
        {
            Components.Add(c);
            if (suspended == 0 && c is MonoBehaviour b && c.gameObject.activeInHierarchy) Wake(b);
        }

        private static void Wake(MonoBehaviour b)
        {
            if (!b.awoken)
            {
                b.awoken = true;
                Call(b, "Awake");
            }
            if (b.enabled && !b.destroyed && b.gameObject.activeInHierarchy) Call(b, "OnEnable");
        }

        internal static void ActivationChanged(GameObject go, bool active)
        {
            if (suspended > 0) return;
            List<GameObject> tree = new List<GameObject>();
            CollectActive(go, tree, active);
            foreach (GameObject g in tree)
            {
                foreach (Component c in g.components.ToArray())
                {
                    if (!(c is MonoBehaviour b) || b.destroyed) continue;
                    if (active)
                    {
                        if (g.activeInHierarchy) Wake(b);
                    }
                    else
                    {
                        if (b.awoken && b.enabled) Call(b, "OnDisable");
                        StopCoroutines(b);
                    }
                }
            }
        }

        private static void CollectActive(GameObject go, List<GameObject> tree, bool active)
        {
            if (active && !go.activeSelf) return;
            tree.Add(go);
            foreach (Transform child in go.transform.children.ToArray())
            {
                if (child.gameObject.activeSelf) CollectActive(child.gameObject, tree, active);
            }
        }

        private static readonly Dictionary<(Type, string), MethodInfo> MethodCache = new Dictionary<(Type, string), MethodInfo>();

        internal static MethodInfo FindMethod(Type type, string name)
        {
            if (MethodCache.TryGetValue((type, name), out MethodInfo m)) return m;
            for (Type t = type; t != null && m == null; t = t.BaseType)
            {
                foreach (MethodInfo candidate in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (candidate.Name == name && candidate.GetParameters().Length <= 1)
                    {
                        m = candidate;
                        break;
                    }
                }
            }
            MethodCache[(type, name)] = m;
            return m;
        }

        /// <summary>Calls a message method by name, if the script has one; an exception is logged.</summary>
        public static object Call(MonoBehaviour b, string method, object argument = null)
        {
            MethodInfo m = FindMethod(b.GetType(), method);
            if (m == null) return null;
            try
            {
                object[] args = m.GetParameters().Length == 1 ? new[] { argument } : null;
                return m.Invoke(b, args);
            }
            catch (TargetInvocationException e)
            {
                ReportError(e.InnerException ?? e);
                return null;
            }
        }

        internal static void ReportError(Exception e)
        {
            string text = e.GetType().Name + ": " + e.Message + "\n" + e.StackTrace;
            Errors.Add(text);
            Console.WriteLine("Exception: " + text);
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            Coroutine c = new Coroutine(owner, routine);
            Coroutines.Add(c);
            Advance(c);
            return c;
        }

        private static void Advance(Coroutine c)
        {
            c.advancedFrame = Frame;
            try
            {
                if (!c.routine.MoveNext())
                {
                    c.done = true;
                    return;
                }
            }
            catch (Exception e)
            {
                c.done = true;
                ReportError(e);
                return;
            }
            c.current = c.routine.Current;
            if (c.current is WaitForSeconds w) c.resumeAt = Time.time + w.seconds;
            if (c.current is IEnumerator nested) c.current = StartCoroutine(c.owner, nested);
        }

        private static void RunCoroutines()
        {
            foreach (Coroutine c in Coroutines.ToArray())
            {
                if (c.done || c.advancedFrame == Frame) continue;
                if (c.owner.destroyed || !c.owner.gameObject.activeInHierarchy)
                {
                    c.done = true;
                    continue;
                }
                bool ready;
                switch (c.current)
                {
                    case WaitForSeconds _: ready = Time.time >= c.resumeAt - 0.0001f; break;
                    case Coroutine inner: ready = inner.done; break;
                    case AsyncOperation op: ready = op.isDone; break;
                    // WaitForEndOfFrame falls through to this case, so the coroutine resumes in
                    // the next frame's coroutine pass; Unity resumes it at the end of the same
                    // frame.
                    default: ready = true; break;
                }
                if (ready) Advance(c);
            }
            Coroutines.RemoveAll(c => c.done);
        }

        internal static void StopCoroutines(MonoBehaviour owner)
        {
            foreach (Coroutine c in Coroutines)
            {
                if (c.owner == owner) c.done = true;
            }
        }

        private sealed class InvokeEntry
        {
            internal MonoBehaviour Owner;
            internal string Method;
            internal float At;
        }

        internal static void AddInvoke(MonoBehaviour owner, string method, float delay)
        {
            Invokes.Add(new InvokeEntry { Owner = owner, Method = method, At = Time.time + delay });
        }

        internal static void CancelInvoke(MonoBehaviour owner, string method)
        {
            Invokes.RemoveAll(i => ReferenceEquals(i.Owner, owner) && (method == null || i.Method == method));
        }

        private static void RunInvokes()
        {
            foreach (InvokeEntry entry in Invokes.ToArray())
            {
                if (entry.Owner.destroyed)
                {
                    Invokes.Remove(entry);
                    continue;
                }
                // If the script has no method with this name, Call finds nothing and the entry is
                // dropped silently; Unity logs an error for an Invoke it cannot call.
                if (Time.time >= entry.At - 0.0001f && Invokes.Remove(entry)) Call(entry.Owner, entry.Method);
            }
        }

        internal static void QueueDestroy(Object obj)
        {
            if (obj is null || obj.destroyed || DestroyQueue.Contains(obj)) return;
            DestroyQueue.Add(obj);
        }

        private static void FlushDestroyed()
        {
            while (DestroyQueue.Count > 0)
            {
                Object obj = DestroyQueue[0];
                DestroyQueue.RemoveAt(0);
                if (obj.destroyed) continue;
                if (obj is GameObject go) DestroyTree(go, true);
                else if (obj is Component c) DestroyComponent(c);
            }
        }

        private static void DestroyComponent(Component c)
        {
            if (c is MonoBehaviour b)
            {
                if (b.awoken && b.enabled && b.gameObject.activeInHierarchy) Call(b, "OnDisable");
                if (b.awoken) Call(b, "OnDestroy");
                StopCoroutines(b);
            }
            c.destroyed = true;
            Components.Remove(c);
        }

        private static void DestroyTree(GameObject go, bool detach)
        {
            if (go.destroyed) return;
            bool active = go.activeInHierarchy;
            foreach (Component c in go.components.ToArray())
            {
                if (c is MonoBehaviour b && b.awoken && b.enabled && active && !b.destroyed) Call(b, "OnDisable");
            }
            foreach (Component c in go.components.ToArray())
            {
                if (c is MonoBehaviour b && b.awoken && !b.destroyed) Call(b, "OnDestroy");
            }
            foreach (Transform child in go.transform.children.ToArray()) DestroyTree(child.gameObject, false);
            foreach (Component c in go.components)
            {
                if (c is MonoBehaviour b) StopCoroutines(b);
                c.destroyed = true;
                Components.Remove(c);
            }
            if (detach) go.transform.SetParentRaw(null);
            go.destroyed = true;
            Objects.Remove(go);
        }

        internal static AsyncOperation RequestScene(string name)
        {
            pendingScene = name;
            AsyncOperation op = new AsyncOperation();
            PendingLoads.Add(op);
            return op;
        }

        private static void LoadPendingScene()
        {
            string name = pendingScene;
            pendingScene = null;
            if (!Builders.TryGetValue(name, out Action builder))
            {
                ReportError(new InvalidOperationException("Scene '" + name + "' is not registered"));
                return;
            }
            foreach (GameObject go in Objects.ToArray())
            {
                if (go.transform.parent == null && !go.keptOnLoad) DestroyTree(go, true);
            }
            ActiveScene = name;
            int first = Objects.Count;
            Suspend();
            try
            {
                builder();
            }
            finally
            {
                Resume();
            }
            foreach (GameObject go in Objects.GetRange(first, Objects.Count - first).ToArray())
            {
                if (!go.activeInHierarchy) continue;
                foreach (Component c in go.components.ToArray())
                {
                    if (c is MonoBehaviour b && !b.destroyed && go.activeInHierarchy) Wake(b);
                }
            }
            foreach (AsyncOperation op in PendingLoads) op.isDone = true;
            PendingLoads.Clear();
            Debug.Log("Scene loaded: " + name);
        }
    }
}
