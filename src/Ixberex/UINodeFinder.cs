/*
 * Finds a Transform from a UIID panel name and a child path, and remembers the last result.
 * FindNode clears that result before each fresh search, so a failed search leaves it null.
 */
using System;
using SydaTia.Game;
using UnityEngine;

namespace Ixberex
{
    /// <summary>
    /// Finds a node by the open panel it sits in and its child path under that panel.
    /// </summary>
    public class UINodeFinder : IUINodeFinder
    {
        private UIID m_PanelId;
        private string m_Path;
        private Transform m_Node;

        public UINodeFinder(string panelName, string path)
        {
            // Enum.Parse throws ArgumentException for a name that is not a UIID member, so a bad
            // panel name fails here, at construction.
            m_PanelId = (UIID)Enum.Parse(typeof(UIID), panelName);
            m_Path = path;
        }

        public Transform FindNode(bool useCache)
        {
            // Unity's null check also treats a destroyed cached node as missing, so such a node is
            // searched for again.
            if (useCache && m_Node != null)
            {
                return m_Node;
            }

            m_Node = null;
            AbstractPanel panel = TMonoSingleton<UIMgr>.S.FindPanel(m_PanelId);
            if (panel != null)
            {
                m_Node = panel.transform.Find(m_Path);
            }
            if (m_Node == null)
            {
                Log.e("UINodeFinder: node not found: " + m_PanelId + "/" + m_Path);
            }
            return m_Node;
        }
    }
}
