// Stand-in for part of Unity (UnityEngine.EventSystems): UIBehaviour, EventSystem with a plain UI raycast and the
// input module's handling of a touch, pointer event data, the pointer handler interfaces and ExecuteEvents.
using System;
using System.Collections.Generic;
using UnityEngine.UI;

namespace UnityEngine.EventSystems
{
    public abstract class UIBehaviour : MonoBehaviour
    {
        protected virtual void OnEnable() { }
        protected virtual void OnDisable() { }
        public virtual bool IsActive() { return isActiveAndEnabled; }
    }

    /// <summary>
    /// The active event system. RaycastAll hit-tests the active, enabled raycastTarget Graphics whose RectTransform
    /// (world position ± sizeDelta·scale around the pivot, taken as screen pixels) contains the position, topmost first
    /// (higher sortingOrder of the nearest sorting Canvas, then later in the hierarchy: later sibling / deeper first).
    /// A graphic is not hit where an ICanvasRaycastFilter on it or a parent (up to a Canvas with overrideSorting)
    /// says the location is not valid. IsPointerOverGameObject asks the same at Input.mousePosition.
    /// Press and Release (not Unity members: there is no touch device here) do what the input module does with a
    /// finger: the press goes to the topmost hit's pointer-down handler (or click handler) up its parents, the
    /// release to that object, and a click follows when the release is over the same click handler.
    /// </summary>
    public class EventSystem : UIBehaviour
    {
        internal static readonly List<EventSystem> s_Systems = new List<EventSystem>();

        /// <summary>The first enabled event system on an active object, or null.</summary>
        public static EventSystem current
        {
            get
            {
                foreach (EventSystem es in s_Systems)
                    if (es != null && es.isActiveAndEnabled) return es;
                return null;
            }
        }

        GameObject m_PointerPress;

        protected override void OnEnable() { if (!s_Systems.Contains(this)) s_Systems.Add(this); }
        protected override void OnDisable() { s_Systems.Remove(this); }

        public bool IsPointerOverGameObject()
        {
            var results = new List<RaycastResult>();
            RaycastAll(new PointerEventData(this) { position = Input.mousePosition }, results);
            return results.Count > 0;
        }

        public void RaycastAll(PointerEventData eventData, List<RaycastResult> raycastResults)
        {
            raycastResults.Clear();
            Vector2 pos = eventData.position;
            var hits = new List<Graphic>();
            foreach (Graphic g in EngineLoop.s_Graphics.ToArray())
            {
                if (g == null || !g.enabled || !g.raycastTarget || !g.gameObject.activeInHierarchy) continue;
                RectTransform rt = g.transform as RectTransform;
                if (rt == null || !rt.ScreenRect().Contains(pos) || !IsRaycastValid(g, pos)) continue;
                hits.Add(g);
            }
            if (hits.Count == 0) return;
            Dictionary<GameObject, int> order = EngineLoop.HierarchyOrder();
            hits.Sort((a, b) =>
            {
                int sa = SortingOrderOf(a), sb = SortingOrderOf(b);
                if (sa != sb) return sb.CompareTo(sa);
                int oa, ob;
                order.TryGetValue(a.gameObject, out oa);
                order.TryGetValue(b.gameObject, out ob);
                return ob.CompareTo(oa);
            });
            foreach (Graphic g in hits) raycastResults.Add(new RaycastResult { gameObject = g.gameObject });
        }

        public void Press(Vector2 position)
        {
            GameObject over = TopmostAt(position);
            var data = new PointerEventData(this) { position = position };
            m_PointerPress = ExecuteEvents.ExecuteHierarchy(over, data, ExecuteEvents.pointerDownHandler)
                ?? ExecuteEvents.GetEventHandler<IPointerClickHandler>(over);
        }

        public void Release(Vector2 position)
        {
            GameObject press = m_PointerPress;
            m_PointerPress = null;
            var data = new PointerEventData(this) { position = position };
            ExecuteEvents.Execute(press, data, ExecuteEvents.pointerUpHandler);
            if (press != null && press == ExecuteEvents.GetEventHandler<IPointerClickHandler>(TopmostAt(position)))
                ExecuteEvents.Execute(press, data, ExecuteEvents.pointerClickHandler);
        }

