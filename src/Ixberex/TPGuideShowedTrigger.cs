/*
 * Trigger that is ready once the TPGuideShowed preference holds true; Start and Stop only keep or
 * drop the listener.
 */
using System;
using UnityEngine;

namespace Ixberex
{
    public class TPGuideShowedTrigger : ITrigger
    {
        private Action<bool, ITrigger> m_Listener;

        public bool isReady
        {
            get
            {
                // An unset key reads as false; bool.Parse throws on any other stored text.
                return bool.Parse(PlayerPrefs.GetString("TPGuideShowed", "false"));
            }
        }

        public void SetParam(object[] param)
        {
        }

        public void Start(Action<bool, ITrigger> l)
        {
            m_Listener = l;
        }

        public void Stop()
        {
            m_Listener = null;
        }
    }
}
