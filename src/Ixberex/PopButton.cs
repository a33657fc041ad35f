using UnityEngine;
using UnityEngine.EventSystems;

namespace Ixberex
{
    /// <summary>
    /// Press effect for a button: the object shrinks while pressed and pops back on release.
    /// Disabled, it gets no pointer events and so does nothing.
    /// </summary>
    public class PopButton : MonoBehaviour, IPointerDownHandler, IPointerUpHandler
    {
        [SerializeField]
        private float m_PressScale = 0.9f;
        private Vector3 m_NormalScale = Vector3.one;
        private bool m_IsPressed;

        public void OnPointerDown(PointerEventData eventData)
        {
            if (m_IsPressed)
            {
                return;
            }
            m_IsPressed = true;
            m_NormalScale = transform.localScale;
            transform.localScale = m_NormalScale * m_PressScale;
        }

        public void OnPointerUp(PointerEventData eventData)
        {
            if (!m_IsPressed)
            {
                return;
            }
            m_IsPressed = false;
            transform.localScale = m_NormalScale;
        }
    }
}
