/*
 * Trigger driven by the OnNoPanelAboveMainPanel event: Start subscribes and keeps the listener,
 * Stop clears both, and each event records whether no panel sits above the main panel. Only a true
 * value is passed on to the listener; a false value is stored silently.
 */
using System;

namespace SydaTia.Game
{
    public class UINoPanelAboveMainTrigger : Ixberex.ITrigger
    {
        private Action<bool, Ixberex.ITrigger> m_Listener;
        private bool m_IsReady;

        public void SetParam(object[] param)
        {
        }

        public void Start(Action<bool, Ixberex.ITrigger> l)
        {
            m_Listener = l;
            Ixberex.TSingleton<Ixberex.EventSystem>.S.Register(EventID.OnNoPanelAboveMainPanel, HandleEvent);
        }

        public void Stop()
        {
            m_Listener = null;
            Ixberex.TSingleton<Ixberex.EventSystem>.S.UnRegister(EventID.OnNoPanelAboveMainPanel, HandleEvent);
        }

        public bool isReady
        {
            get { return m_IsReady; }
        }

        private void HandleEvent(int key, params object[] args)
        {
            if (m_Listener == null)
            {
                return;
            }

            // args[0] must hold a bool, or the cast throws.
            bool isEmpty = (bool) args[0];
            // Not reset by Stop, so isReady keeps returning the last value received.
            m_IsReady = isEmpty;

            if (m_IsReady)
            {
                Ixberex.Log.i("----UINoPanelAboveMainTrigger is ready ");
                m_Listener.Invoke(true, this);
            }
        }
    }
}
