/*
 * Holds the top UI panel, which sets itself during init, and falls back to a UIMgr lookup when
 * none is set.
 */
using Ixberex;
using UnityEngine;

namespace SydaTia.Game
{
    public class TopUIPanelMgr : TSingleton<TopUIPanelMgr>
    {
        private TopUIPanel m_TopUIPanel;
        public override void OnSingletonInit()
        {
        }
        public void SetTopUIPanel(TopUIPanel topUIPanel)
        {
            m_TopUIPanel = topUIPanel;
        }

        /// <summary>
        /// Logs a warning before the fallback lookup, then caches the panel it finds.
        /// </summary>
        public TopUIPanel GetTopUIPanel()
        {
            if (m_TopUIPanel == null)
            {
                Log.w("m_TopUIPanelMgr==null");
                m_TopUIPanel = (TopUIPanel)TMonoSingleton<UIMgr>.S.FindPanel(UIID.TopPanal);
            }
            return m_TopUIPanel;
        }

    }
}
