/*
 * Owns the list of paths and decides how they connect and unlock. Init and OnHarborUnlocked mark a
 * path unlocked once the harbors at both its ends are unlocked, and LockAllPath clears every flag.
 * A GravityBody calls FindNextPath at the end of a path. That call picks a random unlocked path
 * through the same waypoint, or returns the current path so the body turns back.
 * FindNearestMainPoint picks a waypoint by angle from the world center and GetRandomWayPoint picks
 * one at random. Context-menu commands build paths and main waypoints, and the class is marked to
 * run in edit mode.
 */
using System.Collections.Generic;
using UnityEngine;
using Ixberex;

namespace SydaTia.Game
{
    [ExecuteInEditMode]
    public class PathMgr : TMonoSingleton<PathMgr>
    {
        /// <summary>
        /// Every path known to the manager; each lookup and unlock check iterates this list.
        /// </summary>
        public List<Path> m_PathList = new List<Path>();

        public void Init()
        {
            CheckPathUnlocked();
        }

        private void CheckPathUnlocked()
        {
            foreach (Path path in m_PathList)
            {
                path.CheckUnlocked();
            }
        }

        /// <summary>
        /// Picks a path uniformly, then a waypoint uniformly within it, so waypoints on short paths
        /// are likelier. The integer Random.Range excludes its upper bound, e.g. three paths give
        /// index 0, 1 or 2. An empty list or an empty chosen path fails with an index error.
        /// </summary>
        public WayPoint GetRandomWayPoint()
        {
            int pathCount = m_PathList.Count;
            int pathIndex = Random.Range(0, pathCount);
            Path path = m_PathList[pathIndex];
            List<WayPoint> waypointList = path.m_WayPointList;
            int waypointCount = waypointList.Count;
            int waypointIndex = Random.Range(0, waypointCount);
            var waypoint = waypointList[waypointIndex];
            return waypoint;
        }

        public void LockAllPath()
        {
            foreach (Path path in m_PathList)
            {
                path.m_IsUnLocked = false;
            }
        }

        /// <summary>
        /// Only paths that start or end at this harbor's waypoint can change, and each unlocks when
        /// the harbor at its other end is already unlocked.
        /// </summary>
        public void OnHarborUnlocked(Harbor harbor)
        {
            WayPoint harborWayPoint = harbor.GetWayPoint();
            foreach (Path path in m_PathList)
            {
                var startWayPoint = path.GetStartWayPoint();
                var endWayPoint = path.GetEndWayPoint();
                // Compares references with the path's two ends; a path whose start and end are
                // both this waypoint takes only the first branch.
                if (harborWayPoint == startWayPoint)
                {
                    Harbor h = endWayPoint.GetComponent<Harbor>();
                    if (h.IsUnlocked)
                        path.SetUnlocked();
                }
                else if (harborWayPoint == endWayPoint)
                {
                    Harbor h = startWayPoint.GetComponent<Harbor>();
                    if (h.IsUnlocked)
                        path.SetUnlocked();
                }
            }
        }

        /// <summary>
        /// Nearness is the angle seen from the world center, not straight distance, so this returns
        /// the unlocked harbor point whose direction is closest to pos. On ties the earlier point
        /// in list order stays. It returns null when no main point has an unlocked Harbor.
        /// </summary>
        public WayPoint FindNearestMainPoint(Vector3 pos)
        {
            WayPoint nearestWayPoint = null;

            Vector3 worldCenterPos = WorldController.S.GetWorldCenterPos();
            Vector3 toPosDir = pos - worldCenterPos;
            foreach (Path path in m_PathList)
            {
                foreach (WayPoint wayPoint in path.m_WayPointList)
                {
                    if (wayPoint.m_Type != WayPoint.Type.MainPoint)
                        continue;
                    Harbor harbor = wayPoint.GetComponent<Harbor>();
                    if(harbor == null || !harbor.IsUnlocked)
                        continue;

                    if (nearestWayPoint == null)
                    {
                        nearestWayPoint = wayPoint;
                    }
                    else
                    {
                        Vector3 dir = wayPoint.transform.position - worldCenterPos;
                        Vector3 nearestDir = nearestWayPoint.transform.position - worldCenterPos;
                        if (Vector3.Angle(toPosDir, dir) < Vector3.Angle(toPosDir, nearestDir))
                        {
                            nearestWayPoint = wayPoint;
                        }
                    }
                }
            }
            return nearestWayPoint;
        }

        /// <summary>
        /// Collects every unlocked path other than curPath that contains endWayPoint, adding one
        /// entry per occurrence, and picks one at random; the key is the walk direction from
        /// IsForwardPath. With none, it returns curPath with false, which GravityBody reads as
        /// turning back. A non-main point logs an error and returns null.
        /// </summary>
        public KeyValuePair<bool, Path>? FindNextPath(Path curPath, WayPoint endWayPoint)
        {
            if(endWayPoint.m_Type != WayPoint.Type.MainPoint)
            {
                Log.e("WayPoint should be MainPoint type");
                return null;
            }

            List<Path> pathList = new List<Path>();
            foreach (Path path in m_PathList)
            {
                if (!path.m_IsUnLocked)
                    continue;

                foreach (WayPoint wayPoint in path.m_WayPointList)
                {
                    if (wayPoint.Equals(endWayPoint))
                    {
                        if (path != curPath)
                            pathList.Add(path);
                    }
                }
            }

            if (pathList.Count <= 0)
            {
                // return this curPath, but forwardPath should turn back
                return new KeyValuePair<bool, Path>(false, curPath);
            }
            else
            {
                int index = Random.Range(0, pathList.Count);
                Path nextPath = pathList[index];
                bool isForwardPath = nextPath.IsForwardPath(endWayPoint);
                return new KeyValuePair<bool, Path>(isForwardPath, nextPath);
            }
        }

        [ContextMenu("Create new path")]
        private void CreatePath()
        {
            int pathCount = m_PathList.Count;
            // Names follow the count, e.g. with 3 paths the new object is Path4; it goes under
            // this manager and into the list.
            GameObject pathObj = new GameObject("Path" + (pathCount + 1));
            pathObj.transform.parent = transform;
            Path path = pathObj.AddComponent<Path>();
            m_PathList.Add(path);
        }

        [ContextMenu("Remove last path")]
        private void RemoveLastPath()
        {
            if (m_PathList.Count == 0)
                return;
            var path = m_PathList[m_PathList.Count - 1];
            m_PathList.Remove(path);
            // DestroyImmediate deletes the object at once, which also works outside play mode,
            // where Destroy cannot be used.
            DestroyImmediate(path.gameObject);
        }

        [ContextMenu("Create MainWayPoint")]
        private void CreateMainWayPoint()
        {
            WorldController worldController = FindObjectOfType<WorldController>();
            Vector3 centerWorldPos = worldController.GetWorldCenterPos();
            MainCamera mainCamera = FindObjectOfType<MainCamera>();
            // Places the new point on the sphere of half the world radius, in the direction from
            // the center toward the MainCamera object.
            Vector3 curPos = centerWorldPos + worldController.GetWorldRadius() * 0.5f * (mainCamera.transform.position - centerWorldPos).normalized;
            GameObject go = Instantiate(Resources.Load("Prefab/MainWayPoint"), curPos, Quaternion.identity) as GameObject;
            go.transform.parent = transform;
            go.name = "MainWayPoint";
        }
    }
}
