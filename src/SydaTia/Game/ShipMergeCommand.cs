/*
 * Guide step for merging ships. Like the drag step, it retargets onto the ShipMergeBtn after a
 * delay and passes the release to it, here with argument 1. It finishes when IsFinishStep is set.
 * Once pressed, only objects under the container at index 1 count as hits; before the press, the
 * base check applies.
 */
using Ixberex;
using UnityEngine;

namespace SydaTia.Game
{
    public class ShipMergeCommand : UIClipCommand
    {
        private Transform m_TrsShipMergeContainer;

        private float m_FloatRatio = 0.5f;

        protected override void OnStart()
        {
            base.OnStart();
            WorldController.S.GetComponent<MonoBehaviour>().CallWithDelay(() => {
                if (m_TargetButton.GetComponent<ShipMergeBtnContainer>() != null)
                {
                    m_TargetButton = GetNodeFinder.FindNode(false).GetComponent<ShipMergeBtnContainer>().ShipMergeBtn.transform;
                }
            });
            // This is the container at index 1 from ShipMergeBtnContainerMgr, which
            // IsHitWhiteObject checks hit transforms against once a press has begun.
            m_TrsShipMergeContainer = TMonoSingleton<ShipMergeBtnContainerMgr>.S.GetContainerTrsByIndex(1);
        }

        protected override void OnClickUpOnTarget()
        {
            if (m_TargetButton.GetComponent<ShipMergeBtn>() != null)
            {
                m_TargetButton.GetComponent<ShipMergeBtn>().HandleTouchUp(Input.mousePosition, 1);
            }

            //整合完成 引导结束
            if (IsFinishStep)
            {
                FinishStep();
            }
        }

        protected override bool IsHitWhiteObject(Transform tr)
        {
            // After a press, any transform outside this container returns false, overriding the
            // base check.
            if (HasDown)
            {
                if (tr.IsChildOf(m_TrsShipMergeContainer))
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }

            var result = base.IsHitWhiteObject(tr);
            return result;
        }
    }
}
