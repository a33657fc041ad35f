/*
 * Guide step that lets the harbour unlock tip take UI touches while the step runs and blocks them
 * again when it ends. On start it finds the tip and clears IgnoreTouchFromUI, and it listens for
 * the tip-instantiated event so that a tip created later is handled the same way. Finishing sets
 * the flag back and stops listening.
 */
using UnityEngine;
using Ixberex;
using SydaTia.Game;

public class HarborUnlockIgnoreTouchCommand : AbstractGuideCommand
{
    /// <summary>
    /// Cached tip; it stays null until a HarborUnlockTip exists in the scene.
    /// </summary>
    private HarborUnlockTip m_HarborUnlockTip = null;

    public override void SetParam(object[] param) { }

    protected override void OnStart()
    {
        if (m_HarborUnlockTip == null)
        {
            m_HarborUnlockTip = FindObjectOfType<HarborUnlockTip>();
        }
        if (m_HarborUnlockTip != null)
        {
            m_HarborUnlockTip.IgnoreTouchFromUI = false;
        }            
        TSingleton<EventSystem>.S.Register(EventID.OnHarborUnlockTipInstantiated, OnHarborUnlockTipInstantiated);
    }

    protected override void OnFinish(bool forceClean)
    {
        if (m_HarborUnlockTip != null)
        {
            m_HarborUnlockTip.IgnoreTouchFromUI = true;
        }
        TSingleton<EventSystem>.S.UnRegister(EventID.OnHarborUnlockTipInstantiated, OnHarborUnlockTipInstantiated);
    }

    private void OnHarborUnlockTipInstantiated(int key, params object[] param)
    {
        if (m_HarborUnlockTip == null)
        {
            m_HarborUnlockTip = FindObjectOfType<HarborUnlockTip>();
        }
        if (m_HarborUnlockTip != null)
        {
            m_HarborUnlockTip.IgnoreTouchFromUI = false;
        }
    }
}
