/*
 * Keeps every registered GravityBody upright on a sphere centered at this object and turns it
 * toward its current waypoint. Awake collects the active bodies in the scene and gives each this
 * object's position as its world center, and AddGravityBody registers later bodies and snaps them
 * into place at once. Each frame, Attract blends a body's rotation in two steps. First its up axis
 * turns toward the outward radius, then its forward axis turns along a great-circle heading to the
 * waypoint. The heading also goes to the body through SetMoveDir, and the body's own Update moves
 * along it.
 */
using Ixberex;
using System.Collections.Generic;
using UnityEngine;

namespace SydaTia.Game
{
    public class GravityAttractor : MonoBehaviour
    {
        /// <summary>
        /// Bodies steered every frame; Awake replaces the list, and AddGravityBody and
        /// RemoveGravityBody keep it free of duplicates.
        /// </summary>
        private List<GravityBody> m_GravityBodyList = new List<GravityBody>();

        void Awake()
        {
            // FindObjectsOfType skips inactive objects, so only bodies active when this object
            // wakes are found here.
            GravityBody[] gravityBodyArray = FindObjectsOfType<GravityBody>();
            m_GravityBodyList = new List<GravityBody>(gravityBodyArray);
            foreach (GravityBody gravityBody in m_GravityBodyList)
            {
                gravityBody.SetWorldCenterPos(transform.position);
            }
        }

        private void Update()
        {
            // Awake can be skipped when the object starts inactive; the list then holds only the
            // bodies added so far.
            if(m_GravityBodyList != null && m_GravityBodyList.Count > 0)
            {
                foreach (GravityBody gravityBody in m_GravityBodyList)
                {
                    Attract(gravityBody);
                }
            }
        }

        private void Attract(GravityBody gravityBody)
        {
            // A null position means the body has no path or no next path was found, so it is left
            // untouched this frame.
            Vector3? wayPointPos = gravityBody.GetWayPointPos();
            if (wayPointPos == null)
                return;

            Transform bodyTransform = gravityBody.transform;
            Quaternion normalRot = GetNormalRotation(bodyTransform);
            // Boosting triples both turn rates, e.g. the upright blend goes from 5 to 15 times
            // deltaTime per frame.
            float boostMultiplier = GameDataMgr.S.GetPlayerInfoData().IsBoosting() ? 3 : 1;
            bodyTransform.rotation = Quaternion.Slerp(bodyTransform.rotation, normalRot, 5f * boostMultiplier * Time.deltaTime);
            
            // Computed after the upright blend, so the heading is measured from the corrected
            // rotation; GetDirRotation also stores the move direction on the body as a side
            // effect.
            Quaternion dirRot = GetDirRotation(gravityBody, wayPointPos, bodyTransform);
            bodyTransform.rotation = Quaternion.Slerp(bodyTransform.rotation, dirRot, 1f * boostMultiplier * Time.deltaTime);
        }

        /// <summary>
        /// Applies the same two rotations as Attract at full strength instead of blending, so a
        /// newly added body starts upright and facing its heading.
        /// </summary>
        private void InitRotation(GravityBody gravityBody)
        {
            Vector3? wayPointPos = gravityBody.GetWayPointPos();
            if (wayPointPos == null)
                return;

            Transform bodyTransform = gravityBody.transform;
            Quaternion normalRot = GetNormalRotation(bodyTransform);
            bodyTransform.rotation = normalRot;

            Quaternion dirRot = GetDirRotation(gravityBody, wayPointPos, bodyTransform);
            bodyTransform.rotation = dirRot;
        }

        /// <summary>
        /// Builds the tangent heading on the sphere: with W toward the waypoint and B toward the
        /// body, B × (W × B) equals W·|B|² minus B·(B·W), the part of W perpendicular to the
        /// radius, which points along the great circle toward the waypoint.
        /// </summary>
        private Quaternion GetDirRotation(GravityBody gravityBody, Vector3? wayPointPos, Transform body)
        {
            Vector3 forwardDir = body.forward;
            Vector3 toWayPointDir = (wayPointPos.Value - body.position).normalized;
            var toWayPointRot = Quaternion.FromToRotation(forwardDir, toWayPointDir);

            Vector3 centerToWayPoint = (wayPointPos.Value - transform.position).normalized;
            Vector3 centerToBody = body.position - transform.position;
            Vector3 normal = Vector3.Cross(centerToWayPoint, centerToBody);
            Vector3 destMoveDir = Vector3.Cross(centerToBody, normal);
            gravityBody.SetMoveDir(destMoveDir.normalized);
            var bodyRot = Quaternion.FromToRotation(body.forward, destMoveDir) * body.rotation;
            return bodyRot;
        }

        /// <summary>
        /// Turns the body's current up axis onto the outward radius and keeps the rest of its
        /// orientation, because the from-to rotation is applied before the current rotation.
        /// </summary>
        private Quaternion GetNormalRotation(Transform body)
        {
            Vector3 normalDir = (body.position - transform.position).normalized;
            Vector3 upDir = body.up;
            var normalRot = Quaternion.FromToRotation(upDir, normalDir) * body.rotation;
            return normalRot;
        }

        /// <summary>
        /// A body already in the list is ignored, so its rotation is not snapped again.
        /// </summary>
        public void AddGravityBody(GravityBody body)
        {
            if (!m_GravityBodyList.Contains(body))
            {
                // The center is set before InitRotation because the body derives its waypoint
                // position from the center, so the first snap already uses the right target.
                body.SetWorldCenterPos(transform.position);
                m_GravityBodyList.Add(body);
                InitRotation(body);
            }
        }

        public void RemoveGravityBody(GravityBody body)
        {
            if (m_GravityBodyList.Contains(body))
            {
                m_GravityBodyList.Remove(body);
            }
        }
    }
}
