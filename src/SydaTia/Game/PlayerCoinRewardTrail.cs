/*
 * Animates a pooled UI icon that flies from where a gold or diamond reward happened to the
 * matching counter on the top UI panel, then credits the reward. SetAcPos sets the reward type and
 * turns an anchored position into a world position before handing off to SetPro. SetPro reparents
 * the icon, resets its transform and starts a DOTween move. When the tween completes,
 * ExpEffMoveEnd sends the add-gold or add-diamond event and returns the object to UILoader. The
 * reward type and amount are kept in fields between these calls.
 */
using DG.Tweening;
using Ixberex;
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;

namespace SydaTia.Game
{
    /// <summary>
    /// 人物金币奖励（经验、钻石）获取特效
    /// </summary>
    public class PlayerCoinRewardTrail : MonoBehaviour
    {
        #region 配置
        /// <summary>
        /// Chooses both the flight target and the event sent on arrival.
        /// </summary>
        public enum RewardType
        {
            Diamond,
            Gold
        }

        
        /// <summary>
        /// 物品飞行时间
        /// </summary>
        public static float m_ExpEffMoveTime = 0.5f;

        /// <summary>
        /// 偏移大小
        /// </summary>
        private Vector3 MoveSelfOffset = Vector3.zero;

        /// <summary>
        /// Z轴运动最大长度
        /// </summary>
        private float OffsetLength = 0.01f;
        
        /// <summary>
        /// SetPro never changes this, so a direct SetPro call uses Gold, or whatever type an
        /// earlier SetAcPos left on this instance.
        /// </summary>
        private RewardType m_RewardType = RewardType.Gold;
        #endregion
        #region 私有变量

        private RectTransform m_trsRectSelf;
        private long m_AddCoinValue;
        //发生位置
        private Vector3 m_Pos;
        #endregion


        #region 初始化

        private void Awake()
        {
            if (this.m_trsRectSelf == null)
            {
                Init();
            }
        }

        private void Init()
        {
            m_trsRectSelf = this.transform.GetComponent<RectTransform>();
        }
        #endregion


        /// <summary>
        /// Pos is a world position; the icon is reset to unit scale and no rotation, so leftovers
        /// from pooling or reparenting do not show.
        /// </summary>
        public void SetPro(long coinValue, Vector3 Pos)
        {
            if (this.m_trsRectSelf == null)
            {
                Init();
            }

            this.m_AddCoinValue = coinValue;
            this.m_Pos = Pos;
            this.m_trsRectSelf.SetParent(TSingleton<TopUIPanelMgr>.S.GetTopUIPanel().transform);
            this.m_trsRectSelf.localScale = Vector3.one;
            this.m_trsRectSelf.localEulerAngles = Vector3.zero;
            this.m_trsRectSelf.position = m_Pos;
            
            // The amount is credited only when the tween completes, so the counter rises as the
            // icon lands.
            m_trsRectSelf.DOMove(GetTargetPos(), m_ExpEffMoveTime).
                OnComplete(() => { ExpEffMoveEnd(); });
        }

        private Vector3 GetTargetPos()
        {
            if (m_RewardType == RewardType.Gold)
                return TSingleton<TopUIPanelMgr>.S.GetTopUIPanel().GetCoinAddEffEndPos();
            else
                return TSingleton<TopUIPanelMgr>.S.GetTopUIPanel().GetDiamondAddEffEndPos();
        }
        public void SetAcPos(long coinValue, Vector3 Pos,RewardType type)
        {
            this.m_RewardType = type;
            
            if (this.m_trsRectSelf == null)
            {
                Init();
            }
            this.m_trsRectSelf.SetParent(TSingleton<TopUIPanelMgr>.S.GetTopUIPanel().transform);
            // Pos is read in the top panel's local anchored space, and the world position that
            // results is where SetPro starts the flight.
            this.m_trsRectSelf.anchoredPosition3D = Pos;
            
            SetPro(coinValue, this.m_trsRectSelf.position);
        }


        /// <summary>
        /// Moves along a bowed path: linear from start to target, plus a sideways push along the
        /// perpendicular to the travel direction that peaks halfway and vanishes at both ends.
        /// </summary>
        private IEnumerator IESelfMove(Vector3 targetPos)
        {
            float ieInitTime = TMonoSingleton<Timer>.S.currentScaleTime;
            float lerpValue = 0;

            //Z轴移动方向
            Vector3 normalDir = (targetPos - m_Pos).normalized;
            normalDir = new Vector3(normalDir.y, -normalDir.x, 0);

            var waitForEndOfFrame = new WaitForEndOfFrame();
            yield return waitForEndOfFrame;
            while (TMonoSingleton<Timer>.S.currentScaleTime - ieInitTime < m_ExpEffMoveTime)
            {
                lerpValue = Mathf.Clamp01((TMonoSingleton<Timer>.S.currentScaleTime - ieInitTime) / m_ExpEffMoveTime);
                Vector3 curPos = Vector3.Lerp(m_Pos, targetPos, lerpValue);
                //z轴偏移计算（距离始点和终点越远偏移量越少）
                float tempValue = Mathf.Abs(Mathf.Abs(0.5f - lerpValue) * 2.0f);
                // At t=0.5, tempValue is 0 and the push is the full 0.5*OffsetLength; at t=0.25,
                // tempValue is 0.5, giving 75% of it; at 0 or 1 it is zero.
                curPos = curPos + normalDir * 0.5f * OffsetLength * (1f - Mathf.Pow(tempValue, 2.0f));
                this.m_trsRectSelf.position = curPos;
                yield return waitForEndOfFrame;
            }


            this.m_trsRectSelf.position = targetPos;
            yield return waitForEndOfFrame;
            ExpEffMoveEnd();
        }

        private void ExpEffMoveEnd()
        {
            // For diamonds the amount is cast from long to int before sending, while gold keeps
            // the long value.
            if (m_RewardType == RewardType.Gold)
                GameDataMgr.S.SendEvent(EventID.OnAddGoldCount, m_AddCoinValue);
            else
                GameDataMgr.S.SendEvent(EventID.OnAddDiamondCount, (int)m_AddCoinValue);
            
            TSingleton<UILoader>.S.RecycleObj(m_trsRectSelf.gameObject);
        }
    }
}
