/*
 * Keeps a monster's HP bar turned toward the main camera and shows HP by scaling its sprite on the
 * x axis from 0 to 1. The camera is found again whenever the cached reference is lost.
 */
using UnityEngine;
using Ixberex;

namespace SydaTia.Game
{
    public class MonsterHPBar : MonoBehaviour
    {
        [SerializeField]
        private SpriteRenderer m_HpBar;

        private Camera m_MainCamera;

        private void Start()
        {
            SetMainCamera();
        }

        private void LateUpdate()
        {
            if (m_MainCamera == null)
            {
                SetMainCamera();
            }
            transform.LookAt(m_MainCamera.transform.position, Vector3.up);
        }

        private void SetMainCamera()
        {
            m_MainCamera = GameObject.FindObjectOfType<MainCamera>().GetComponent<Camera>();
        }

        public void SetHpBar(float percent)
        {
            if (m_HpBar)
            {
                // Only x scales, so a percent of 0.5 draws the bar at half width from its pivot.
                m_HpBar.transform.localScale = new Vector3(percent, 1, 1);
            }
        }
    }
}
