/*
 * Keeps a marker turned toward the main camera every frame while m_Show is true, and finds the
 * camera again whenever the cached reference is lost.
 */
using UnityEngine;
using Ixberex;
using DG.Tweening;

namespace SydaTia.Game
{
    public class QuestionMark : MonoBehaviour
    {
        private Camera m_MainCamera;
        private bool m_Show;
        private Harbor m_ToUnlockHarbor;

        private void Start()
        {
            SetMainCamera();
        }

        private void LateUpdate()
        {
            if (!m_Show) return;

            if (m_MainCamera == null)
            {
                SetMainCamera();
            }
            // Turning toward the camera position with world up keeps the marker upright.
            transform.LookAt(m_MainCamera.transform.position, Vector3.up);
        }
        
        private void SetMainCamera()
        {
            m_MainCamera = GameObject.FindObjectOfType<MainCamera>().GetComponent<Camera>();
        }

    }
}
