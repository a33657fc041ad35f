using System;
using System.Collections.Generic;
using UnityEngine;

namespace Ixberex
{
    /// <summary>
    /// Opens panels by id. A panel's view is loaded by the name UIDataModule gives for the id and
    /// instantiated under the UI root, on the normal layer or, through OpenTopPanel, on the top
    /// layer above it. Every open panel is kept until it closes; a closed panel is destroyed, and
    /// the next open builds it again from its view. EngineEventID.OnPanelUpdate is sent whenever
    /// the set of open panels changes.
    /// </summary>
    public class UIMgr : TMonoSingleton<UIMgr>
    {
        /// <summary>
        /// Name of the scene object that holds the panels; made with a Canvas if the scene has
        /// none.
        /// </summary>
        private const string UI_ROOT_NAME = "UIRoot";

        private class PanelInfo
        {
            public int uiID;
            public AbstractPanel panel;
            public bool isTopPanel;
            /// <summary>
            /// The id OpenDependPanel named as this panel's dependency, or -1.
            /// </summary>
            public int dependUIID = -1;
            /// <summary>
            /// Panels opened as this panel's dependencies; each closes with the last panel that
            /// depends on it.
            /// </summary>
            public List<int> dependList = new List<int>();
        }

        #region Private Variable
        /// <summary>
        /// Open panels in the order they were opened, the latest last.
        /// </summary>
        private List<PanelInfo> m_PanelList = new List<PanelInfo>();
        private Transform m_UIRoot;
        private Transform m_NormalLayer;
        private Transform m_TopLayer;
        private ResLoader m_ResLoader;
        #endregion

        #region Public
        /// <summary>
        /// The object panels are placed under.
        /// </summary>
        public Transform uiRoot
        {
            get
            {
                if (m_UIRoot == null)
                {
                    GameObject root = GameObject.Find(UI_ROOT_NAME);
                    if (root == null)
                    {
                        root = new GameObject(UI_ROOT_NAME);
                        root.AddComponent<RectTransform>();
                        root.AddComponent<Canvas>();
                    }
                    m_UIRoot = root.transform;
                }
                return m_UIRoot;
            }
        }

        public void OpenPanel<T>(T uiID, params object[] args) where T : IConvertible
        {
            Open(ToId(uiID), false, null, args);
        }

        /// <summary>
        /// The callback gets the panel once it is open, after its OnPanelOpen.
        /// </summary>
        public void OpenPanel<T>(T uiID, Action<AbstractPanel> callback, params object[] args) where T : IConvertible
        {
            Open(ToId(uiID), false, callback, args);
        }

        /// <summary>
        /// Opens the panel on the top layer, above every panel of the normal layer.
        /// </summary>
        public void OpenTopPanel<T>(T uiID, Action<AbstractPanel> callback = null, params object[] args) where T : IConvertible
        {
            Open(ToId(uiID), true, callback, args);
        }

        /// <summary>
        /// Opens dependUIID first, when it has a view and is not open yet, then the panel with the
        /// args. The dependency closes with the panel.
        /// </summary>
        public void OpenDependPanel<T>(T dependUIID, T uiID, Action<AbstractPanel> callback, params object[] args) where T : IConvertible
        {
            int dependId = ToId(dependUIID);
            bool dependOpened = OpenDependency(dependId);
            AbstractPanel panel = Open(ToId(uiID), false, null, args);
            if (panel == null)
            {
                return;
            }
            PanelInfo info = GetPanelInfo(panel);
            info.dependUIID = dependId;
            if (dependOpened)
            {
                info.dependList.Add(dependId);
            }
            if (callback != null)
            {
                callback(panel);
            }
        }

        public void ClosePanelAsUIID<T>(T uiID) where T : IConvertible
        {
            PanelInfo info = GetPanelInfo(ToId(uiID));
            if (info != null)
            {
                Close(info);
            }
        }

        /// <summary>
        /// The open panel with this id, or null.
        /// </summary>
        public AbstractPanel FindPanel<T>(T uiID) where T : IConvertible
        {
            PanelInfo info = GetPanelInfo(ToId(uiID));
            return info == null ? null : info.panel;
        }

