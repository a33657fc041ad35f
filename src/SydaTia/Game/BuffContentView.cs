/*
 * Shows two buff indicators: a ship speed boost countdown and a gold income multiplier. Callers
 * such as GamePanelRightCtrl push values in, and the speed row hides itself once its remaining
 * time runs out.
 */
using Ixberex;
using UnityEngine;
using UnityEngine.UI;

namespace SydaTia.Game
{
    /// <summary>
    /// buff 显示
    /// </summary>
    public class BuffContentView : MonoBehaviour
    {
        [SerializeField]
        private RectTransform m_RectTrsShipSpeed;
        [SerializeField]
        private RectTransform m_RectTrsGoldX2Buff;

        [SerializeField]
        private Text m_TxtShipSpeedCD;
        [SerializeField]
        private Text m_TxtGoldX2Buff;

        private readonly Vector3[] m_V3ShipSpeedCDLocalPos = { new Vector3(9.3f, 0, 0)};
        private readonly Vector3[] m_V3GoldX2BuffLocalPos = { new Vector3(2, -78, 0), new Vector3(9.3f, 0, 0) };
        

        public void SetShipSpeedActive(bool isActive)
        {
            // Acts only on a real change of visibility, so a call every second with the same state
            // does nothing.
            if (m_RectTrsShipSpeed.gameObject.activeSelf != isActive)
            {
                m_RectTrsShipSpeed.gameObject.SetActive(isActive);
                SetShipSpeedLocalPos(m_V3ShipSpeedCDLocalPos[0]);
                SetGoldX2BuffLocalPos(m_V3GoldX2BuffLocalPos[isActive ? 0 : 1]);
            }
        }

        public void SetGoldX2BuffActive(bool isActive)
        {
            if (m_RectTrsGoldX2Buff.gameObject.activeSelf != isActive)
            {
                m_RectTrsGoldX2Buff.gameObject.SetActive(isActive);
            }
        }

        public void SetShipSpeedLocalPos(Vector3 localPos)
        {
        }

        public void SetGoldX2BuffLocalPos(Vector3 localPos)
        {
        }

        public void SetShipSpeedCDShow(int showTime)
        {
            // A time of zero or less hides the row, which is how a finished boost disappears.
            SetShipSpeedActive(showTime > 0);
            m_TxtShipSpeedCD.text = TSingleton<DigitMgr>.S.GetCountDownBySum(showTime);
        }

        public void SetGoldX2BuffShow(float sum)
        {
            // GamePanelRightCtrl passes the full multiplier, the extra income scale plus one, for
            // example 1.5.
            m_TxtGoldX2Buff.text = TSingleton<DigitMgr>.S.GetInComeByFloatValue(sum);
        }
    }
}
