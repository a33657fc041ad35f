using System;
using System.Collections.Generic;
using UnityEngine;

namespace Ixberex
{
    /// <summary>
    /// Base of every panel. UIMgr builds a panel from its view on open and runs OnUIInit once,
    /// then OnPanelOpen(args) and OnOpen. Closing runs OnClose and destroys the panel, which runs
    /// BeforeDestroy, so the next open builds a fresh panel from the view. Opening a panel that is
    /// already open runs OnPanelOpen and OnOpen again on the same instance.
    /// </summary>
    public abstract class AbstractPanel : MonoBehaviour
    {
        #region Private Variable
        private bool m_HasInitUI;
        /// <summary>
        /// Handlers added through RegisterEvent, as (event id, handler); they are removed when the
        /// panel is destroyed.
        /// </summary>
        private List<KeyValuePair<int, OnEvent>> m_EventList;
        #endregion

        #region Public
        /// <summary>
        /// Closes this panel through UIMgr, as ClosePanelAsUIID does for its id.
        /// </summary>
        public void CloseSelfPanel()
        {
            TMonoSingleton<UIMgr>.S.ClosePanel(this);
        }

        /// <summary>
        /// Shows the panel's object again if something hid it; the panel stays open either way.
        /// </summary>
        public void ShowSelfPanel()
        {
            gameObject.SetActive(true);
        }

        public void SendEvent<T>(T key, params object[] args) where T : IConvertible
        {
            TSingleton<EventSystem>.S.Send(key, args);
        }

        /// <summary>
        /// The back key reaches the open panels from the top down; a panel that handles it returns
        /// PROCESS_AND_BLOCK.
        /// </summary>
        public virtual BackKeyCodeResult OnBackKeyDown()
        {
            return BackKeyCodeResult.NOT_PROCESS;
        }
        #endregion

        #region Protected
        protected virtual void OnUIInit()
        {
        }

        protected virtual void OnPanelOpen(params object[] args)
        {
        }

        protected virtual void OnOpen()
        {
        }

        protected virtual void OnClose()
        {
        }

        protected virtual void BeforeDestroy()
        {
        }

        /// <summary>
        /// Registers the handler on the event system for as long as the panel lives.
        /// </summary>
        protected void RegisterEvent<T>(T key, OnEvent handler) where T : IConvertible
        {
            if (m_EventList == null)
            {
                m_EventList = new List<KeyValuePair<int, OnEvent>>();
            }
            m_EventList.Add(new KeyValuePair<int, OnEvent>(key.ToInt32(null), handler));
            TSingleton<EventSystem>.S.Register(key, handler);
        }

        /// <summary>
        /// Opens the panel this one depends on (a mask, for example); it closes with this panel.
        /// </summary>
        protected void OpenDependPanel<T>(T dependUIID) where T : IConvertible
        {
            TMonoSingleton<UIMgr>.S.AddDependPanel(this, dependUIID.ToInt32(null));
        }

        protected void OnDestroy()
        {
            BeforeDestroy();
            if (m_EventList != null)
            {
                for (int i = 0; i < m_EventList.Count; i++)
                {
                    TSingleton<EventSystem>.S.UnRegister(m_EventList[i].Key, m_EventList[i].Value);
                }
                m_EventList = null;
            }
        }
        #endregion

        #region UIMgr
        /// <summary>
        /// Runs OnUIInit on the first open only, then OnPanelOpen and OnOpen.
        /// </summary>
        internal void OpenByMgr(object[] args)
        {
            if (!m_HasInitUI)
            {
                m_HasInitUI = true;
                OnUIInit();
            }
            OnPanelOpen(args);
            OnOpen();
        }

        internal void CloseByMgr()
        {
            OnClose();
        }
        #endregion
    }
}