        /// <summary>
        /// True when every open panel is part of the main screen (UIDataModule.IsMainUI).
        /// </summary>
        public bool IsOnlyExistMainUI()
        {
            for (int i = 0; i < m_PanelList.Count; i++)
            {
                if (!UIDataModule.IsMainUI(m_PanelList[i].uiID))
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Like IsOnlyExistMainUI, but panels opened on the main screen's top state (dependency
        /// UIDataModule.IsMainTopDepend) are allowed too.
        /// </summary>
        public bool IsOnlyExistMainTopUI()
        {
            for (int i = 0; i < m_PanelList.Count; i++)
            {
                PanelInfo info = m_PanelList[i];
                if (UIDataModule.IsMainUI(info.uiID))
                {
                    continue;
                }
                if (!IsOnMainTop(info))
                {
                    return false;
                }
            }
            return true;
        }

        public bool IsExistFullScreenUI()
        {
            for (int i = 0; i < m_PanelList.Count; i++)
            {
                if (UIDataModule.IsFullScreen(m_PanelList[i].uiID))
                {
                    return true;
                }
            }
            return false;
        }
        #endregion

        #region AbstractPanel
        internal void ClosePanel(AbstractPanel panel)
        {
            PanelInfo info = GetPanelInfo(panel);
            if (info != null)
            {
                Close(info);
            }
        }

        internal void AddDependPanel(AbstractPanel panel, int dependId)
        {
            if (OpenDependency(dependId))
            {
                GetPanelInfo(panel).dependList.Add(dependId);
            }
        }
        #endregion

        #region Private
        private void Update()
        {
            if (Input.GetKeyDown(KeyCode.Escape))
            {
                DispatchBackKey();
            }
        }

        /// <summary>
        /// Asks the open panels from the top layer down, latest first, until one blocks.
        /// </summary>
        private void DispatchBackKey()
        {
            List<PanelInfo> order = new List<PanelInfo>();
            for (int i = m_PanelList.Count - 1; i >= 0; i--)
            {
                if (m_PanelList[i].isTopPanel)
                {
                    order.Add(m_PanelList[i]);
                }
            }
            for (int i = m_PanelList.Count - 1; i >= 0; i--)
            {
                if (!m_PanelList[i].isTopPanel)
                {
                    order.Add(m_PanelList[i]);
                }
            }
            for (int i = 0; i < order.Count; i++)
            {
                if (order[i].panel.OnBackKeyDown() == BackKeyCodeResult.PROCESS_AND_BLOCK)
                {
                    return;
                }
            }
        }

        private AbstractPanel Open(int uiID, bool isTopPanel, Action<AbstractPanel> callback, object[] args)
        {
            PanelInfo info = GetPanelInfo(uiID);
            if (info != null)
            {
                // Already open: it is raised to the front of its layer and opened again.
                info.panel.transform.SetAsLastSibling();
                info.panel.OpenByMgr(args);
                if (callback != null)
                {
                    callback(info.panel);
                }
                return info.panel;
            }

            string viewName = UIDataModule.GetViewName(uiID);
            if (string.IsNullOrEmpty(viewName))
            {
                Log.e("UIMgr: no view for panel id " + uiID);
                return null;
            }
            if (m_ResLoader == null)
            {
                m_ResLoader = ResLoader.Allocate("UIMgrResLoader");
            }
            GameObject prefab = m_ResLoader.LoadSync(viewName) as GameObject;
            if (prefab == null)
            {
                Log.e("UIMgr: view not found: " + viewName);
                return null;
            }

            GameObject panelObj = Instantiate(prefab, GetLayer(isTopPanel));
            panelObj.name = viewName;
            AbstractPanel panel = panelObj.GetComponent<AbstractPanel>();
            if (panel == null)
            {
                Log.e("UIMgr: view has no panel: " + viewName);
                Destroy(panelObj);
                return null;
            }

            info = new PanelInfo();
            info.uiID = uiID;
            info.panel = panel;
            info.isTopPanel = isTopPanel;
            m_PanelList.Add(info);

            panel.OpenByMgr(args);
            if (callback != null)
            {
                callback(panel);
            }
            SendPanelUpdate();
            return panel;
        }

        /// <summary>
        /// Opens a dependency that has a view and is not open; returns whether it opened it. Ids
        /// without a view (layers such as OncePanel) only name the context and open nothing.
        /// </summary>
        private bool OpenDependency(int dependId)
        {
            if (GetPanelInfo(dependId) != null || string.IsNullOrEmpty(UIDataModule.GetViewName(dependId)))
            {
                return false;
            }
            return Open(dependId, false, null, new object[0]) != null;
        }

        private void Close(PanelInfo info)
        {
            m_PanelList.Remove(info);
            if (info.panel != null)
            {
                info.panel.CloseByMgr();
                info.panel.gameObject.SetActive(false);
                Destroy(info.panel.gameObject);
            }

            // A dependency closes once no open panel depends on it any more.
            for (int i = 0; i < info.dependList.Count; i++)
            {
                int dependId = info.dependList[i];
                if (!IsDependedOn(dependId))
                {
                    PanelInfo dependInfo = GetPanelInfo(dependId);
                    if (dependInfo != null)
                    {
                        Close(dependInfo);
                    }
                }
            }
            SendPanelUpdate();
        }

        private bool IsDependedOn(int dependId)
        {
            for (int i = 0; i < m_PanelList.Count; i++)
            {
                if (m_PanelList[i].dependList.Contains(dependId))
                {
                    return true;
                }
            }
            return false;
        }

        private bool IsOnMainTop(PanelInfo info)
        {
            return info.dependUIID != -1 && UIDataModule.IsMainTopDepend(info.dependUIID);
        }

        private Transform GetLayer(bool isTopPanel)
        {
            if (m_NormalLayer == null)
            {
                m_NormalLayer = CreateLayer("NormalLayer");
                m_TopLayer = CreateLayer("TopLayer");
            }
            return isTopPanel ? m_TopLayer : m_NormalLayer;
        }

        private Transform CreateLayer(string layerName)
        {
            GameObject layer = new GameObject(layerName);
            layer.AddComponent<RectTransform>();
            layer.transform.SetParent(uiRoot, false);
            return layer.transform;
        }

        private PanelInfo GetPanelInfo(int uiID)
        {
            for (int i = 0; i < m_PanelList.Count; i++)
            {
                if (m_PanelList[i].uiID == uiID)
                {
                    return m_PanelList[i];
                }
            }
            return null;
        }

        private PanelInfo GetPanelInfo(AbstractPanel panel)
        {
            for (int i = 0; i < m_PanelList.Count; i++)
            {
                if (m_PanelList[i].panel == panel)
                {
                    return m_PanelList[i];
                }
            }
            return null;
        }

        private void SendPanelUpdate()
        {
            TSingleton<EventSystem>.S.Send(EngineEventID.OnPanelUpdate);
        }

        private static int ToId<T>(T uiID) where T : IConvertible
        {
            return uiID.ToInt32(null);
        }
        #endregion
    }
}
