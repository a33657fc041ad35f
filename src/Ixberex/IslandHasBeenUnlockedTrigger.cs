/*
 * Guide trigger whose readiness is read on demand from saved area-unlock data for the harbor;
 * Start and Stop only store and clear the listener, and SetParam ignores its input.
 */
using System;
using UnityEngine;

namespace Ixberex
{
    public class IslandHasBeenUnlockedTrigger : ITrigger
    {
        private Action<bool, ITrigger> m_Listener;

        public bool isReady
        {
            get
            {
                return SydaTia.Game.GameDataMgr.S.GetAreaUnlockedData().IsHarborInGuideUnlocked();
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
