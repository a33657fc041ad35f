/*
 * UI clip guide step for dragging a ship. After a delay it moves the target from a container onto
 * the ShipMergeBtn inside it, and it passes the release to that button with argument 2.
 */
using Ixberex;
using UnityEngine;

namespace SydaTia.Game
{
    public class ShipDragInworldUICommand : UIClipCommand
    {
        protected override void OnStart()
        {
            base.OnStart();
            // The retarget runs in a delayed call, so m_TargetButton can still be the container
            // just after the step starts.
            WorldController.S.GetComponent<MonoBehaviour>().CallWithDelay(() => {
                if (m_TargetButton.GetComponent<ShipMergeBtnContainer>() != null)
                {
                    m_TargetButton = GetNodeFinder.FindNode(false).GetComponent<ShipMergeBtnContainer>().ShipMergeBtn.transform;
                }
            });
        }

        protected override void OnClickUpOnTarget()
        {
            if (m_TargetButton.GetComponent<ShipMergeBtn>() != null)
            {
                m_TargetButton.GetComponent<ShipMergeBtn>().HandleTouchUp(Input.mousePosition, 2);
            }           
        }

        protected override bool CheckIsTouchInTarget()
        {
            // Once pressed, every touch counts as inside the target, wherever the pointer moves.
            if (HasDown)
            {
                return true;
            }

            return base.CheckIsTouchInTarget();
        }
    }
}
