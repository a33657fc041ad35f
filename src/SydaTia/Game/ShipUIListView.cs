/*
 * Horizontal or vertical list for the ship strip that sizes its content to the entry count. It
 * shows a MoreShipBtn once there are more than five entries. DataChange switches the button and
 * recomputes the scroll boundary; ScrollValueChanged then sets the button's image alpha by which
 * side of that boundary the horizontal position is on. GetMaxShowItemNum and GetStartIndex tell
 * the base list which cells to render.
 */
using UnityEngine;
using UnityEngine.UI;
using Ixberex;

namespace SydaTia.Game
{   
    public class ShipUIListView : USimpleListView
    {
        private const float SHOW_MAXSUM_INSCROLL = 5.0f;
        [SerializeField]
        private MoreShipBtn m_MoreShipBtn;

        /// <summary>
        /// Normalized horizontal position past which the button's alpha is set; stays 1 until more
        /// than five entries are shown.
        /// </summary>
        private float m_BoundaryValue = 1.0f;



        /// <summary>
        /// Spacing counts only between items: width 100, spacing 10 and 3 items give 320, and no
        /// items give 0. The other axis keeps the scroll rect's size.
        /// </summary>
        public override Vector2 GetContentSize()
        {
           Vector2 size = scrollRectSize;
            Vector2 itemSize = GetItemSize(0);
            int len = lstCount;
            switch (layout)
            {
                case Layout.Horizontal:
                    size.x = itemSize.x * len + spacing.x * (len > 0 ? len - 1 : len);                   
                    break;
                case Layout.Vertical:
                    size.y = itemSize.y * len + spacing.y * (len > 0 ? len - 1 : len);
                    break;
            }
            return size;
        }



        #region 界面处理

        public override void Init()
        {
            base.Init();
            m_ScrollRect.onValueChanged.AddListener(ScrollValueChanged);
        }

        public void DataChange(int _DataShowMaxSum)
        {

            if (_DataShowMaxSum > SHOW_MAXSUM_INSCROLL)
            {
                SetMoreShipBtnActive(true);
                CalcuBoundaryValue(_DataShowMaxSum);
            }
            else
            {
                SetMoreShipBtnActive(false);
            }
        }
        private void SetMoreShipBtnActive(bool _isShow)
        {
            if (m_MoreShipBtn.gameObject.activeSelf != _isShow)
            {
                m_MoreShipBtn.gameObject.SetActive(_isShow);
            }
        }


        public void ScrollValueChanged(Vector2 pos)
        {
            if (GetDataCount() > SHOW_MAXSUM_INSCROLL)
            {
                if (pos.x > m_BoundaryValue)//左边界
                {
                    m_MoreShipBtn.SetSelfImgAlpha(true);
                }
                else
                {
                    m_MoreShipBtn.SetSelfImgAlpha(false);
                }
            }
        }





        /// <summary>
        /// Float division, because the constant is a float: 7 ships give 0.5 * 1/2 = 0.25 and a
        /// boundary of 0.75. More ships move the boundary closer to 1.
        /// </summary>
        private void CalcuBoundaryValue(int _MaxDataSum)
        {
            if (_MaxDataSum <= SHOW_MAXSUM_INSCROLL)
            {
                Log.e("_MaxDataSum =" + _MaxDataSum + "   SHOW_MAXSUM_INSCROLL= " + SHOW_MAXSUM_INSCROLL);
                return;
            }
            float absoluteRetio = 0.5f*(1/(_MaxDataSum-SHOW_MAXSUM_INSCROLL));
            m_BoundaryValue = 1-absoluteRetio;

        }




        #endregion





        #region 移动界面
        public void ScrollMove2End()
        {
            MoveToTarget(1);
        }
        #endregion



        #region 移动界面
        public override int GetMaxShowItemNum()
        {
            int num = 0;
            switch (layout)
            {
                case Layout.Horizontal:
                    // One more than the cells that fit: a 500-wide view with 100-wide items and
                    // spacing 10 gives ceil(4.55) + 1 = 6.
                    num = (int)Mathf.Ceil(scrollRectSize.x / (GetItemSize(0).x + spacing.x)) + 1;                    
                    break;
                case Layout.Vertical:
                    num = (int)Mathf.Ceil(scrollRectSize.y / (GetItemSize(0).y + spacing.y)) + 1;             
                    break;
            }
            return num;
        }
        public override int GetStartIndex()
        {
            Vector2 v = content.anchoredPosition;
            // Content moves left as it scrolls, so x is negated: x = -230 with a 110 step gives
            // start 2.
            v.x *= -1;
            int start = 0;
            switch (layout)
            {
                case Layout.Vertical:
                    start = (int)(v.y / (GetItemSize(0).y + spacing.y));
                    break;
                case Layout.Horizontal:
                    start = (int)(v.x / (GetItemSize(0).x + spacing.x));
                    break;
            }

            start = start < 0 ? 0 : start;

            // An index past the end of the list falls back to 0, as a negative one does.
            start = start >= lstCount ? 0 : start;
            return start;
        }
        #endregion

        
    }
}
