/*
 * Marks a point on a path, either a main point where paths can join or a sub point between them.
 * In play mode its renderer is hidden. In edit mode, every frame, it snaps to a sphere of radius
 * 150 around the WorldController and turns its up axis toward the outward radius.
 */
using UnityEngine;
using DG.Tweening;
using Ixberex;

namespace SydaTia.Game
{
    [ExecuteInEditMode]
    public class WayPoint : MonoBehaviour
    {
        public enum Type
        {
            None = 0,
            MainPoint,
            SubPoint
        }

        public Type m_Type;

        void Start()
        {
            if (Application.isPlaying)
            {
                // Needs a Renderer on the same object.
                GetComponent<Renderer>().enabled = false;
            }
        }

        private void LateUpdate()
        {
            if (!Application.isPlaying)
            {
                ResetPosition();
                ResetRotation();
            }
        }

        private void ResetPosition()
        {
            WorldController world = FindObjectOfType<WorldController>();
            Vector3 worldCenterPos = world.transform.position;
            // Keeps the direction from the center and fixes the distance at 150, e.g. a point
            // dragged 200 units out returns to 150.
            var pos = worldCenterPos + 150f * (transform.position - worldCenterPos).normalized;
            transform.position = pos;
        }

        private void ResetRotation()
        {
            WorldController world = FindObjectOfType<WorldController>();
            Transform worldTrans = world.transform;
            Vector3 normalDir = (transform.position - worldTrans.position).normalized;
            Vector3 upDir = transform.up;
            var normalRot = Quaternion.FromToRotation(upDir, normalDir) * transform.rotation;
            // Blends toward the outward-up rotation at 50 times deltaTime per update rather than
            // snapping.
            transform.rotation = Quaternion.Slerp(transform.rotation, normalRot, 50f * Time.deltaTime);
        }
    }
}
