/*
 * Watches whether the main UI is the only open panel and broadcasts OnNoPanelAboveMainPanel. It
 * sends the state on every OnPanelUpdate and whenever per-frame polling sees the state flip. A tip
 * object is shown only while the main UI is the only panel.
 */
using Ixberex;
using UnityEngine;

namespace SydaTia.Game
{
    /// <summary>
    /// 主界面按钮的显示，用event
    /// </summary>
    public class CheckPanelAbove : EventObj
    {
        [SerializeField]
        private GameObject m_TipObj;
        private bool m_IsActive;

        protected override void SetInterestEvent()
        {
            TSingleton<EventSystem>.S.Register(EngineEventID.OnPanelUpdate, HandleEvent);
        }
        public override void HandleEvent(int key, params object[] args)
        {
            bool isOnlyExistMainUI = TMonoSingleton<UIMgr>.S.IsOnlyExistMainUI();
            SendEvent(EventID.OnNoPanelAboveMainPanel, isOnlyExistMainUI);
        }

        private void Update()
        {
            // m_IsActive holds the previous frame's result, so this path sends events only on
            // transitions. Because it starts false, a first frame with only the main UI sends
            // true, while a first frame with other panels open sends nothing.
            bool isOnlyExistMainUI = TMonoSingleton<UIMgr>.S.IsOnlyExistMainUI();
            if (isOnlyExistMainUI)
            {
                if (!m_IsActive)
                {
                    Log.i("----Send event OnNoPanelAboveMainPanel, true");
                    SendEvent(EventID.OnNoPanelAboveMainPanel, true);
                }
                m_TipObj.SetActive(true);
            }
            else
            {
                if (m_IsActive)
                {
                    Log.i("----Send event OnNoPanelAboveMainPanel, false");
                    SendEvent(EventID.OnNoPanelAboveMainPanel, false);
                }
                m_TipObj.SetActive(false);
            }
            m_IsActive = isOnlyExistMainUI;
        }

    }
}
