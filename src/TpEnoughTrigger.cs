/*
 * Trigger that compares talent points with the first cost entry of the FindTresureBox talent;
 * isReady computes this on each read, and every OnAddTPCount event passes the result, true or
 * false, to the listener. Nothing is checked at Start, so the first report waits for a TP change.
 */
using System;
using SydaTia.Game;
using UnityEngine;

public class TpEnoughTrigger : Ixberex.ITrigger
{
    private Action<bool, Ixberex.ITrigger> m_Listener;

    public bool isReady
    {
        get
        {
            long tpCount = GameDataMgr.S.GetTalentData().m_TPCount;
            var talent = TDTalentTable.GetTalentData(TalentData.TalentType.FindTresureBox);
            // Only index 0 is compared; an empty talentCost throws here.
            int cost = talent.talentCost[0];
            return tpCount >= cost;
        }
    }

    public void SetParam(object[] param)
    {
    }

    public void Start(Action<bool, Ixberex.ITrigger> l)
    {
        m_Listener = l;
        Ixberex.TSingleton<Ixberex.EventSystem>.S.Register(EventID.OnAddTPCount, HandleEvent);
    }

    public void Stop()
    {
        m_Listener = null;
        Ixberex.TSingleton<Ixberex.EventSystem>.S.UnRegister(EventID.OnAddTPCount, HandleEvent);
    }

    private void HandleEvent(int key, params object[] param)
    {
        if (m_Listener == null)
        {
            return;
        }
        if (isReady)
        {
            m_Listener.Invoke(true, this);
        }
        else
        {
            m_Listener.Invoke(false, this);
        }
    }
}