        GameObject TopmostAt(Vector2 position)
        {
            var results = new List<RaycastResult>();
            RaycastAll(new PointerEventData(this) { position = position }, results);
            return results.Count > 0 ? results[0].gameObject : null;
        }

        static bool IsRaycastValid(Graphic g, Vector2 pos)
        {
            for (Transform t = g.transform; t != null; t = t.parent)
            {
                foreach (Component c in t.gameObject.GetComponents<Component>())
                    if (c is ICanvasRaycastFilter f && (!(c is Behaviour b) || b.enabled) && !f.IsRaycastLocationValid(pos, null)) return false;
                Canvas canvas = t.GetComponent<Canvas>();
                if (canvas != null && canvas.overrideSorting) break;
            }
            return true;
        }

        static int SortingOrderOf(Graphic g)
        {
            for (Transform t = g.transform; t != null; t = t.parent)
            {
                Canvas c = t.GetComponent<Canvas>();
                if (c != null && (c.overrideSorting || c.isRootCanvas)) return c.sortingOrder;
            }
            return 0;
        }
    }

    public class BaseEventData
    {
        public BaseEventData(EventSystem eventSystem) { }
    }

    public class PointerEventData : BaseEventData
    {
        public PointerEventData(EventSystem eventSystem) : base(eventSystem) { }

        public Vector2 position { get; set; }
    }

    public struct RaycastResult
    {
        public GameObject gameObject { get; set; }
    }

    public interface IEventSystemHandler { }
    public interface IPointerDownHandler : IEventSystemHandler { void OnPointerDown(PointerEventData eventData); }
    public interface IPointerUpHandler : IEventSystemHandler { void OnPointerUp(PointerEventData eventData); }
    public interface IPointerClickHandler : IEventSystemHandler { void OnPointerClick(PointerEventData eventData); }

    /// <summary>Sends an event to the handlers on a GameObject (active, enabled components only).</summary>
    public static class ExecuteEvents
    {
        public delegate void EventFunction<T1>(T1 handler, BaseEventData eventData);

        public static readonly EventFunction<IPointerDownHandler> pointerDownHandler = (h, e) => h.OnPointerDown((PointerEventData)e);
        public static readonly EventFunction<IPointerUpHandler> pointerUpHandler = (h, e) => h.OnPointerUp((PointerEventData)e);
        public static readonly EventFunction<IPointerClickHandler> pointerClickHandler = (h, e) => h.OnPointerClick((PointerEventData)e);

        /// <summary>Calls functor on every handler of T on target; true when there was one. Exceptions are logged.</summary>
        public static bool Execute<T>(GameObject target, BaseEventData eventData, EventFunction<T> functor) where T : IEventSystemHandler
        {
            var handlers = new List<T>();
            if (target != null && target.activeInHierarchy)
                foreach (Component c in target.gameObject.GetComponents<Component>())
                    if (c is T h && (!(c is Behaviour b) || b.isActiveAndEnabled)) handlers.Add(h);
            foreach (T h in handlers)
            {
                try { functor(h, eventData); }
                catch (Exception e) { Debug.LogException(e); }
            }
            return handlers.Count > 0;
        }

        /// <summary>The first of root and its parents with an active handler of T (null if none).</summary>
        public static GameObject GetEventHandler<T>(GameObject root) where T : IEventSystemHandler
        {
            for (Transform t = root != null ? root.transform : null; t != null; t = t.parent)
                foreach (Component c in t.gameObject.GetComponents<Component>())
                    if (c is T && (!(c is Behaviour b) || b.isActiveAndEnabled)) return t.gameObject;
            return null;
        }

        /// <summary>Executes on the first of root and its parents that handles T; returns that object (or null).</summary>
        public static GameObject ExecuteHierarchy<T>(GameObject root, BaseEventData eventData, EventFunction<T> functor) where T : IEventSystemHandler
        {
            GameObject handler = GetEventHandler<T>(root);
            Execute(handler, eventData, functor);
            return handler;
        }
    }
}
