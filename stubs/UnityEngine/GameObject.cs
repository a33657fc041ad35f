// Stand-in for part of Unity (UnityEngine): GameObject, SendMessageOptions, Component, Behaviour.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// Keeps each simulated object's components and active flag, and hands activation changes,
    /// enable changes and newly added scripts to EngineLoop, which runs Awake, OnEnable and
    /// OnDisable.
    /// </summary>
    public sealed class GameObject : Object
    {
        internal readonly List<Component> m_Components = new List<Component>();
        internal Transform m_Transform;
        internal bool m_ActiveSelf = true;
        /// <summary>False for templates loaded by Resources (not part of the scene: no messages, not found).</summary>
        internal bool m_InScene;
        string m_Tag = "Untagged";

        public GameObject(string name) : this(name, false, EngineLoop.s_TemplateDepth == 0, true) { }

        internal GameObject(string name, bool rectTransform, bool inScene, bool register)
        {
            m_Name = name ?? "";
            m_InScene = inScene;
            m_Transform = rectTransform ? new RectTransform() : new Transform();
            m_Transform.m_GameObject = this;
            m_Components.Add(m_Transform);
            if (register) EngineLoop.RegisterObject(this);
        }

        public Transform transform { get { return m_Transform; } }
        public GameObject gameObject { get { return this; } }
        /// <summary>
        /// Any string is stored as the tag here, while Unity rejects a tag not defined in the
        /// project with an error.
        /// </summary>
        public string tag { get { return m_Tag; } set { m_Tag = value ?? "Untagged"; } }

        public bool activeSelf { get { return m_ActiveSelf; } }

        public bool activeInHierarchy
        {
            get
            {
                for (Transform t = m_Transform; t != null; t = t.m_Parent)
                    if (!t.m_GameObject.m_ActiveSelf) return false;
                return true;
            }
        }

        /// <summary>
        /// A tag that is not defined just compares unequal here, while Unity logs an error for it.
        /// </summary>
        public bool CompareTag(string tag) { return m_Tag == tag; }

        /// <summary>Activates/deactivates the object; OnEnable/OnDisable (and a first Awake) follow as in Unity.</summary>
        public void SetActive(bool value)
        {
            if (m_ActiveSelf == value || m_Destroyed) return;
            bool before = activeInHierarchy;
            m_ActiveSelf = value;
            bool after = activeInHierarchy;
            if (before != after && m_InScene)
            {
                if (after) EngineLoop.ActivateTree(this);
                else EngineLoop.DeactivateTree(this);
            }
        }

        #region Components

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

        public Component AddComponent(Type componentType)
        {
            if (m_Destroyed) throw new InvalidOperationException("The object of type 'GameObject' has been destroyed but you are still trying to access it.");
            if (componentType == null || !typeof(Component).IsAssignableFrom(componentType) || componentType.IsAbstract)
            {
                Debug.LogError("AddComponent asking for invalid type " + componentType);
                return null;
            }
            if (typeof(Transform).IsAssignableFrom(componentType))
            {
                if (componentType == typeof(RectTransform) && !(m_Transform is RectTransform)) ReplaceTransformWithRect();
                return m_Transform;
            }
            foreach (RequireComponent rc in componentType.GetCustomAttributes(typeof(RequireComponent), true))
            {
                Type rt = rc.m_Type0;
                if (rt == null || rt.IsAbstract || GetComponent(rt) != null) continue;
                AddComponent(rt);
            }
            var c = (Component)Cloner.CreateInstance(componentType);
            c.m_GameObject = this;
            m_Components.Add(c);
            if (m_InScene)
            {
                EngineLoop.RegisterComponent(c);
                var mb = c as MonoBehaviour;
                if (mb != null && activeInHierarchy) EngineLoop.WakeAndEnable(mb);
            }
            return c;
        }

        internal void ReplaceTransformWithRect()
        {
            Transform old = m_Transform;
            var rt = new RectTransform();
            rt.m_GameObject = this;
            rt.CopyLocalFrom(old);
            rt.m_Parent = old.m_Parent;
            if (old.m_Parent != null)
            {
                int i = old.m_Parent.m_Children.IndexOf(old);
                old.m_Parent.m_Children[i] = rt;
            }
            foreach (Transform ch in old.m_Children) { ch.m_Parent = rt; rt.m_Children.Add(ch); }
            old.m_Children.Clear();
            old.m_Parent = null;
            old.m_Destroyed = true;
            m_Components[m_Components.IndexOf(old)] = rt;
            m_Transform = rt;
        }

        public T GetComponent<T>() { Component c = GetComponent(typeof(T)); return c == null ? default(T) : (T)(object)c; }

        public Component GetComponent(Type type)
        {
            foreach (Component c in m_Components)
                if (!c.m_Destroyed && type.IsInstanceOfType(c)) return c;
            return null;
        }

        public T[] GetComponents<T>() { var l = new List<T>(); GetComponents(l); return l.ToArray(); }

        public void GetComponents<T>(List<T> results)
        {
            results.Clear();
            foreach (Component c in m_Components)
                if (!c.m_Destroyed && c is T t) results.Add(t);
        }

        public T GetComponentInChildren<T>(bool includeInactive)
        {
            Component c = GetComponentInChildren(typeof(T), includeInactive);
            return c == null ? default(T) : (T)(object)c;
        }

        public Component GetComponentInChildren(Type type, bool includeInactive)
        {
            if (!includeInactive && !activeInHierarchy) return null;
            Component c = GetComponent(type);
            if (c != null) return c;
            foreach (Transform ch in m_Transform.m_Children)
            {
                if (ch.m_Destroyed || (!includeInactive && !ch.m_GameObject.m_ActiveSelf)) continue;
                c = ch.m_GameObject.GetComponentInChildren(type, includeInactive);
                if (c != null) return c;
            }
            return null;
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            var l = new List<T>();
            GetComponentsInChildren(includeInactive, l);
            return l.ToArray();
        }

        public void GetComponentsInChildren<T>(bool includeInactive, List<T> results)
        {
            if (!includeInactive && !activeInHierarchy) return;
            CollectInChildren(includeInactive, results);
        }

        void CollectInChildren<T>(bool includeInactive, List<T> results)
        {
            foreach (Component c in m_Components)
                if (!c.m_Destroyed && c is T t) results.Add(t);
            foreach (Transform ch in m_Transform.m_Children)
            {
                if (ch.m_Destroyed || (!includeInactive && !ch.m_GameObject.m_ActiveSelf)) continue;
                ch.m_GameObject.CollectInChildren(includeInactive, results);
            }
        }

        #endregion

        #region Find

        /// <summary>Active scene object by name, or by path ("Root/Child").</summary>
        public static GameObject Find(string name)
        {
            if (name == null) return null;
            if (name.IndexOf('/') < 0)
            {
                foreach (GameObject go in EngineLoop.SceneObjects())
                    if (go.m_Name == name && go.activeInHierarchy) return go;
                return null;
            }
            string path = name.TrimStart('/');
            int slash = path.IndexOf('/');
            string rootName = slash < 0 ? path : path.Substring(0, slash);
            string rest = slash < 0 ? "" : path.Substring(slash + 1);
            foreach (GameObject go in EngineLoop.SceneObjects())
            {
                if (go.m_Transform.m_Parent != null || go.m_Name != rootName) continue;
                Transform t = rest.Length == 0 ? go.m_Transform : go.m_Transform.Find(rest);
                if (t != null && t.m_GameObject.activeInHierarchy) return t.m_GameObject;
            }
            return null;
        }

        #endregion

        #region Messages

        /// <summary>
        /// Calls the method of that name (taking the value, or nothing) on each script of this
        /// active object, as Unity sends a message; a script without it is passed over.
        /// </summary>
        public void SendMessage(string methodName, object value, SendMessageOptions options)
        {
            // The options argument is ignored, so a script without the method is always passed
            // over silently, whereas Unity logs an error under RequireReceiver when nothing
            // receives the message.
            if (m_Destroyed || !activeInHierarchy) return;
            foreach (Component c in m_Components.ToArray())
            {
                if (c.m_Destroyed || !(c is MonoBehaviour)) continue;
                MethodInfo mi = EngineLoop.FindMethodByName(c.GetType(), methodName, 1);
                if (mi == null) continue;
                try { mi.Invoke(c, mi.GetParameters().Length == 0 ? null : new[] { value }); }
                catch (TargetInvocationException e) { Debug.LogException(e.InnerException, c); }
            }
        }

        #endregion
    }

    /// <summary>How SendMessage treats an object without the method.</summary>
    public enum SendMessageOptions
    {
        /// <summary>
        /// Unity's enum also has RequireReceiver, which this stub lacks.
        /// </summary>
        DontRequireReceiver = 1,
    }

    public class Component : Object
    {
        internal GameObject m_GameObject;

        public GameObject gameObject { get { return m_GameObject; } }
        public Transform transform { get { return m_GameObject != null ? m_GameObject.m_Transform : null; } }

        public override string name
        {
            get { return m_GameObject != null ? m_GameObject.name : ""; }
            set { if (m_GameObject != null) m_GameObject.name = value; }
        }

        public T GetComponent<T>() { return m_GameObject.GetComponent<T>(); }
        public T GetComponentInChildren<T>() { return m_GameObject.GetComponentInChildren<T>(false); }
        public T[] GetComponentsInChildren<T>() { return m_GameObject.GetComponentsInChildren<T>(false); }
    }

    public class Behaviour : Component
    {
        internal bool m_Enabled = true;

        /// <summary>Enabling/disabling calls OnEnable/OnDisable on an active, awoken script.</summary>
        public bool enabled
        {
            get { return m_Enabled; }
            set
            {
                if (m_Enabled == value) return;
                m_Enabled = value;
                EngineLoop.OnEnabledChanged(this);
            }
        }

        public bool isActiveAndEnabled { get { return m_Enabled && m_GameObject != null && !m_Destroyed && m_GameObject.activeInHierarchy; } }
    }
}
