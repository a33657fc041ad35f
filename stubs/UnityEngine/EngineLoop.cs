// Stand-in for part of Unity (UnityEngine): the player's frame loop (EngineLoop, not a Unity type: the start and the
// tests drive it), Time, the script messages, coroutines, Invoke and deferred Destroy.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// Drives a simulated frame loop for tests: Step advances Time, then runs Start, Update,
    /// coroutines, due Invoke calls, LateUpdate, deferred destroys and end-of-frame coroutines over
    /// objects held in static lists that Reset clears. Time here has no timeScale, so deltaTime
    /// always equals unscaledDeltaTime and WaitForSeconds counts unscaled seconds.
    /// </summary>
    public static class Time
    {
        internal static double s_Time;

        /// <summary>Seconds since the start (advances with EngineLoop.Step).</summary>
        public static float time { get { return (float)s_Time; } }
        public static float deltaTime { get; internal set; }
        public static float unscaledDeltaTime { get; internal set; }
        public static int frameCount { get; internal set; }

        internal static void Advance(float dt)
        {
            frameCount++;
            unscaledDeltaTime = dt;
            // Unlike Unity, deltaTime is not capped by a maximum delta time, so Step(1f) makes it
            // exactly 1 and adds a full second to time.
            deltaTime = dt;
            s_Time += deltaTime;
        }

        internal static void Reset()
        {
            s_Time = 0;
            deltaTime = unscaledDeltaTime = 0f;
            frameCount = 0;
        }
    }

    /// <summary>
    /// The frame loop of the player. Step runs one frame: time advances, Start for scripts not started yet,
    /// Update, coroutines (yield null / WaitForSeconds / a Coroutine) and Invoke calls that are due, LateUpdate,
    /// deferred Destroy, WaitForEndOfFrame coroutines, deferred Destroy again. An exception in a script is logged
    /// (Debug.LogException) and the frame goes on.
    /// </summary>
    public static class EngineLoop
    {
        #region State

        internal static int s_TemplateDepth;
        internal static bool s_InFrame;
        internal static bool s_InEndOfFrame;

        static readonly List<GameObject> s_Objects = new List<GameObject>();
        static readonly List<MonoBehaviour> s_Behaviours = new List<MonoBehaviour>();
        internal static readonly List<Camera> s_Cameras = new List<Camera>();
        internal static readonly List<Collider> s_Colliders = new List<Collider>();
        internal static readonly List<UI.Graphic> s_Graphics = new List<UI.Graphic>();
        static readonly List<MonoBehaviour> s_PendingStart = new List<MonoBehaviour>();
        static readonly List<Coroutine> s_Coroutines = new List<Coroutine>();
        static readonly List<InvokeEntry> s_Invokes = new List<InvokeEntry>();
        static readonly List<KeyValuePair<Object, double>> s_DestroyQueue = new List<KeyValuePair<Object, double>>();
        static int s_DeadObjects;

        sealed class InvokeEntry
        {
            public MonoBehaviour Owner;
            public string Name;
            public double Time;
            public int Frame;
            public bool Cancelled;
        }

        #endregion

        #region Public loop

        /// <summary>Runs one frame of deltaTime seconds.</summary>
        public static void Step(float deltaTime = 1f / 30f)
        {
            Time.Advance(deltaTime);
            Input.BeginFrame();
            s_InFrame = true;
            try
            {
                RunStarts();
                RunMessage(m => m.Update);
                RunCoroutines(false);
                RunInvokes();
                RunMessage(m => m.LateUpdate);
                ProcessDestroys();
                s_InEndOfFrame = true;
                RunCoroutines(true);
                s_InEndOfFrame = false;
                ProcessDestroys();
                Compact();
            }
            finally
            {
                s_InFrame = false;
                s_InEndOfFrame = false;
                Input.EndFrame();
            }
        }

        /// <summary>Runs frames of deltaTime until `seconds` of (unscaled) time have passed.</summary>
        public static void Run(float seconds, float deltaTime = 1f / 30f)
        {
            int frames = (int)Math.Ceiling(seconds / deltaTime - 1e-4);
            for (int i = 0; i < frames; i++) Step(deltaTime);
        }

        /// <summary>
        /// The app goes to the background (true) or comes back (false): every active script hears
        /// OnApplicationPause(bool), as Unity sends it.
        /// </summary>
        public static void Pause(bool paused)
        {
            foreach (MonoBehaviour mb in s_Behaviours.ToArray())
            {
                if (!mb.m_Enabled || !IsLive(mb) || !mb.m_GameObject.activeInHierarchy) continue;
                for (Type t = mb.GetType(); t != typeof(MonoBehaviour); t = t.BaseType)
                {
                    MethodInfo mi = t.GetMethod("OnApplicationPause", BindingFlags.Instance | BindingFlags.Public
                        | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, new[] { typeof(bool) }, null);
                    if (mi == null) continue;
                    try { mi.Invoke(mb, new object[] { paused }); }
                    catch (TargetInvocationException e) { Debug.LogException(e.InnerException, mb); }
                    break;
                }
            }
        }

        /// <summary>Destroys every scene object now, drops pending work and puts time back to 0 (for tests).</summary>
        public static void Reset()
        {
            foreach (GameObject go in s_Objects.ToArray())
                if (Object.IsAlive(go) && go.m_Transform.m_Parent == null) DestroyNow(go);
            s_Objects.Clear();
            s_Behaviours.Clear();
            s_Cameras.Clear();
            s_Colliders.Clear();
            s_Graphics.Clear();
            s_PendingStart.Clear();
            foreach (Coroutine c in s_Coroutines) c.m_Done = true;
            s_Coroutines.Clear();
            s_Invokes.Clear();
            s_DestroyQueue.Clear();
            s_DeadObjects = 0;
            s_InFrame = s_InEndOfFrame = false;
            s_TemplateDepth = 0;
            Time.Reset();
            Input.Reset();
            Application.ResetRecords();
            Resources.ClearCache();
            EventSystems.EventSystem.s_Systems.Clear();
        }

        #endregion

        #region Registry

        internal static void RegisterObject(GameObject go)
        {
            if (go.m_InScene) s_Objects.Add(go);
        }

        internal static void RegisterComponent(Component c)
        {
            if (c is MonoBehaviour mb)
            {
                if (!mb.m_Registered) { mb.m_Registered = true; s_Behaviours.Add(mb); }
                if (mb is UI.Graphic g) s_Graphics.Add(g);
            }
            else if (c is Camera cam) s_Cameras.Add(cam);
            else if (c is Collider col) s_Colliders.Add(col);
        }

        /// <summary>Registers a freshly cloned hierarchy (objects and components) in the scene.</summary>
        internal static void RegisterHierarchy(GameObject root)
        {
            if (!root.m_InScene) return;
            foreach (GameObject go in Subtree(root))
            {
                s_Objects.Add(go);
                foreach (Component c in go.m_Components) RegisterComponent(c);
            }
        }

        internal static IEnumerable<GameObject> SceneObjects()
        {
            for (int i = 0; i < s_Objects.Count; i++)
            {
                GameObject go = s_Objects[i];
                if (!go.m_Destroyed) yield return go;
            }
        }

        internal static IEnumerable<Object> FindSceneObjects(Type type, bool includeInactive)
        {
            bool wantGo = type == typeof(GameObject);
            foreach (GameObject go in new List<GameObject>(SceneObjects()))
            {
                if (go.m_Destroyed || (!includeInactive && !go.activeInHierarchy)) continue;
                if (wantGo) { yield return go; continue; }
                if (type == typeof(Object)) yield return go;
                foreach (Component c in go.m_Components.ToArray())
                    if (!c.m_Destroyed && type.IsInstanceOfType(c)) yield return c;
            }
        }

        internal static int RootIndex(GameObject go)
        {
            int i = 0;
            foreach (GameObject o in SceneObjects())
            {
                if (o.m_Transform.m_Parent != null) continue;
                if (o == go) return i;
                i++;
            }
            return 0;
        }

        internal static void MoveRootToEnd(GameObject go)
        {
            if (!go.m_InScene) return;
            int i = s_Objects.IndexOf(go);
            if (i >= 0 && i != s_Objects.Count - 1) { s_Objects.RemoveAt(i); s_Objects.Add(go); }
        }

        internal static List<GameObject> Subtree(GameObject root)
        {
            var list = new List<GameObject>();
            AddSubtree(root, list);
            return list;
        }

        static void AddSubtree(GameObject go, List<GameObject> list)
        {
            list.Add(go);
            foreach (Transform ch in go.m_Transform.m_Children) AddSubtree(ch.m_GameObject, list);
        }

        /// <summary>Hierarchy order of every scene object (roots in scene order, children in sibling order).</summary>
        internal static Dictionary<GameObject, int> HierarchyOrder()
        {
            var order = new Dictionary<GameObject, int>();
            foreach (GameObject go in SceneObjects())
                if (go.m_Transform.m_Parent == null)
                    foreach (GameObject g in Subtree(go)) order[g] = order.Count;
            return order;
        }

        static void Compact()
        {
            if (s_DeadObjects == 0) return;
            s_DeadObjects = 0;
            s_Objects.RemoveAll(o => o.m_Destroyed);
            s_Behaviours.RemoveAll(o => o.m_Destroyed);
            s_Cameras.RemoveAll(o => o.m_Destroyed);
            s_Colliders.RemoveAll(o => o.m_Destroyed);
            s_Graphics.RemoveAll(o => o.m_Destroyed);
        }

        #endregion

        #region Messages

        internal sealed class MessageSet
        {
            /// <summary>
            /// Only these messages are looked up, so scripts never get FixedUpdate,
            /// OnApplicationQuit or physics callbacks here, while Unity sends them.
            /// </summary>
            public MethodInfo Awake, OnEnable, OnDisable, Start, Update, LateUpdate, OnDestroy;
        }

        static readonly Dictionary<Type, MessageSet> s_MessageCache = new Dictionary<Type, MessageSet>();

        internal static MessageSet Messages(Type t)
        {
            MessageSet m;
            if (s_MessageCache.TryGetValue(t, out m)) return m;
            m = new MessageSet
            {
                Awake = FindMessage(t, "Awake"),
                OnEnable = FindMessage(t, "OnEnable"),
                OnDisable = FindMessage(t, "OnDisable"),
                Start = FindMessage(t, "Start"),
                Update = FindMessage(t, "Update"),
                LateUpdate = FindMessage(t, "LateUpdate"),
                OnDestroy = FindMessage(t, "OnDestroy"),
            };
            s_MessageCache[t] = m;
            return m;
        }

        /// <summary>The most-derived parameterless instance method of that name (any visibility), below MonoBehaviour.</summary>
        static MethodInfo FindMessage(Type type, string name)
        {
            for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                foreach (MethodInfo mi in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (mi.Name == name && !mi.IsAbstract && !mi.ContainsGenericParameters && mi.GetParameters().Length == 0)
                        return mi;
            return null;
        }

        static object Call(MonoBehaviour mb, MethodInfo mi)
        {
            if (mi == null) return null;
            try
            {
                return mi.Invoke(mb, null);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException ?? e, mb);
            }
            catch (Exception e)
            {
                Debug.LogException(e, mb);
            }
            return null;
        }

        internal static MethodInfo FindMethodByName(Type type, string name, int maxParams)
        {
            for (Type t = type; t != null && t != typeof(object); t = t.BaseType)
                foreach (MethodInfo mi in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (mi.Name == name && !mi.ContainsGenericParameters && mi.GetParameters().Length <= maxParams)
                        return mi;
            return null;
        }

        static bool IsLive(MonoBehaviour mb)
        {
            return !mb.m_Destroyed && mb.m_GameObject != null && !mb.m_GameObject.m_Destroyed;
        }

        /// <summary>Awake (first time only) then OnEnable (if enabled) for a script whose object is active.</summary>
        internal static void WakeAndEnable(MonoBehaviour mb)
        {
            if (!IsLive(mb) || !mb.m_GameObject.m_InScene) return;
            if (!mb.m_Registered) RegisterComponent(mb);
            if (!mb.m_Awoken)
            {
                mb.m_Awoken = true;
                s_PendingStart.Add(mb);
                Call(mb, Messages(mb.GetType()).Awake);
            }
            if (!IsLive(mb) || !mb.m_GameObject.activeInHierarchy) return;
            if (mb.m_Enabled && !mb.m_EnableCalled)
            {
                mb.m_EnableCalled = true;
                Call(mb, Messages(mb.GetType()).OnEnable);
            }
        }

        /// <summary>The object has just become active in the hierarchy: wake/enable its scripts and its active children's.</summary>
        internal static void ActivateTree(GameObject go)
        {
            if (go.m_Destroyed || !go.m_InScene) return;
            foreach (Component c in go.m_Components.ToArray())
            {
                if (!go.activeInHierarchy) return;
                if (c is MonoBehaviour mb) WakeAndEnable(mb);
            }
            foreach (Transform ch in go.m_Transform.m_Children.ToArray())
                if (ch.m_GameObject.m_ActiveSelf && go.activeInHierarchy) ActivateTree(ch.m_GameObject);
        }

        /// <summary>The object has just become inactive: OnDisable on enabled scripts, their coroutines stop.</summary>
        internal static void DeactivateTree(GameObject go)
        {
            if (go.m_Destroyed || !go.m_InScene) return;
            foreach (Component c in go.m_Components.ToArray())
            {
                if (!(c is MonoBehaviour mb) || mb.m_Destroyed) continue;
                StopCoroutines(mb, x => true);
                if (mb.m_EnableCalled)
                {
                    mb.m_EnableCalled = false;
                    Call(mb, Messages(mb.GetType()).OnDisable);
                }
            }
            foreach (Transform ch in go.m_Transform.m_Children.ToArray())
                if (ch.m_GameObject.m_ActiveSelf) DeactivateTree(ch.m_GameObject);
        }

        internal static void OnEnabledChanged(Behaviour b)
        {
            var mb = b as MonoBehaviour;
            if (mb == null || !IsLive(mb) || !mb.m_GameObject.m_InScene || !mb.m_Awoken || !mb.m_GameObject.activeInHierarchy) return;
            if (mb.m_Enabled && !mb.m_EnableCalled)
            {
                mb.m_EnableCalled = true;
                Call(mb, Messages(mb.GetType()).OnEnable);
            }
            else if (!mb.m_Enabled && mb.m_EnableCalled)
            {
                mb.m_EnableCalled = false;
                Call(mb, Messages(mb.GetType()).OnDisable);
            }
        }

        static void RunStarts()
        {
            var waiting = new List<MonoBehaviour>();
            for (int guard = 0; s_PendingStart.Count > 0 && guard < 1000; guard++)
            {
                var batch = s_PendingStart.ToArray();
                s_PendingStart.Clear();
                foreach (MonoBehaviour mb in batch)
                {
                    if (!IsLive(mb) || mb.m_Started) continue;
                    if (!mb.isActiveAndEnabled) { waiting.Add(mb); continue; }
                    mb.m_Started = true;
                    object r = Call(mb, Messages(mb.GetType()).Start);
                    if (r is IEnumerator e && IsLive(mb) && mb.m_GameObject.activeInHierarchy) StartCoroutine(mb, e, "Start");
                }
            }
            s_PendingStart.AddRange(waiting);
        }

        static void RunMessage(Func<MessageSet, MethodInfo> pick)
        {
            foreach (MonoBehaviour mb in s_Behaviours.ToArray())
            {
                if (!mb.m_Started || !mb.m_Enabled || !IsLive(mb)) continue;
                MethodInfo mi = pick(Messages(mb.GetType()));
                if (mi == null || !mb.m_GameObject.activeInHierarchy) continue;
                Call(mb, mi);
            }
        }

        #endregion

        #region Destroy

        internal static void QueueDestroy(Object obj, float t)
        {
            if (obj.m_Destroyed) return;
            s_DestroyQueue.Add(new KeyValuePair<Object, double>(obj, Time.s_Time + Math.Max(0f, t)));
        }

        static void ProcessDestroys()
        {
            for (int guard = 0; guard < 100; guard++)
            {
                var due = new List<Object>();
                for (int i = s_DestroyQueue.Count - 1; i >= 0; i--)
                {
                    if (s_DestroyQueue[i].Value <= Time.s_Time + 1e-9)
                    {
                        due.Add(s_DestroyQueue[i].Key);
                        s_DestroyQueue.RemoveAt(i);
                    }
                }
                if (due.Count == 0) return;
                due.Reverse();
                foreach (Object o in due) DestroyNow(o);
            }
        }

        /// <summary>Destroys now: OnDisable then OnDestroy (scripts that were awoken), children included.</summary>
        internal static void DestroyNow(Object obj)
        {
            if (ReferenceEquals(obj, null) || obj.m_Destroyed || obj.m_Destroying) return;
            if (obj is GameObject go) DestroyGameObject(go);
            else if (obj is Transform)
                Debug.LogError("Destroying the transform component is not permitted. Destroy the GameObject instead.");
            else if (obj is Component c) DestroyComponent(c);
            else obj.m_Destroyed = true;
        }

        static void DestroyGameObject(GameObject go)
        {
            List<GameObject> tree = Subtree(go);
            foreach (GameObject g in tree) g.m_Destroying = true;
            if (go.m_InScene)
            {
                foreach (GameObject g in tree)
                {
                    foreach (Component c in g.m_Components.ToArray())
                    {
                        if (!(c is MonoBehaviour mb) || mb.m_Destroyed) continue;
                        StopCoroutines(mb, x => true);
                        CancelInvokes(mb, null);
                        if (mb.m_EnableCalled)
                        {
                            mb.m_EnableCalled = false;
                            Call(mb, Messages(mb.GetType()).OnDisable);
                        }
                    }
                }
                foreach (GameObject g in tree)
                    foreach (Component c in g.m_Components.ToArray())
                        if (c is MonoBehaviour mb && !mb.m_Destroyed && mb.m_Awoken)
                        {
                            StopCoroutines(mb, x => true);
                            Call(mb, Messages(mb.GetType()).OnDestroy);
                        }
            }
            Transform t = go.m_Transform;
            if (t.m_Parent != null) t.m_Parent.m_Children.Remove(t);
            foreach (GameObject g in tree)
            {
                foreach (Component c in g.m_Components) c.m_Destroyed = true;
                g.m_Destroyed = true;
                g.m_Destroying = false;
            }
            s_DeadObjects++;
        }

        /// <summary>
        /// Unlike Unity, nothing stops removing a component that another component on the same
        /// object requires through RequireComponent.
        /// </summary>
        static void DestroyComponent(Component c)
        {
            c.m_Destroying = true;
            if (c is MonoBehaviour mb && mb.m_GameObject.m_InScene)
            {
                StopCoroutines(mb, x => true);
                CancelInvokes(mb, null);
                if (mb.m_EnableCalled)
                {
                    mb.m_EnableCalled = false;
                    Call(mb, Messages(mb.GetType()).OnDisable);
                }
                if (mb.m_Awoken) Call(mb, Messages(mb.GetType()).OnDestroy);
            }
            c.m_Destroyed = true;
            c.m_Destroying = false;
            c.m_GameObject.m_Components.Remove(c);
            s_DeadObjects++;
        }

        #endregion

        #region Coroutines

        internal static IEnumerator GetRoutineByName(MonoBehaviour mb, string methodName, object value)
        {
            MethodInfo mi = FindMethodByName(mb.GetType(), methodName, 1);
            if (mi == null || !typeof(IEnumerator).IsAssignableFrom(mi.ReturnType))
            {
                Debug.LogError("Coroutine '" + methodName + "' couldn't be started!");
                return null;
            }
            object[] args = mi.GetParameters().Length == 1 ? new[] { value } : null;
            try
            {
                return (IEnumerator)mi.Invoke(mb, args);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException ?? e, mb);
                return null;
            }
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
        {
            if (routine == null) throw new NullReferenceException("routine is null");
            if (!IsLive(owner) || !owner.m_GameObject.m_InScene || !owner.m_GameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
                return null;
            }
            var c = new Coroutine { m_Owner = owner, m_MethodName = methodName };
            c.m_Stack.Push(routine);
            s_Coroutines.Add(c);
            Advance(c);
            return c;
        }

        internal static void StopCoroutines(MonoBehaviour owner, Predicate<Coroutine> match)
        {
            foreach (Coroutine c in s_Coroutines.ToArray())
                if (c.m_Owner == (object)owner && !c.m_Done && match(c))
                {
                    c.m_Done = true;
                    c.m_Stack.Clear();
                }
        }

        /// <summary>Runs the coroutine until its next yield (nested IEnumerators run inline).</summary>
        static void Advance(Coroutine c)
        {
            while (!c.m_Done && c.m_Stack.Count > 0)
            {
                IEnumerator e = c.m_Stack.Peek();
                bool more;
                try
                {
                    more = e.MoveNext();
                }
                catch (Exception ex)
                {
                    Debug.LogException(ex, c.m_Owner);
                    c.m_Stack.Clear();
                    break;
                }
                if (c.m_Done) return;
                if (!more) { c.m_Stack.Pop(); continue; }
                object y = e.Current;
                if (y is IEnumerator nested) { c.m_Stack.Push(nested); continue; }
                SetWait(c, y);
                return;
            }
            Finish(c);
        }

        static void Finish(Coroutine c)
        {
            c.m_Done = true;
            if (c.m_Waiters == null) return;
            var waiters = c.m_Waiters;
            c.m_Waiters = null;
            foreach (Coroutine w in waiters)
                if (!w.m_Done && w.m_WaitKind == 4) Advance(w);
        }

        // wait kinds: 0 next frame, 1 scaled seconds, 3 end of frame, 4 another coroutine.
        // Code run between frames (a tap, the start) runs as in the coming frame's Update, as Unity's
        // input does: it waits past that frame, and its end of frame is that frame's end.
        static void SetWait(Coroutine c, object y)
        {
            int f = Time.frameCount;
            c.m_ResumeFrame = s_InFrame ? f + 1 : f + 2;
            if (y is WaitForSeconds w)
            {
                c.m_WaitKind = 1;
                c.m_ResumeTime = Time.s_Time + w.m_Seconds;
            }
            else if (y is WaitForEndOfFrame)
            {
                c.m_WaitKind = 3;
                c.m_ResumeFrame = s_InFrame && !s_InEndOfFrame ? f : f + 1;
            }
            else if (y is Coroutine other && !other.m_Done)
            {
                c.m_WaitKind = 4;
                (other.m_Waiters ?? (other.m_Waiters = new List<Coroutine>())).Add(c);
            }
            else c.m_WaitKind = 0;
        }

        static void RunCoroutines(bool endOfFrame)
        {
            int f = Time.frameCount;
            foreach (Coroutine c in s_Coroutines.ToArray())
            {
                if (c.m_Done) continue;
                MonoBehaviour o = c.m_Owner;
                if (!IsLive(o) || !o.m_GameObject.activeInHierarchy) { c.m_Done = true; continue; }
                if (f < c.m_ResumeFrame) continue;
                bool go;
                switch (c.m_WaitKind)
                {
                    case 0: go = !endOfFrame; break;
                    case 1: go = !endOfFrame && Time.s_Time + 1e-6 >= c.m_ResumeTime; break;
                    case 3: go = endOfFrame; break;
                    default: go = false; break;
                }
                if (go) Advance(c);
            }
            s_Coroutines.RemoveAll(c => c.m_Done);
        }

        #endregion

        #region Invoke

        internal static void AddInvoke(MonoBehaviour mb, string name, float time)
        {
            s_Invokes.Add(new InvokeEntry { Owner = mb, Name = name, Time = Time.s_Time + Math.Max(0f, time), Frame = Time.frameCount });
        }

        internal static void CancelInvokes(MonoBehaviour mb, string name)
        {
            foreach (InvokeEntry e in s_Invokes)
                if (e.Owner == (object)mb && (name == null || e.Name == name)) e.Cancelled = true;
            s_Invokes.RemoveAll(e => e.Cancelled);
        }

        static void RunInvokes()
        {
            int f = Time.frameCount;
            foreach (InvokeEntry e in s_Invokes.ToArray())
            {
                if (e.Cancelled) continue;
                if (!IsLive(e.Owner)) { e.Cancelled = true; continue; }
                if (e.Frame >= f || Time.s_Time + 1e-6 < e.Time) continue;
                e.Cancelled = true;
                MethodInfo mi = FindMethodByName(e.Owner.GetType(), e.Name, 0);
                if (mi == null)
                {
                    Debug.LogError("Trying to Invoke method: " + e.Owner.GetType().Name + "." + e.Name + " couldn't be called.");
                    continue;
                }
                Call(e.Owner, mi);
            }
            s_Invokes.RemoveAll(e => e.Cancelled);
        }

        #endregion
    }
}
