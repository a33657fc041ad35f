using System.Collections.Generic;
using HedgehogTeam.EasyTouch;
using SydaTia.Game;
using UnityEngine;
using UnityEngine.EventSystems;

namespace Ixberex
{
    /// <summary>
    /// Guide step that clips the UI to one target node: the clip panel and the guide hand open
    /// over the target, and touches are watched. A press on the target sets HasDown; a release
    /// that still counts as on target runs OnClickUpOnTarget, which by default ends the step when
    /// IsFinishStep is set. The clip panel lets a touch through to the UI only where it counts as
    /// on target (IsTouchPass), so other controls, and a press the step resolves itself, stay
    /// under the mask.
    /// Parameters: the UIID name of the panel holding the target, the target's child path under
    /// that panel, "true" to finish the step on release, and the hand's Spine animation name.
    /// </summary>
    public class UIClipCommand : AbstractGuideCommand
    {
        protected Transform m_TargetButton;

        private IUINodeFinder m_NodeFinder;
        private bool m_IsFinishStep;
        private string m_HandAnimName;
        private bool m_HasDown;
        private Vector2 m_TouchPos;
        private bool m_IsRaycasting;

        public IUINodeFinder GetNodeFinder
        {
            get { return m_NodeFinder; }
        }

        /// <summary>
        /// True from a press on the target until that touch is released.
        /// </summary>
        public bool HasDown
        {
            get { return m_HasDown; }
        }

        public bool IsFinishStep
        {
            get { return m_IsFinishStep; }
        }

        public override void SetParam(object[] param)
        {
            m_NodeFinder = new UINodeFinder((string)param[0], (string)param[1]);
            m_IsFinishStep = param.Length > 2 && bool.Parse((string)param[2]);
            m_HandAnimName = param.Length > 3 ? (string)param[3] : null;
        }

        protected override void OnStart()
        {
            m_HasDown = false;
            m_TargetButton = m_NodeFinder.FindNode(true);
            TMonoSingleton<UIMgr>.S.OpenPanel(UIID.UIClipPanel, m_TargetButton, this);
            if (!string.IsNullOrEmpty(m_HandAnimName))
            {
                TMonoSingleton<UIMgr>.S.OpenPanel(UIID.GuideSpineHandPanel, m_TargetButton, Vector3.zero, new Vector3(0, 15, 0), m_HandAnimName);
            }
            EasyTouch.On_TouchStart += OnTouchStart;
            EasyTouch.On_TouchUp += OnTouchUp;
        }

        protected override void OnFinish(bool forceClean)
        {
            EasyTouch.On_TouchStart -= OnTouchStart;
            EasyTouch.On_TouchUp -= OnTouchUp;
            TMonoSingleton<UIMgr>.S.ClosePanelAsUIID(UIID.UIClipPanel);
            TMonoSingleton<UIMgr>.S.ClosePanelAsUIID(UIID.GuideSpineHandPanel);
        }

        protected virtual void OnClickUpOnTarget()
        {
            if (IsFinishStep)
            {
                FinishStep();
            }
        }

        /// <summary>
        /// Whether a touch at pos goes through the clip panel: it counts as on target. The panel
        /// itself is not in the way of that check's own raycast.
        /// </summary>
        public bool IsTouchPass(Vector2 pos)
        {
            if (m_IsRaycasting)
            {
                return true;
            }
            Vector2 touchPos = m_TouchPos;
            m_TouchPos = pos;
            bool isPass = CheckIsTouchInTarget();
            m_TouchPos = touchPos;
            return isPass;
        }

        /// <summary>
        /// Whether the current touch lies on the target: any UI object under it passes
        /// IsHitWhiteObject.
        /// </summary>
        protected virtual bool CheckIsTouchInTarget()
        {
            if (m_TargetButton == null)
            {
                return false;
            }
            UnityEngine.EventSystems.EventSystem eventSystem = UnityEngine.EventSystems.EventSystem.current;
            PointerEventData eventData = new PointerEventData(eventSystem);
            eventData.position = m_TouchPos;
            List<RaycastResult> results = new List<RaycastResult>();
            m_IsRaycasting = true;
            eventSystem.RaycastAll(eventData, results);
            m_IsRaycasting = false;
            for (int i = 0; i < results.Count; i++)
            {
                if (IsHitWhiteObject(results[i].gameObject.transform))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// The whitelist: the target and its children.
        /// </summary>
        protected virtual bool IsHitWhiteObject(Transform tr)
        {
            return tr == m_TargetButton || tr.IsChildOf(m_TargetButton);
        }

        private void OnTouchStart(Gesture gesture)
        {
            m_TouchPos = gesture.position;
            m_HasDown = CheckIsTouchInTarget();
        }

        private void OnTouchUp(Gesture gesture)
        {
            if (!m_HasDown)
            {
                return;
            }
            m_TouchPos = gesture.position;
            if (CheckIsTouchInTarget())
            {
                OnClickUpOnTarget();
            }
            m_HasDown = false;
        }
    }
}
