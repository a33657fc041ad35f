/*
 * Moves an object over a sphere of half worldRadius along a chain of waypoints. SetPathAndWayPoint
 * supplies the path, direction and starting waypoint, SetGravityData supplies sizes and speed, and
 * SetWorldCenterPos supplies the center. GetWayPointPos advances the current waypoint when the
 * object comes close, and at the end of a path it asks PathMgr for the next path or turns back.
 * Update calls GetWayPointPos every frame. Unless the body is frozen or has no heading yet, it
 * then steps along the move direction set by the attractor and projects the result back onto the
 * sphere.
 */
using System;
using Ixberex;
using UnityEngine;

namespace SydaTia.Game
{
    public class GravityBody : MonoBehaviour
    {
        /// <summary>
        /// Per-body tuning: moveSpd is in world units per second, worldRadius is halved wherever
        /// positions are projected, and toWayPointMinDistance is how close the body must come
        /// before its target advances.
        /// </summary>
        public struct GravityData
        {
            public float moveSpd;
            public float worldRadius;
            public float toWayPointMinDistance;
        }

        private GravityData m_GravityData;
        private Path m_CurPath;
        private WayPoint m_CurWayPoint;
        private int m_CurWayPointIndex = -1;
        /// <summary>
        /// True walks the path's list toward higher indices, false toward lower ones.
        /// </summary>
        private bool m_IsForwardPath = true;
        private Vector3 m_WorldCenterPos;
        private bool m_IsFreezed;
        /// <summary>
        /// Null until the attractor first computes a heading; Update does not move the body before
        /// then.
        /// </summary>
        private Vector3? m_MoveDir;

        public bool IsFreezed
        {
            get
            {
                return m_IsFreezed;
            }

            set
            {
                m_IsFreezed = value;
            }
        }

        void Start()
        {
        }

        public void SetPathAndWayPoint(Path path, bool isForwardPath, WayPoint spawnWayPoint)
        {
            m_CurPath = path;
            m_CurWayPoint = spawnWayPoint;
            m_IsForwardPath = isForwardPath;
        }

        private Vector3 GetWayPointPosition(WayPoint wp)
        {
            // Projects the waypoint along its direction from the center onto the sphere of half
            // worldRadius, e.g. with worldRadius 300 any waypoint in that direction maps to a
            // point 150 units out.
            var pos = m_WorldCenterPos + m_GravityData.worldRadius * 0.5f * (wp.transform.position - m_WorldCenterPos).normalized;
            return pos;
        }

        public void SetWorldCenterPos(Vector3 pos)
        {
            m_WorldCenterPos = pos;
        }

        public Vector3? GetWayPointPos()
        {
            if (m_CurPath == null || m_CurPath.IsEmpty())
                return null;

            WayPoint waypoint = m_CurWayPoint;
            Vector3 pos = GetWayPointPosition(waypoint);
            // The target advances only within toWayPointMinDistance; otherwise the current
            // waypoint stays and is reprojected.
            if (Vector3.Distance(transform.position, pos) < m_GravityData.toWayPointMinDistance)
            {
                // At the last point in the travel direction this returns null and path switching
                // starts.
                waypoint = m_CurPath.FindNextWayPoint(m_IsForwardPath, waypoint);
                if (waypoint == null)
                {
                    // Go to the next path, or turn back
                    var nextPath = PathMgr.S.FindNextPath(m_CurPath, m_CurWayPoint);
                    if (nextPath == null)
                    {
                        Log.e("Error! Can't find next path");
                        return null;
                    }

                    // Getting the current path back means no other unlocked path meets at this
                    // point, so the body reverses on the same path. Otherwise it takes the new
                    // path in the direction PathMgr derived from the shared waypoint.
                    if (m_CurPath.Equals(nextPath.Value.Value))
                    {
                        m_IsForwardPath = !m_IsForwardPath;
                    }
                    else
                    {
                        m_IsForwardPath = nextPath.Value.Key;
                        m_CurPath = nextPath.Value.Value;
                    }
                    // The search starts from the old waypoint, which also lies on the new path,
                    // and yields its neighbour in the new direction.
                    waypoint = m_CurPath.FindNextWayPoint(m_IsForwardPath, m_CurWayPoint);
                }
            }

            m_CurWayPoint = waypoint;
            pos = GetWayPointPosition(waypoint);
            return pos;
        }

        private void OnDrawGizmos()
        {
            if (m_CurWayPoint == null)
                return;

            Gizmos.color = Color.red;
            Gizmos.DrawSphere(m_CurWayPoint.transform.position, 0.5f);
            if (m_MoveDir != null)
            {
                Gizmos.color = Color.green;
                Gizmos.DrawLine(transform.position, transform.position + m_MoveDir.Value * 30);
            }
        }

        private void Update()
        {
            // Runs before the freeze check, so waypoint advancing continues while the body is
            // frozen.
            if (GetWayPointPos() == null)
                return;

            if (m_MoveDir == null)
                return;

            if (m_IsFreezed.Equals(true))
                return;

            // Boost doubles linear speed, e.g. a moveSpd of 50 becomes 100 units per second.
            var boostMultiplier = GameDataMgr.S.GetPlayerInfoData().IsBoosting() ? 2f : 1f;
            var destPos = transform.position + m_MoveDir.Value.normalized * m_GravityData.moveSpd * boostMultiplier * Time.deltaTime;
            // Re-projecting after the straight step keeps the body at exactly half worldRadius
            // from the center, so stepping along the tangent traces the surface.
            var pos = m_WorldCenterPos + (destPos - m_WorldCenterPos).normalized * m_GravityData.worldRadius * 0.5f;
            transform.position = pos;
        }

        public void SetMoveDir(Vector3 dir)
        {
            m_MoveDir = dir;
        }

        public void SetGravityData(GravityData data)
        {
            m_GravityData = data;
        }
    }
}
