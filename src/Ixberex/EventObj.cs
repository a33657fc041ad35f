using UnityEngine;

namespace Ixberex
{
    /// <summary>
    /// An object that hears the event ids it lists in SetInterestEvent. Awake asks for the list
    /// once and registers each id to HandleEvent; OnDestroy unregisters them.
    /// </summary>
    public abstract class EventObj : MonoBehaviour
    {
        protected int[] m_InterestEvents;

        protected virtual void Awake()
        {
            SetInterestEvent();
            if (m_InterestEvents == null)
            {
                return;
            }
            for (int i = 0; i < m_InterestEvents.Length; ++i)
            {
                TSingleton<EventSystem>.S.Register(m_InterestEvents[i], HandleEvent);
            }
        }

        protected virtual void SetInterestEvent()
        {
        }

        public virtual void HandleEvent(int eventId, params object[] param)
        {
        }

        protected virtual void OnDestroy()
        {
            if (m_InterestEvents == null)
            {
                return;
            }
            for (int i = 0; i < m_InterestEvents.Length; ++i)
            {
                TSingleton<EventSystem>.S.UnRegister(m_InterestEvents[i], HandleEvent);
            }
        }

        public void SendEvent<T>(T key, params object[] args)
        {
            TSingleton<EventSystem>.S.Send(key, args);
        }
    }
}
