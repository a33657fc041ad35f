/*
 * Acts only while the application is not playing. ExecuteInEditMode makes it run in the editor,
 * where it snaps this object onto a sphere of radius 150 around the WorldController and turns its
 * up axis away from that centre. Both steps run every LateUpdate while m_IsAutoAdjustEnabled is
 * set.
 */
using UnityEngine;

namespace SydaTia.Game
{
    [ExecuteInEditMode]
    public class MapBehavior : MonoBehaviour
    {
        public bool m_IsAutoAdjustEnabled = true;

        private void LateUpdate()
        {
            if (m_IsAutoAdjustEnabled && !Application.isPlaying)
            {
                ResetPosition();
                ResetRotation();
            }
        }

        private void ResetPosition()
        {
            float distance = 300;
            // Needs a WorldController in the scene; with none, FindObjectOfType returns null and
            // the next line throws.
            WorldController worldController = FindObjectOfType<WorldController>();
            Vector3 center = worldController.transform.position;
            // distance * 0.5f puts the object 150 units from the centre along its current
            // direction; at the exact centre, normalized gives zero and the object stays on the
            // centre.
            Vector3 newPos = center + distance * 0.5f * (transform.position - center).normalized;
            transform.position = newPos;
        }

        private void ResetRotation()
        {
            WorldController worldController = FindObjectOfType<WorldController>();
            Transform earth = worldController.transform;

            Vector3 direction = (transform.position - earth.position).normalized;
            Vector3 target = transform.up;
            Quaternion q = Quaternion.FromToRotation(target, direction) * transform.rotation;
            // Slerp clamps its factor, so once 50 * deltaTime reaches 1 the rotation snaps fully
            // into alignment.
            transform.rotation = Quaternion.Slerp(transform.rotation, q, 50f * Time.deltaTime);
        }
    }
}
