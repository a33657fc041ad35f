/*
 * Trigger that reports whether the main UI is the only UI present, rechecking once at Start and on
 * every panel update. Each update defers the check through CallWithDelay on the GameplayMgr
 * component, and the callback passes true or false to the listener.
 */
using System;
using Ixberex;
using SydaTia.Game;
using UnityEngine;

public class UIOnlyMainTrigger : Ixberex.ITrigger
{
    private Ixberex.IUINodeFinder m_Finder;

    private Action<bool, Ixberex.ITrigger> m_Listener;

    public bool isReady
    {
        get
        {
            return Ixberex.TMonoSingleton<Ixberex.UIMgr>.S.IsOnlyExistMainUI();
        }
    }

    private void GetReady() 
    {
        // isReady is read inside the callback, so it reflects the UI state when the callback runs,
        // and the null check drops results scheduled before Stop.
        Ixberex.TMonoSingleton<GameplayMgr>.S.GetComponent<MonoBehaviour>().CallWithDelay(() =>
        {
            Ixberex.Log.w("====only===" + isReady);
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
        }, -1f);
    }

    public void SetParam(object[] param)
    {
    }

    public void Start(Action<bool, Ixberex.ITrigger> l)
    {
        m_Listener = l;
        Ixberex.TSingleton<Ixberex.EventSystem>.S.Register(Ixberex.EngineEventID.OnPanelUpdate, OnPanelUpdate);
        OnPanelUpdate(0);
    }

    public void Stop()
    {
        m_Listener = null;
        Ixberex.TSingleton<Ixberex.EventSystem>.S.UnRegister(Ixberex.EngineEventID.OnPanelUpdate, OnPanelUpdate);
    }

    private void OnPanelUpdate(int key, params object[] args)
    {
        GetReady();
    }
}
