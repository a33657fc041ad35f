/*
 * Holds an ordered list of waypoints set in the editor and tells a walker which waypoint comes
 * next in either direction. At Start it logs an error when the first or last point is not a main
 * point. GravityBody walks a path through FindNextWayPoint. PathMgr uses IsForwardPath, the end
 * getters and the unlock flag to choose and join paths, and the flag turns true once the harbors
 * at both ends are unlocked. In the editor the path is drawn as a chain of lines, black once
 * unlocked while playing.
 */
using Ixberex;
using System.Collections.Generic;
using UnityEngine;

namespace SydaTia.Game
{
    public class Path : MonoBehaviour
    {
        /// <summary>
        /// Order defines travel: index 0 is the start and the last index is the end, and both are
        /// checked to be main points.
        /// </summary>
        public List<WayPoint> m_WayPointList = new List<WayPoint>();

        /// <summary>
        /// PathMgr.FindNextPath considers only unlocked paths when a body switches.
        /// </summary>
        public bool m_IsUnLocked;

        public Color m_PathColor = Color.white;

        void Start()
        {
            CheckStartAndEndPoint();
        }

        private void CheckStartAndEndPoint()
        {
            if (m_WayPointList.Count > 0)
            {
                WayPoint start = m_WayPointList[0];
                WayPoint end = m_WayPointList[m_WayPointList.Count - 1];
                if (start.m_Type != WayPoint.Type.MainPoint)
                {
                    Log.e(gameObject.name + " start way point is not MainWayPoint");
                }
                if (end.m_Type != WayPoint.Type.MainPoint)
                {
                    Log.e(gameObject.name + " end way point is not MainWayPoint");
                }
            }
        }

        // 如果是forwardPath，则找下一个节点，否则找上一个节点
        public WayPoint FindNextWayPoint(bool isForwardPath, WayPoint curWayPoint)
        {
            if (isForwardPath)
                return FindNextPointForward(curWayPoint);
            return FindNextPointBackward(curWayPoint);
        }

        /// <summary>
        /// Linear search for curPoint that returns the following entry, or null when curPoint is
        /// last or absent, e.g. in [A,B,C] B gives C and C gives null.
        /// </summary>
        private WayPoint FindNextPointForward(WayPoint curPoint)
        {
            for (int i = 0; i < m_WayPointList.Count; i++)
            {
                // check equal
                if (curPoint.Equals(m_WayPointList[i]))
                {
                    if (i < m_WayPointList.Count - 1)
                    {
                        return m_WayPointList[i + 1];
                    }
                    return null;
                }
            }
            return null;
        }

        /// <summary>
        /// Scans from the end and returns the previous entry, e.g. in [A,B,C] C gives B; when no
        /// earlier entry is found it returns null.
        /// </summary>
        private WayPoint FindNextPointBackward(WayPoint curPoint)
        {
            for (int i = m_WayPointList.Count - 1; i > 0; i--)
            {
                // check equal
                if (curPoint.Equals(m_WayPointList[i]))
                {
                    if (i > 0)
                    {
                        return m_WayPointList[i - 1];
                    }
                    return null;
                }
            }
            return null;
        }

        /// <summary>
        /// Gives the walk direction for a body entering at startPoint: true from the first point,
        /// false from the last, and true for a main point elsewhere or absent. An empty list or a
        /// non-main point logs an error and gives false.
        /// </summary>
        public bool IsForwardPath(WayPoint startPoint)
        {
            if (m_WayPointList == null || m_WayPointList.Count == 0)
            {
                Log.e("Way point list is empty!");
                return false;
            }

            if (startPoint.m_Type != WayPoint.Type.MainPoint)
            {
                Log.e("Start point should be MainPoint type!");
                return false;
            }

            if (startPoint.Equals(m_WayPointList[0]))
                return true;
            else if (startPoint.Equals(m_WayPointList[m_WayPointList.Count - 1]))
                return false;
            else
            {
                return true;
            }
        }

        public bool IsEmpty()
        {
            return m_WayPointList == null || m_WayPointList.Count == 0;
        }

        public WayPoint GetStartWayPoint()
        {
            return m_WayPointList[0];
        }

        public WayPoint GetEndWayPoint()
        {
            return m_WayPointList[m_WayPointList.Count - 1];
        }

        public void SetUnlocked()
        {
            m_IsUnLocked = true;
        }

        /// <summary>
        /// Needs a Harbor component on both end points; the path unlocks only when both harbors are
        /// unlocked, and otherwise the flag keeps its value.
        /// </summary>
        public void CheckUnlocked()
        {
            WayPoint start = GetStartWayPoint();
            WayPoint end = GetEndWayPoint();
            var startHarbor = start.GetComponent<Harbor>();
            var endHarbor = end.GetComponent<Harbor>();
            if (startHarbor.IsUnlocked && endHarbor.IsUnlocked)
                SetUnlocked();
        }

        private void OnDrawGizmos()
        {
            Gizmos.color = m_PathColor;
            // Unlocked paths are drawn black only while playing; in edit mode the path's own color
            // is used.
            if (Application.isPlaying && m_IsUnLocked)
            {
                Gizmos.color = Color.black;
            }

            // Fewer than two points give no segment to draw.
            if (m_WayPointList.Count < 2)
                return;

            for (int i = 1; i < m_WayPointList.Count; i++)
            {
                Gizmos.DrawLine(m_WayPointList[i - 1].transform.position, m_WayPointList[i].transform.position);
            }
        }
    }
}
