/*
 * Trigger that turns ready once gold covers the unlock cost of harbor 1003, checked at Start and
 * on each gold change. While gold is enough, each check sends a rotate event with the harbor
 * unlock tip's position and sets the guide button target; the tip-instantiated event does the same
 * without checking gold. True is reported once, after 0.2 seconds, and each check with too little
 * gold reports false.
 */
using System;
using Ixberex;
using SydaTia.Game;
using UnityEngine;

public class ToUnlockIslandTrigger : Ixberex.ITrigger
{
    private Action<bool, Ixberex.ITrigger> m_Listener;
    private bool m_HasReady;
    private bool m_HasEvent;
    private bool m_IsReady;

    public bool isReady
    {
        get { return m_IsReady; }
    }

    public void SetParam(object[] param)
    {
    }

    public void Start(Action<bool, Ixberex.ITrigger> l)
    {
        m_Listener = l;
        Ixberex.TSingleton<Ixberex.EventSystem>.S.Register(EventID.OnAddGoldCount, HandleEvent);
        Ixberex.TSingleton<Ixberex.EventSystem>.S.Register(EventID.OnHarborUnlockTipInstantiated, OnHarborUnlockTipInstantiated);
        // Checks current gold right away, so a player who can already pay does not wait for the
        // next gold change.
        HandleEvent(0);
    }

    public void Stop()
    {
        m_Listener = null;
        Ixberex.TSingleton<Ixberex.EventSystem>.S.UnRegister(EventID.OnAddGoldCount, HandleEvent);
        Ixberex.TSingleton<Ixberex.EventSystem>.S.UnRegister(EventID.OnHarborUnlockTipInstantiated, OnHarborUnlockTipInstantiated);
    }

    private void HandleEvent(int key, params object[] param)
    {
        if (m_Listener == null)
        {
            return;
        }
        if (CheckReady())
        {
            RotateToHarborLockTip();
            // m_HasReady is never reset, so later events still retarget the tip but schedule no
            // second notification.
            if (m_HasReady)
            {
                return;
            }
            m_HasReady = true;
            Ixberex.TMonoSingleton<Ixberex.GuideMgr>.S.CallWithDelay(() =>
            {
                // Only set here and never cleared, so it stays true even if later checks report
                // false.
                m_IsReady = true;
                if (m_Listener != null)
                {
                    m_Listener.Invoke(true, this);
                }
            }, 0.2f);
        }
        else
        {
            m_Listener.Invoke(false, this);
        }
    }

    private void OnHarborUnlockTipInstantiated(int key, params object[] param)
    {
        RotateToHarborLockTip();
    }

    private void RotateToHarborLockTip()
    {
        var tip = GameObject.FindObjectOfType<HarborUnlockTip>();
        if (tip != null)
        {
            Ixberex.TSingleton<Ixberex.EventSystem>.S.Send(EventID.OnRotateToTargetPos, tip.transform.position);
            Ixberex.Log.w("========set target========");
            GuideButton.S.SetTarget(tip.transform);
        }
    }

    private bool CheckReady()
    {
        long goldCount = GameDataMgr.S.GetPlayerInfoData().GetGoldCount();
        long cost = TDHarborTable.GetHarborUnlockCost(1003);
        // For example, 800 gold against a cost of 800 counts as enough; 799 does not.
        return goldCount >= cost;
    }
}
