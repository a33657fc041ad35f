using UnityEngine;

namespace Ixberex
{
    /// <summary>
    /// The guide's clip: a mask over the UI with its opening kept over the target node.
    /// Open args: the target Transform.
    /// </summary>
    public class UIClipPanel : AbstractPanel
    {
        [SerializeField]
        private RectTransform m_ClipRect;

        private Transform m_Target;

        protected override void OnPanelOpen(params object[] args)
        {
            m_Target = args[0] as Transform;
            Update();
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
