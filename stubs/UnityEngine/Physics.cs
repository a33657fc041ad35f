// Stand-in for part of Unity (UnityEngine): colliders and Physics raycasts. A ray hits the bounds of active, enabled
// colliders in the scene: BoxCollider (center/size, oriented with its transform), SphereCollider (center/radius);
// as in Unity, a collider the ray starts inside is not hit.
// Nothing else is simulated.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public abstract class Collider : Component
    {
        public bool enabled { get; set; } = true;

        /// <summary>Distance along the ray to the first hit, and the hit point, if the ray meets the collider.</summary>
        internal abstract bool Intersect(Ray ray, out float distance, out Vector3 point);

        /// <summary>Ray against the box center±size/2 in the transform's local space.</summary>
        internal bool IntersectLocalBox(Ray ray, Vector3 center, Vector3 size, out float distance, out Vector3 point)
        {
            Transform t = transform;
            Vector3 lo = t.InverseTransformPoint(ray.origin);
            Vector3 ld = t.InverseTransformPoint(ray.origin + ray.direction) - lo;
            distance = 0f; point = Vector3.zero;
            var box = new Bounds(center, size);
            float ldist;
            if (ld.sqrMagnitude < 1E-20f || box.Contains(lo) || !box.IntersectRay(new Ray(lo, ld), out ldist)) return false;
            Vector3 lp = lo + ld.normalized * ldist;
            point = t.TransformPoint(lp);
            distance = Vector3.Distance(ray.origin, point);
            return true;
        }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center { get; set; } = Vector3.zero;
        public Vector3 size { get; set; } = Vector3.one;

        internal override bool Intersect(Ray ray, out float distance, out Vector3 point)
        {
            return IntersectLocalBox(ray, center, size, out distance, out point);
        }
    }

    public class SphereCollider : Collider
    {
        public Vector3 center { get; set; } = Vector3.zero;
        public float radius { get; set; } = 0.5f;

        float WorldRadius
        {
            get { Vector3 s = transform.lossyScale; return radius * Math.Max(Math.Abs(s.x), Math.Max(Math.Abs(s.y), Math.Abs(s.z))); }
        }

        internal override bool Intersect(Ray ray, out float distance, out Vector3 point)
        {
            Vector3 c = transform.TransformPoint(center);
            float r = WorldRadius;
            Vector3 oc = ray.origin - c;
            float b = Vector3.Dot(oc, ray.direction);
            float cc = oc.sqrMagnitude - r * r;
            float disc = b * b - cc;
            distance = 0f; point = Vector3.zero;
            if (disc < 0f) return false;
            float sq = (float)Math.Sqrt(disc);
            float t = -b - sq;
            if (cc <= 0f || t < 0f) return false;
            distance = t;
            point = ray.GetPoint(t);
            return true;
        }
    }

    public struct RaycastHit
    {
        Collider m_Collider;

        internal RaycastHit(Collider collider, Vector3 point, float distance)
        {
            m_Collider = collider;
            this.point = point;
            this.distance = distance;
        }

        public Collider collider { get { return m_Collider; } }
        public Transform transform { get { return m_Collider != null ? m_Collider.transform : null; } }
        public Vector3 point { get; set; }
        public float distance { get; set; }
    }

    public static class Physics
    {
        /// <summary>Every hit of the ray, nearest first.</summary>
        public static RaycastHit[] RaycastAll(Ray ray)
        {
            var hits = new List<RaycastHit>();
            if (ray.direction.sqrMagnitude == 0f) return hits.ToArray();
            foreach (Collider c in EngineLoop.s_Colliders.ToArray())
            {
                if (c.m_Destroyed || !c.enabled || c.gameObject == null || !c.gameObject.activeInHierarchy) continue;
                float d; Vector3 p;
                if (c.Intersect(ray, out d, out p)) hits.Add(new RaycastHit(c, p, d));
            }
            hits.Sort((a, b) => a.distance.CompareTo(b.distance));
            return hits.ToArray();
        }

        /// <summary>The nearest collider the ray meets (colliders the ray starts inside are not hit).</summary>
        public static bool Raycast(Ray ray, out RaycastHit hitInfo)
        {
            RaycastHit[] hits = RaycastAll(ray);
            hitInfo = hits.Length > 0 ? hits[0] : default(RaycastHit);
            return hits.Length > 0;
        }
    }
}
