/*
 * Anchors camera positioning around this object. Start turns m_LookAtCameraObj toward the camera,
 * records the camera's distance from this object, and creates a child marker at this object's x
 * and z but the camera's height. Only after that does IsReadyToUse become true. GetCameraTargetPos
 * places a point at that same distance from this object along m_LookAtCameraObj's forward axis.
 * The input observer callbacks do nothing.
 */
using HedgehogTeam.EasyTouch;
using Ixberex;
using UnityEngine;

namespace SydaTia.Game
{
    public class CameraRotateCoordinate : MonoBehaviour, IInputObserver
    {
        public Transform m_LookAtCameraObj;
        [HideInInspector]
        public Transform m_Camera;

        bool m_IsReadyToUse = false;
        float m_RotateSpeed = 10f;
        float m_ToCameraDistance = 0;
        Transform m_CameraLookAtObj;

        public bool IsReadyToUse
        {
            get
            {
                return m_IsReadyToUse;
            }
        }

        public Transform CameraLookAtObj
        {
            get
            {
                return m_CameraLookAtObj;
            }
        }

        void Start()
        {
            m_LookAtCameraObj.LookAt(m_Camera);
            m_ToCameraDistance = Vector3.Distance(transform.position, m_Camera.position);
            m_CameraLookAtObj = SpawnCameraLookAtObj();
            m_IsReadyToUse = true;
        }

        public Vector3 GetCameraTargetPos()
        {
            // Turning m_LookAtCameraObj later moves this point around this object at the distance
            // fixed in Start.
            Vector3 camTargetPos = transform.position + m_LookAtCameraObj.forward * m_ToCameraDistance;

            return camTargetPos;
        }

        private Transform SpawnCameraLookAtObj()
        {
            GameObject lookatObj = new GameObject("CameraLookAtObj");
            lookatObj.transform.position = new Vector3(transform.position.x, m_Camera.position.y, transform.position.z);
            lookatObj.transform.eulerAngles = transform.eulerAngles;
            lookatObj.transform.parent = transform;
            return lookatObj.transform;
        }

        #region Input
        public void On_LongTap(Gesture gesture)
        {
        }

        public void On_Drag(Gesture gesture, bool isTouchStartFromUI)
        {
        }

        public void On_TouchDown(Gesture gesture)
        {
        }

        public void On_TouchStart(Gesture gesture)
        {
        }

        public void On_TouchUp(Gesture gesture)
        {
        }
        #endregion
    }
}
