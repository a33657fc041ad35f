// Stand-in for part of Unity (UnityEngine): Object (null semantics of destroyed objects, Find/Destroy/Instantiate),
// the serialization/editor attributes, UnityException.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        static int s_NextInstanceId;

        internal bool m_Destroyed;
        internal bool m_Destroying;
        internal string m_Name = "";
        int m_InstanceId = ++s_NextInstanceId;

        public Object() { }

        /// <summary>The object's name; on a component it is its GameObject's name.</summary>
        public virtual string name { get { return m_Name; } set { m_Name = value ?? ""; } }

        public override string ToString() { return string.Format("{0} ({1})", name, GetType().FullName); }

        public override int GetHashCode() { return m_InstanceId; }

        public override bool Equals(object other)
        {
            Object o = other as Object;
            if (o == null && other != null && !(other is Object)) return false;
            return CompareBaseObjects(this, o);
        }

        internal static bool IsAlive(Object o) { return !ReferenceEquals(o, null) && !o.m_Destroyed; }

        static bool CompareBaseObjects(Object a, Object b)
        {
            bool aNull = ReferenceEquals(a, null), bNull = ReferenceEquals(b, null);
            if (aNull && bNull) return true;
            if (bNull) return a.m_Destroyed;
            if (aNull) return b.m_Destroyed;
            return ReferenceEquals(a, b);
        }

        public static bool operator ==(Object x, Object y) { return CompareBaseObjects(x, y); }
        public static bool operator !=(Object x, Object y) { return !CompareBaseObjects(x, y); }
        public static implicit operator bool(Object exists) { return IsAlive(exists); }

        #region Destroy

        /// <summary>Destroys the object at the end of the current frame (or after t seconds).</summary>
        public static void Destroy(Object obj, float t)
        {
            if (ReferenceEquals(obj, null)) return;
            EngineLoop.QueueDestroy(obj, t);
        }

        public static void Destroy(Object obj) { Destroy(obj, 0f); }

        /// <summary>Destroys the object now.</summary>
        public static void DestroyImmediate(Object obj) { EngineLoop.DestroyNow(obj); }

        #endregion

        #region Find

        public static T FindObjectOfType<T>() where T : Object { return (T)FindObjectOfType(typeof(T), false); }

        public static Object FindObjectOfType(Type type, bool includeInactive)
        {
            foreach (Object o in EngineLoop.FindSceneObjects(type, includeInactive)) return o;
            return null;
        }

        public static T[] FindObjectsOfType<T>() where T : Object { return FindObjectsOfType<T>(false); }

        public static T[] FindObjectsOfType<T>(bool includeInactive) where T : Object
        {
            var list = new List<T>();
            foreach (Object o in EngineLoop.FindSceneObjects(typeof(T), includeInactive)) list.Add((T)o);
            return list.ToArray();
        }

        #endregion

        #region Instantiate

        public static Object Instantiate(Object original, Transform parent) { return Cloner.Instantiate(original, parent, false, null, null); }
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) { return Cloner.Instantiate(original, null, true, position, rotation); }
        public static T Instantiate<T>(T original, Transform parent) where T : Object { return (T)Instantiate((Object)original, parent); }

        internal Object ShallowCopy()
        {
            var copy = (Object)MemberwiseClone();
            copy.m_InstanceId = ++s_NextInstanceId;
            copy.m_Destroyed = false;
            copy.m_Destroying = false;
            return copy;
        }

        #endregion
    }

    public class UnityException : Exception
    {
        public UnityException(string message) : base(message) { }
    }

    #region Attributes

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute { }

    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
    public class PropertyAttribute : Attribute { }

    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
    public class HeaderAttribute : PropertyAttribute
    {
        /// <summary>
        /// The header text is ignored and not kept, unlike Unity's HeaderAttribute, which stores it
        /// in its header field.
        /// </summary>
        public HeaderAttribute(string header) { }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class RangeAttribute : PropertyAttribute
    {
        /// <summary>
        /// The bounds are ignored and not kept, unlike Unity's RangeAttribute, which stores them in
        /// its min and max fields.
        /// </summary>
        public RangeAttribute(float min, float max) { }
    }

    [AttributeUsage(AttributeTargets.Field | AttributeTargets.Property)]
    public sealed class HideInInspector : Attribute { }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class RequireComponent : Attribute
    {
        /// <summary>
        /// Only one required type is held here, unlike Unity's RequireComponent, which also has
        /// constructors taking two or three types.
        /// </summary>
        public Type m_Type0;
        public RequireComponent(Type requiredComponent) { m_Type0 = requiredComponent; }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ExecuteInEditMode : Attribute { }

    [AttributeUsage(AttributeTargets.Method, AllowMultiple = true)]
    public sealed class ContextMenu : Attribute
    {
        /// <summary>
        /// The item name is ignored, unlike Unity's ContextMenu, which keeps it as its menu item.
        /// </summary>
        public ContextMenu(string itemName) { }
    }

    #endregion

    /// <summary>
    /// Instantiate: deep copy of a GameObject hierarchy with its components. Serialized fields are copied
    /// (public or [SerializeField] on game types; every field on the stand-ins' own types); references to objects
    /// inside the original hierarchy point to their copies; UnityEvents start empty; Awake runs on the copy if active.
    /// </summary>
    internal static class Cloner
    {
        internal static readonly Assembly s_StubAssembly = typeof(Cloner).Assembly;

        internal static Object Instantiate(Object original, Transform parent, bool worldSpace, Vector3? position, Quaternion? rotation)
        {
            if (ReferenceEquals(original, null) || original.m_Destroyed)
                throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject srcGo = original as GameObject;
            Component srcComp = original as Component;
            if (srcComp != null) srcGo = srcComp.gameObject;
            if (srcGo == null)
            {
                Object copy = original.ShallowCopy();
                copy.name = original.name + "(Clone)";
                return copy;
            }

            var map = new Dictionary<Object, Object>();
            GameObject clone = CloneObjects(srcGo, map);
            CopyAllFields(map);
            clone.name = srcGo.name + "(Clone)";

            Transform st = srcGo.transform, ct = clone.transform;
            if (position.HasValue)
            {
                ct.SetParentNoNotify(parent);
                ct.position = position.Value;
                ct.rotation = rotation.Value;
                ct.localScale = st.localScale;
            }
            else if (parent != null && !worldSpace)
            {
                ct.SetParentNoNotify(parent);
                ct.CopyLocalFrom(st);
            }
            else
            {
                ct.SetParentNoNotify(parent);
                ct.position = st.position;
                ct.rotation = st.rotation;
                ct.localScale = st.localScale;
            }

            EngineLoop.RegisterHierarchy(clone);
            if (clone.m_InScene && clone.activeInHierarchy) EngineLoop.ActivateTree(clone);

            if (srcComp != null)
            {
                Object mapped;
                return map.TryGetValue(srcComp, out mapped) ? mapped : null;
            }
            return clone;
        }

        static GameObject CloneObjects(GameObject src, Dictionary<Object, Object> map)
        {
            var go = new GameObject(src.name, src.transform is RectTransform, EngineLoop.s_TemplateDepth == 0, false);
            go.m_ActiveSelf = src.m_ActiveSelf;
            go.tag = src.tag;
            map[src] = go;
            map[src.transform] = go.transform;
            go.transform.CopyLocalFrom(src.transform);
            if (src.transform is RectTransform sr) ((RectTransform)go.transform).CopyRectFrom(sr);
            foreach (Component c in src.m_Components)
            {
                if (c is Transform || !Object.IsAlive(c)) continue;
                var nc = (Component)CreateInstance(c.GetType());
                nc.m_GameObject = go;
                if (c is Behaviour b) ((Behaviour)nc).m_Enabled = b.m_Enabled;
                go.m_Components.Add(nc);
                map[c] = nc;
            }
            foreach (Transform child in src.transform.m_Children.ToArray())
            {
                if (!Object.IsAlive(child)) continue;
                GameObject cgo = CloneObjects(child.gameObject, map);
                cgo.transform.m_Parent = go.transform;
                go.transform.m_Children.Add(cgo.transform);
            }
            return go;
        }

        internal static object CreateInstance(Type t)
        {
            try { return Activator.CreateInstance(t, true); }
            catch (MissingMethodException) { return System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(t); }
        }

        static void CopyAllFields(Dictionary<Object, Object> map)
        {
            foreach (var kv in new List<KeyValuePair<Object, Object>>(map))
            {
                if (kv.Key is Component && !(kv.Key is Transform))
                    CopyFields(kv.Key, kv.Value, kv.Key.GetType(), map, 0);
            }
        }

        static bool IsEngineBase(Type t)
        {
            return t == typeof(Object) || t == typeof(Component) || t == typeof(Behaviour) || t == typeof(MonoBehaviour) || t == typeof(object) || t == typeof(ValueType);
        }

        /// <summary>Fields Unity would serialize on a game type: public or [SerializeField], not static/readonly/[NonSerialized].</summary>
        internal static bool IsSerializedField(FieldInfo f)
        {
            if (f.IsStatic || f.IsInitOnly || f.IsLiteral) return false;
            if (f.IsDefined(typeof(NonSerializedAttribute), false)) return false;
            if (!f.IsPublic && !f.IsDefined(typeof(SerializeField), false)) return false;
            return IsSerializableType(f.FieldType);
        }

        internal static bool IsSerializableType(Type t)
        {
            if (t.IsPrimitive || t.IsEnum || t == typeof(string)) return true;
            if (typeof(Object).IsAssignableFrom(t)) return true;
            if (t.IsArray) return t.GetArrayRank() == 1 && IsSerializableElement(t.GetElementType());
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return IsSerializableElement(t.GetGenericArguments()[0]);
            if (typeof(Events.UnityEventBase).IsAssignableFrom(t)) return true;
            if (t.Assembly == s_StubAssembly && t.IsValueType) return true;
            if (typeof(Delegate).IsAssignableFrom(t) || t.IsInterface || t.IsAbstract) return false;
            return t.IsDefined(typeof(SerializableAttribute), false) && !t.IsGenericTypeDefinition;
        }

        static bool IsSerializableElement(Type t)
        {
            if (t.IsArray) return false;
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return false;
            return IsSerializableType(t);
        }

        internal static IEnumerable<FieldInfo> InstanceFields(Type type)
        {
            for (Type t = type; t != null && !IsEngineBase(t); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    yield return f;
        }

        static void CopyFields(object src, object dst, Type type, Dictionary<Object, Object> map, int depth)
        {
            foreach (FieldInfo f in InstanceFields(type))
            {
                if (f.IsLiteral) continue;
                bool stubField = f.DeclaringType.Assembly == s_StubAssembly;
                if (stubField)
                {
                    if (f.IsStatic || typeof(Delegate).IsAssignableFrom(f.FieldType)) continue;
                }
                else if (!IsSerializedField(f)) continue;
                object v = f.GetValue(src);
                // a stand-in's own runtime helper objects (not serialized data) stay the new instance's own
                if (stubField && v != null && IsRuntimeOnly(v.GetType())) continue;
                f.SetValue(dst, CopyValue(v, map, depth, stubField));
            }
        }

        static bool IsRuntimeOnly(Type t)
        {
            if (t.IsValueType || t == typeof(string) || typeof(Object).IsAssignableFrom(t) || typeof(Events.UnityEventBase).IsAssignableFrom(t)) return false;
            if (t.IsArray || typeof(IList).IsAssignableFrom(t) || typeof(IDictionary).IsAssignableFrom(t)) return false;
            return !(t.IsDefined(typeof(SerializableAttribute), false) && t.Assembly != typeof(object).Assembly);
        }

        static object CopyValue(object v, Dictionary<Object, Object> map, int depth, bool stubField)
        {
            if (v == null) return null;
            Type t = v.GetType();
            if (v is Object o)
            {
                Object mapped;
                return map.TryGetValue(o, out mapped) ? mapped : o;
            }
            if (t.IsPrimitive || t.IsEnum || v is string) return v;
            // A UnityEvent field gets a new, empty event in the copy here, unlike Unity, which
            // carries the event's persistent (serialized) listeners over to the clone.
            if (v is Events.UnityEventBase) return CreateInstance(t);
            if (v is Array arr)
            {
                var na = Array.CreateInstance(t.GetElementType(), arr.Length);
                for (int i = 0; i < arr.Length; i++) na.SetValue(CopyValue(arr.GetValue(i), map, depth + 1, stubField), i);
                return na;
            }
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                var src = (IList)v;
                var nl = (IList)Activator.CreateInstance(t);
                foreach (object e in src) nl.Add(CopyValue(e, map, depth + 1, stubField));
                return nl;
            }
            if (v is IDictionary dict)
            {
                var nd = (IDictionary)CreateInstance(t);
                foreach (DictionaryEntry e in dict) nd[e.Key] = e.Value;
                return nd;
            }
            if (t.Assembly == s_StubAssembly && t.IsValueType) return v;
            if (t.IsDefined(typeof(SerializableAttribute), false) && t.Assembly != typeof(object).Assembly)
            {
                if (depth > 10) return t.IsValueType ? v : null;
                object copy = t.IsValueType ? Activator.CreateInstance(t) : CreateInstance(t);
                CopyFields(v, copy, t, map, depth + 1);
                return copy;
            }
            return v;
        }
    }
}
