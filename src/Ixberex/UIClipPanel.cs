using UnityEngine;

namespace Ixberex
{
    /// <summary>
    /// The guide's clip: a mask over the UI with its opening kept over the target node. The mask
    /// takes every touch but those its guide command lets pass.
    /// Open args: the target Transform, the UIClipCommand.
    /// </summary>
    public class UIClipPanel : AbstractPanel, ICanvasRaycastFilter
    {
        [SerializeField]
        private RectTransform m_ClipRect;

        private Transform m_Target;
        private UIClipCommand m_Command;

        protected override void OnPanelOpen(params object[] args)
        {
            m_Target = args[0] as Transform;
            m_Command = args[1] as UIClipCommand;
            Update();
        }

        public bool IsRaycastLocationValid(Vector2 sp, Camera eventCamera)
        {
            return !m_Command.IsTouchPass(sp);
        }

        private void Update()
        {
            if (m_Target == null)
            {
                return;
            }
            m_ClipRect.position = m_Target.position;
        }
    }
}
