/*
 * Overlay shown while fighting a sea monster. It plays a monster animation, runs a per-second
 * countdown that turns to the warning colour for the last five seconds, and places a monster icon
 * over the monster's screen position. OnPanelOpen starts all three. The countdown timer id is
 * shared between ResetCountDown, which replaces any running timer, and the close paths, which
 * cancel it.
 */
using Ixberex;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;


namespace SydaTia.Game
{
    public class FightSeaMonsterPanel : AbstractPanel
    {
        [SerializeField]
        private PlaySeaMonsterAnim m_PlaySeaMonsterAnim;
        [SerializeField]
        private Canvas m_Canvas;
        [SerializeField]
        private RectTransform m_MonsterIcon;
        [SerializeField]
        private Text m_TxtCountDown;


        private int TimeItemId = -1;
        private int m_CountDownMaxSum = 0;
        private float m_CountDownTimeInterval = 1;
        private Color colorCommon = new Color(0.557f, 0.949f, 0.5451f, 1.0f);
        private Color colorWarn = new Color(0.968f, 0.2f, 0.149f, 1.0f);
        private bool IsCountDownWarn;

        protected override void OnUIInit()
        {
            IsCountDownWarn = false;
            m_TxtCountDown.color = colorCommon;
        }
        
        protected override void OnPanelOpen(params  object[] args)
        {
            // A wrong argument count is only logged. The casts below still expect args[0] to be a
            // boxed byte animation type, args[1] a bool loop flag and args[2] an int number of
            // seconds.
            if (args.Length != 3)
            {
                Log.e("args.Length = " + args.Length);
            }
            AnimType type = (AnimType)(byte)args[0];
            bool isLoop = (bool)args[1];
            ResetCountDown((int)args[2]);

            StartCoroutine(IEPlayAnimByType(type, isLoop));
            // The icon is hidden at once and made visible 0.2 seconds later by SetMonsterIconPos.
            m_MonsterIcon.GetComponent<CanvasRenderer>().SetAlpha(0f);
            this.CallWithDelay(() =>
            {
                SetMonsterIconPos();
            }, 0.2f);

        }

        public void PlayAnimByAnimType(byte type,bool isLoop)
        {
            m_PlaySeaMonsterAnim.PlayAnimByType((AnimType)type,isLoop);
        }

        /// <summary>
        /// 为了等三个动画初始化完成，否则动画无法播
        /// </summary>
        /// <param name="type"></param>
        /// <param name="isLoop"></param>
        /// <returns></returns>
        private IEnumerator IEPlayAnimByType(AnimType type, bool isLoop)
        {
            yield return new WaitForEndOfFrame();
            m_PlaySeaMonsterAnim.PlayAnimByType(type, isLoop);
        }

        public void ResetCountDown(int sum)
        {
            // Cancelling first keeps only one countdown timer alive when the count restarts.
            if (TimeItemId !=-1)
            {
                TMonoSingleton<Timer>.S.Cancel(TimeItemId);
            }

            m_CountDownMaxSum = sum;
            SetCountDownShow(m_CountDownMaxSum);

            // Each tick passes its count to CallBackCountDown, which subtracts it from the total.
            // With a sum of 10, the third tick shows 7.
            TimeItemId =TMonoSingleton<Timer>.S.Post2Scale(CallBackCountDown,m_CountDownTimeInterval, m_CountDownMaxSum);
        }


        public void SetCountDownShow( int countDownSum)
        {
            // The warning state covers 5 and below, so a count starting at 10 switches colour when
            // it shows 5.
            SetTxtColorValueByTime(countDownSum <= 5);
            m_TxtCountDown.text = TSingleton<DigitMgr>.S.GetCountDownBySum(countDownSum);
        }


        private void SetTxtColorValueByTime(bool isWarn)
        {
            // The colour is reassigned only when the warning state flips.
            if (IsCountDownWarn != isWarn)
            {
                IsCountDownWarn = isWarn;
                m_TxtCountDown.color = IsCountDownWarn ? colorWarn : colorCommon;
            }
        }

        public void CloseSelfPanel()
        {
            // Stops the countdown before closing, so no further tick updates the closed panel.
            TMonoSingleton<Timer>.S.Cancel(TimeItemId);
            base.CloseSelfPanel();
        }

        private void CallBackCountDown(int times)
        {
            SetCountDownShow(m_CountDownMaxSum - times);
        }


        protected override void OnOpen()
        {
        }

        protected override void OnClose()
        {
            TMonoSingleton<Timer>.S.Cancel(TimeItemId);
        }

        protected override void BeforeDestroy()
        {

        }

        /// <summary>
        /// 設置monster图标的位置
        /// </summary>
        private void SetMonsterIconPos()
        {
            // The icon is made visible before the monster lookup. When no monster exists, it stays
            // visible at its current position.
            m_MonsterIcon.GetComponent<CanvasRenderer>().SetAlpha(1f);
            Vector2 anchoredPosition;
            MonsterController monster = FindObjectOfType<MonsterController>();

            if (monster == null)
            {
                Log.w("===monster is null===");
                return;
            }
            Transform monsterTrans = monster.transform;

            // Projects the monster's world position to screen pixels with the main camera, then
            // into the canvas rectangle's local space with the canvas camera. The result is used
            // as the icon's anchored position.
            RectTransformUtility.ScreenPointToLocalPointInRectangle(
                m_Canvas.transform as RectTransform, 
                Camera.main.WorldToScreenPoint(monsterTrans.position), 
                m_Canvas.worldCamera,  
                out anchoredPosition);

            m_MonsterIcon.anchoredPosition3D = anchoredPosition;
        }
    }
}
