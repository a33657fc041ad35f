// Stand-in for part of Unity (UnityEngine): colliders and Physics raycasts. A ray hits the bounds of active, enabled
// colliders in the scene: BoxCollider (center/size, oriented with its transform), SphereCollider (center/radius),
// MeshCollider (a unit box around its transform), CapsuleCollider (its bounding box). Nothing else is simulated.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum QueryTriggerInteraction { UseGlobal = 0, Ignore = 1, Collide = 2 }

    public abstract class Collider : Component
    {
        public bool enabled { get; set; } = true;
        public bool isTrigger { get; set; }
        public Material sharedMaterial { get; set; }

        /// <summary>Distance along the ray to the first hit, and the hit point/normal, if the ray meets the collider.</summary>
        internal abstract bool Intersect(Ray ray, out float distance, out Vector3 point, out Vector3 normal);

        public virtual Bounds bounds { get { return new Bounds(transform.position, transform.lossyScale); } }

        public bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance)
        {
            hitInfo = default(RaycastHit);
            float d; Vector3 p, n;
            if (!Intersect(ray, out d, out p, out n) || d > maxDistance) return false;
            hitInfo = new RaycastHit(this, p, n, d);
            return true;
        }

        public Vector3 ClosestPoint(Vector3 position) { return bounds.center; }

        /// <summary>Ray against the box center±size/2 in the transform's local space.</summary>
        internal bool IntersectLocalBox(Ray ray, Vector3 center, Vector3 size, out float distance, out Vector3 point, out Vector3 normal)
        {
            Transform t = transform;
            Vector3 lo = t.InverseTransformPoint(ray.origin);
            Vector3 ld = t.InverseTransformPoint(ray.origin + ray.direction) - lo;
            distance = 0f; point = Vector3.zero; normal = Vector3.zero;
            var box = new Bounds(center, size);
            float ldist;
            if (ld.sqrMagnitude < 1E-20f || !box.IntersectRay(new Ray(lo, ld), out ldist)) return false;
            Vector3 lp = lo + ld.normalized * ldist;
            point = t.TransformPoint(lp);
            distance = Vector3.Distance(ray.origin, point);
            Vector3 rel = lp - center, ext = size * 0.5f;
            int axis = 0; float best = -1f;
            for (int i = 0; i < 3; i++)
            {
                float e = ext[i] == 0f ? 0f : Math.Abs(rel[i] / ext[i]);
                if (e > best) { best = e; axis = i; }
            }
            Vector3 ln = Vector3.zero;
            ln[axis] = rel[axis] >= 0f ? 1f : -1f;
            normal = t.TransformDirection(ln).normalized;
            return true;
        }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center { get; set; } = Vector3.zero;
        public Vector3 size { get; set; } = Vector3.one;

        public override Bounds bounds { get { return new Bounds(transform.TransformPoint(center), Vector3.Scale(size, transform.lossyScale)); } }

        internal override bool Intersect(Ray ray, out float distance, out Vector3 point, out Vector3 normal)
        {
            return IntersectLocalBox(ray, center, size, out distance, out point, out normal);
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

        public override Bounds bounds { get { float r = WorldRadius; return new Bounds(transform.TransformPoint(center), new Vector3(r, r, r) * 2f); } }

        internal override bool Intersect(Ray ray, out float distance, out Vector3 point, out Vector3 normal)
        {
            Vector3 c = transform.TransformPoint(center);
            float r = WorldRadius;
            Vector3 oc = ray.origin - c;
            float b = Vector3.Dot(oc, ray.direction);
            float cc = oc.sqrMagnitude - r * r;
            float disc = b * b - cc;
            distance = 0f; point = Vector3.zero; normal = Vector3.zero;
            if (disc < 0f) return false;
            float sq = (float)Math.Sqrt(disc);
            float t = -b - sq;
            if (t < 0f) t = cc <= 0f ? 0f : -b + sq;
            if (t < 0f) return false;
            distance = t;
            point = ray.GetPoint(t);
            normal = (point - c).normalized;
            return true;
        }
    }

    public class CapsuleCollider : Collider
    {
        public Vector3 center { get; set; } = Vector3.zero;
        public float radius { get; set; } = 0.5f;
        public float height { get; set; } = 2f;
        public int direction { get; set; } = 1;

        internal override bool Intersect(Ray ray, out float distance, out Vector3 point, out Vector3 normal)
        {
            Vector3 size = new Vector3(radius * 2f, radius * 2f, radius * 2f);
            size[direction] = Math.Max(height, radius * 2f);
            return IntersectLocalBox(ray, center, size, out distance, out point, out normal);
        }
    }

    /// <summary>Taken as a unit box around its transform.</summary>
    public class MeshCollider : Collider
    {
        public Mesh sharedMesh { get; set; }
        public bool convex { get; set; }

        internal override bool Intersect(Ray ray, out float distance, out Vector3 point, out Vector3 normal)
        {
            return IntersectLocalBox(ray, Vector3.zero, Vector3.one, out distance, out point, out normal);
        }
    }

    public struct RaycastHit
    {
        Collider m_Collider;

        internal RaycastHit(Collider collider, Vector3 point, Vector3 normal, float distance)
        {
            m_Collider = collider;
            this.point = point;
            this.normal = normal;
            this.distance = distance;
        }

        public Collider collider { get { return m_Collider; } }
        public Transform transform { get { return m_Collider != null ? m_Collider.transform : null; } }
        public Vector3 point { get; set; }
        public Vector3 normal { get; set; }
        public float distance { get; set; }
    }

    public static class Physics
    {
        public const int DefaultRaycastLayers = -5;
        public const int IgnoreRaycastLayer = 4;
        public const int AllLayers = -1;

        public static Vector3 gravity { get; set; } = new Vector3(0f, -9.81f, 0f);
        public static bool queriesHitTriggers { get; set; } = true;

        /// <summary>Every hit of the ray (within maxDistance, on the layers of the mask), nearest first.</summary>
        public static RaycastHit[] RaycastAll(Ray ray, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
        {
            var hits = new List<RaycastHit>();
            if (ray.direction.sqrMagnitude == 0f) return hits.ToArray();
            foreach (Collider c in EngineLoop.s_Colliders.ToArray())
            {
                if (c.m_Destroyed || !c.enabled || c.gameObject == null || !c.gameObject.activeInHierarchy) continue;
                if (((1 << c.gameObject.layer) & layerMask) == 0) continue;
                if (c.isTrigger && !queriesHitTriggers) continue;
                float d; Vector3 p, n;
                if (c.Intersect(ray, out d, out p, out n) && d <= maxDistance) hits.Add(new RaycastHit(c, p, n, d));
            }
            hits.Sort((a, b) => a.distance.CompareTo(b.distance));
            return hits.ToArray();
        }

        public static RaycastHit[] RaycastAll(Vector3 origin, Vector3 direction, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
        {
            return RaycastAll(new Ray(origin, direction), maxDistance, layerMask);
        }

        public static bool Raycast(Ray ray, out RaycastHit hitInfo) { return Raycast(ray, out hitInfo, float.PositiveInfinity, DefaultRaycastLayers); }
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance) { return Raycast(ray, out hitInfo, maxDistance, DefaultRaycastLayers); }

        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            RaycastHit[] hits = RaycastAll(ray, maxDistance, layerMask);
            hitInfo = hits.Length > 0 ? hits[0] : default(RaycastHit);
            return hits.Length > 0;
        }

        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask, QueryTriggerInteraction q) { return Raycast(ray, out hitInfo, maxDistance, layerMask); }
        public static bool Raycast(Ray ray) { RaycastHit h; return Raycast(ray, out h); }
        public static bool Raycast(Ray ray, float maxDistance) { RaycastHit h; return Raycast(ray, out h, maxDistance); }
        public static bool Raycast(Vector3 origin, Vector3 direction) { RaycastHit h; return Raycast(new Ray(origin, direction), out h); }
        public static bool Raycast(Vector3 origin, Vector3 direction, float maxDistance) { RaycastHit h; return Raycast(new Ray(origin, direction), out h, maxDistance); }
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo) { return Raycast(new Ray(origin, direction), out hitInfo); }
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance) { return Raycast(new Ray(origin, direction), out hitInfo, maxDistance); }
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask) { return Raycast(new Ray(origin, direction), out hitInfo, maxDistance, layerMask); }
    }

    public sealed class Rigidbody : Component
    {
        public Vector3 velocity { get; set; }
        public Vector3 angularVelocity { get; set; }
        public bool isKinematic { get; set; }
        public bool useGravity { get; set; } = true;
        public float mass { get; set; } = 1f;
        public void AddForce(Vector3 force) { }
        public void MovePosition(Vector3 position) { transform.position = position; }
        public void MoveRotation(Quaternion rot) { transform.rotation = rot; }
    }
}
