/*
 * Animates a pooled UI icon that flies from where experience was earned to the experience display
 * on the top UI panel, then credits the experience. SetAcPos turns an anchored position into a
 * world position and calls SetPro, which reparents and resets the icon and starts the IESelfMove
 * coroutine. The coroutine moves the icon along a bowed path for m_ExpEffMoveTime seconds of
 * Timer's scaled time and then snaps it to the target. It then calls ExpEffMoveEnd, which sends
 * the add-experience event and recycles the object through UILoader.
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
    /// 人物经验获取物体特效
    /// </summary>
    public class PlayerRewardTrail : MonoBehaviour
    {
        #region 配置

        /// <summary>
        /// 物品飞行时间
        /// </summary>
        public static float m_ExpEffMoveTime = 0.7f;

        /// <summary>
        /// 偏移大小
        /// </summary>
        private Vector3 MoveSelfOffset = Vector3.zero;

        /// <summary>
        /// Z轴运动最大长度
        /// </summary>
        private float OffsetLength = 2.0f;
        #endregion
        #region 私有变量

        private RectTransform m_trsRectSelf;
        private int m_AddExpValue;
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
        /// Pos is a Vector2, so any z of a Vector3 passed in, such as the world position from
        /// SetAcPos, is dropped and the flight starts at z 0.
        /// </summary>
        public void SetPro(int expValue, Vector2 Pos)
        {
            if (this.m_trsRectSelf == null)
            {
                Init();
            }

            this.m_AddExpValue = expValue;
            this.m_Pos = Pos;
            this.m_trsRectSelf.SetParent(TSingleton<TopUIPanelMgr>.S.GetTopUIPanel().transform);
            this.m_trsRectSelf.localScale = Vector3.one;
            this.m_trsRectSelf.localEulerAngles = Vector3.zero;
            this.m_trsRectSelf.position = m_Pos;
            // The target is read once here, so the icon does not follow the display if it moves
            // during the flight.
            StartCoroutine(IESelfMove(TSingleton<TopUIPanelMgr>.S.GetTopUIPanel().GetExpEffEndPos()));
        }

        public void SetAcPos(int expValue, Vector3 Pos)
        {

            if (this.m_trsRectSelf == null)
            {
                Init();
            }
            this.m_trsRectSelf.SetParent(TSingleton<TopUIPanelMgr>.S.GetTopUIPanel().transform);
            this.m_trsRectSelf.anchoredPosition3D = Pos;
            
            SetPro(expValue, this.m_trsRectSelf.position);
        }


        /// <summary>
        /// First waits one frame, then loops until 0.7 s of Timer's scaled time have passed; a
        /// slowed Timer therefore stretches the flight.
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
                // With OffsetLength 2, the sideways push peaks at 1 world unit halfway, falls to
                // 0.75 at a quarter, and is zero at either end.
                curPos = curPos + normalDir * 0.5f * OffsetLength * (1f - Mathf.Pow(tempValue, 2.0f));
                this.m_trsRectSelf.position = curPos;
                yield return waitForEndOfFrame;
            }


            // The loop exits before lerpValue reaches 1, so this snap puts the icon exactly on the
            // target.
            this.m_trsRectSelf.position = targetPos;
            yield return waitForEndOfFrame;
            ExpEffMoveEnd();
        }

        private void ExpEffMoveEnd()
        {
            // The experience is credited only after arrival plus one more frame, just before the
            // object is returned to the pool.
            GameDataMgr.S.SendEvent(EventID.OnAddExp, m_AddExpValue);
            TSingleton<UILoader>.S.RecycleObj(m_trsRectSelf.gameObject);
        }
    }
}
