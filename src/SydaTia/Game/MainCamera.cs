/*
 * Singleton camera that toggles between its starting position and a zoomed position offset by 20
 * on y and 170 on z. It tweens over 0.3 s and sends OnCameraZoomIn or OnCameraZoomOut. A double
 * tap toggles the zoom unless the pointer is over UI or IsForceZoomIn is set. ZoomOut clears that
 * flag one second later.
 */
using DG.Tweening;
using HedgehogTeam.EasyTouch;
using Ixberex;
using UnityEngine;
using UnityEngine.EventSystems;

namespace SydaTia.Game
{
    public class MainCamera : TMonoSingleton<MainCamera>
    {
        Camera m_Camera;

        bool m_IsZoomIn = false;
        Vector3 m_InitPos;
        Vector3 m_ZoomInPos;

        float m_ZoomTime = 0.3f;

        bool m_IsForceZoomIn = false;

        public bool IsForceZoomIn
        {
            get
            {
                return m_IsForceZoomIn;
            }
            set
            {
                m_IsForceZoomIn = value;
            }
        }

        public Camera Camera
        {
            get
            {
                if (m_Camera == null)
                {
                    // Looked up once and cached on first use.
                    m_Camera = GetComponent<Camera>();
                }
                return m_Camera;
            }
        }

        void Start()
        {
            m_InitPos = transform.position;
            // Both positions are fixed in Start, so zooming before Start, or after the camera has
            // been moved elsewhere, tweens to these stored points.
            m_ZoomInPos = m_InitPos + new Vector3(0, 20, 170);
        }

        private void On_DoubleTap(Gesture gesture)
        {
            if (UnityEngine.EventSystems.EventSystem.current.IsPointerOverGameObject())
            {
                return;
            }

            if (m_IsForceZoomIn)
            {
                return;
            }

            if (m_IsZoomIn)
            {
                ZoomOut();
            }
            else
            {
                ZoomIn();
            }
        }

        public void ZoomIn()
        {
            if (!m_IsZoomIn)
            {
                transform.DOMove(m_ZoomInPos, m_ZoomTime);
                // The flag flips when the tween starts, so a second tap during the 0.3 s tween
                // reverses it at once.
                m_IsZoomIn = true;
                TSingleton<Ixberex.EventSystem>.S.Send(EventID.OnCameraZoomIn);
            }
        }

        public void ZoomOut()
        {
            if (m_IsZoomIn)
            {
                transform.DOMove(m_InitPos, m_ZoomTime);
                m_IsZoomIn = false;
                TSingleton<Ixberex.EventSystem>.S.Send(EventID.OnCameraZoomOut);
                this.CallWithDelay(()=> {
                    m_IsForceZoomIn = false;
                }, 1);
            }
        }

        void Update()
        {
        }
    }
}
