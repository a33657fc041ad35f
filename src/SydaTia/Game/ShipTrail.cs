/*
 * Keeps a trail object hovering above a ship every frame, standing upright on the world's surface
 * and slowly turning toward the ship's heading. It also drives its MoveUV child for show, pause
 * and hide. Init must be called first, because Update does nothing while no ship is set.
 */
using UnityEngine;

namespace SydaTia.Game
{
    public class ShipTrail : MonoBehaviour
    {
        private ShipController m_FollowShip;
        private MoveUV m_MoveUV;
        private float m_DeltaPos = 1;

        public void Init(ShipController ship)
        {
            m_FollowShip = ship;
            // MoveUV is looked up once here, and the three Play*Anim methods use this cached
            // reference.
            m_MoveUV = GetComponentInChildren<MoveUV>();

            InitRotation();
        }

        /// <summary>
        /// Snaps the up axis first and then the heading, with no easing; Init and PlayShowAnim use
        /// it so the trail starts aligned instead of swinging into place.
        /// </summary>
        private void InitRotation()
        {
            var body = transform;
            var normalRotation = GetNormalRotation(body);
            body.rotation = normalRotation;

            var dirRotation = GetDirRotation(body);
            body.rotation = dirRotation;
        }

        private void Update()
        {
            if (m_FollowShip == null)
            {
                return;
            }

            UpdatePosition();
            UpdateRotation();
        }

        private void UpdatePosition()
        {
            Vector3 dir = m_FollowShip.transform.position - WorldController.S.transform.position;
            transform.position = m_FollowShip.transform.position+dir.normalized*m_DeltaPos;
        }

        private void UpdateRotation()
        {
            var body = transform;
            var normalRotation = GetNormalRotation(body);
            // Slerp clamps its factor to 1, so at 60 fps 50 * deltaTime ≈ 0.83 nearly snaps the up
            // axis each frame, while 0.5 * deltaTime ≈ 0.008 below turns the heading only slowly
            // toward the ship's.
            body.rotation = Quaternion.Slerp(body.rotation, normalRotation, 50 * Time.deltaTime);

            var dirRotation = GetDirRotation(body);
            body.rotation = Quaternion.Slerp(body.rotation, dirRotation, 0.5f * Time.deltaTime);
        }

        private Quaternion GetDirRotation(Transform body)
        {
            var followForward = m_FollowShip.transform.forward;
            // Rotates the trail's forward axis onto the followed ship's forward axis, on top of
            // the current rotation.
            var deltaRotation = Quaternion.FromToRotation(body.forward, followForward) * body.rotation;
            return deltaRotation;
        }

        private static Quaternion GetNormalRotation(Transform body)
        {
            var gravityUp = (body.position - WorldController.S.transform.position).normalized;
            var bodyUp = body.up;
            var normalRotation = Quaternion.FromToRotation(bodyUp, gravityUp) * body.rotation;
            return normalRotation;
        }

        public void PlayHideAnim()
        {
            m_MoveUV.Exit();
        }

        public void PlayPauseAnim()
        {
            m_MoveUV.Stop();

        }

        public void PlayShowAnim()
        {
            InitRotation();
            m_MoveUV.Enter();
        }
    }

}
