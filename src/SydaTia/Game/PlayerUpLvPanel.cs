/*
 * Level-up popup that fills in the new level and its rewards from TDLevelTable, places the reward
 * icons by how many rewards are non-zero, and plays a timed reveal. OnPanelOpen reads the
 * arguments and calls SetPanelInfo to set texts, visibility, positions and zero scales. It then
 * starts a chain of coroutines that reveals the skeleton animation, then the title and level, the
 * intro and the rewards, and last the button through tween callbacks. Background music is paused
 * for the level-up sound and resumed from that sound's completion callback.
 */
using DG.Tweening;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using Ixberex;

namespace SydaTia.Game
{
    public class PlayerUpLvPanel : AbstractPanel
    {
        RectTransform m_RectTrsSelf;

        [SerializeField]
        PlaySkeletonAnim m_PlaySkeletonAnim;
        [SerializeField]
        RectTransform m_RectTrsTitle;
        [SerializeField]
        RectTransform m_RectTrsLevel;
        [SerializeField]
        RectTransform m_RectTrsInTro;
        [SerializeField]
        RectTransform m_RTrsGold;
        [SerializeField]
        RectTransform m_RTrsDiamond;
        [SerializeField]
        RectTransform m_RTrsShipCione;
        [SerializeField]
        RectTransform m_RTrsDrawBtn;
        [SerializeField]
        Button m_BtnFx;
        [SerializeField]
        Text m_TxtGoldAddSum;
        [SerializeField]
        Text m_TxtDiamondAddSum;
        [SerializeField]
        Text m_TxtShipCioneAddSum;
        [SerializeField]
        Text m_TxtLevel;

        int m_NewPlayerLevel = -1;
        bool m_IsLevelUp;
        TDLevel m_TDLevel;
        int m_ActiveSum;
        /// <summary>
        /// Scale keyframes for each pop. Index 0 is the start, and each step tweens to the next
        /// entry, so an element overshoots to 1.3 and settles at 1.1 in two steps of
        /// m_PanelScaleTimeIntervel.
        /// </summary>
        readonly float[] m_PanelScaleChange = new float[] { 0f, 1.3f, 1.1f };
        /// <summary>
        /// This array holds the same values as m_PanelScaleChange, so the reward pop looks the same
        /// whatever m_ActiveSum is.
        /// </summary>
        readonly float[] m_PanelUpDataScaleChange = new float[] { 0f, 1.3f, 1.1f };  //数据更新UI大小变化尺寸数组
        /// <summary>
        /// Step counter shared across the DrawBtnScaleChange tween callbacks; SetDrawBtnScaleChange
        /// resets it.
        /// </summary>
        int m_ScaleChangeTimes;
        float m_PanelScaleTimeIntervel = 0.2f; //变化时间
        /// <summary>
        /// X offsets for the reward icons: the outer pair is used for three rewards, the inner pair
        /// for two and the centre for one.
        /// </summary>
        readonly int[] m_RectPos = new int[] { -230, -170, 0, 170, 230 };

        protected override void OnUIInit()
        {
            m_RectTrsSelf = GetComponent<RectTransform>();
            base.OnUIInit();
            RegisterEvent();
        }

        protected override void OnPanelOpen(params object[] args)
        {
            // Stopping coroutines first ends any reveal chain left from an earlier open, since
            // every step is started by name on this component. Running tweens are not stopped
            // here, but each step calls DOKill before it tweens again.
            StopAllCoroutines();
            // args[0] must be a boxed int level, or this line throws.
            m_NewPlayerLevel = (int)args[0];
            // args[1] false: the top bar's level button shows the level, whose rewards were paid
            // at the level-up.
            m_IsLevelUp = args.Length < 2 || (bool)args[1];
            //设置 属性
            SetPanelInfo();
            //播放动画
            StartCoroutine("IEPlayAnim");

            TSingleton<MusicMgr>.S.PauseBgMusic();
            TMonoSingleton<AudioMgr>.S.PlaySound(TDConstTable.QueryString(ConstType.SOUND_PLAYERLEVELUP), false, (int obj) =>
            {
                TSingleton<MusicMgr>.S.ResumeBgMusic();
            });
        }

        void SetPanelInfo()
        {
            m_TxtLevel.text = m_NewPlayerLevel.ToString();

            m_TDLevel = TDLevelTable.GetData(m_NewPlayerLevel);

            int showDigitSum = TSingleton<DigitMgr>.S.GetShowDigitSum(m_TDLevel.goldReward);
            // Gold is shown shortened: DigitMgr gives a leading number and a suffix chosen from
            // the reward's digit count. The text is a plus sign, then the number with group
            // separators, then the suffix.
            m_TxtGoldAddSum.text = string.Format("{0}{1:N0}{2}", "+", showDigitSum, TSingleton<DigitMgr>.S.GetShowDigitSignByLength(m_TDLevel.goldReward.ToString().Length));

            string diamondReward = m_TDLevel.diamondReward;
            m_TxtDiamondAddSum.text = "+" + diamondReward;

            int shipLimitReward = m_TDLevel.shipLimitReward;
            m_TxtShipCioneAddSum.text = "+" + shipLimitReward;

            SetActiveAndPos();
            SetInitScaleIsZero();
        }

        void SetActiveAndPos()
        {
            m_ActiveSum = 0;
            if (m_TDLevel.goldReward > 0)
            {
                m_ActiveSum++;
                m_RTrsGold.gameObject.SetActive(true);
            }
            else
            {
                m_RTrsGold.gameObject.SetActive(false);
            }

            // diamondReward is stored as text and must parse as an integer, both here and in
            // CloseSelfBtn, or int.Parse throws FormatException.
            if (int.Parse(m_TDLevel.diamondReward) > 0)
            {
                m_ActiveSum++;
                m_RTrsDiamond.gameObject.SetActive(true);
            }
            else
            {
                m_RTrsDiamond.gameObject.SetActive(false);
            }


            if (m_TDLevel.shipLimitReward > 0)
            {
                m_ActiveSum++;
                m_RTrsShipCione.gameObject.SetActive(true);
            }
            else
            {
                m_RTrsShipCione.gameObject.SetActive(false);
            }

            // With three rewards, gold, ship and diamond sit at -230, 0 and 230. With two, the
            // shown pair takes -170 and 170: gold goes left, diamond goes right, and ship goes
            // right of gold or left of diamond. With one reward or none, every icon sits at 0.
            m_RTrsGold.localPosition = new Vector3(m_ActiveSum == 3 ? m_RectPos[0] : m_ActiveSum == 2 ? m_RectPos[1] : m_RectPos[2], 0, 0);
            m_RTrsDiamond.localPosition = new Vector3(m_ActiveSum == 3 ? m_RectPos[4] : m_ActiveSum == 2 ? m_RectPos[3] : m_RectPos[2], 0, 0);
            m_RTrsShipCione.localPosition = new Vector3(m_ActiveSum != 2 ? m_RectPos[2] : m_RTrsGold.gameObject.activeSelf ? m_RectPos[3] : m_RectPos[1], 0, 0);
        }

        /// <summary>
        /// Every element starts at zero scale so that nothing shows before its own step of the
        /// reveal.
        /// </summary>
        void SetInitScaleIsZero()
        {
            m_RectTrsTitle.localScale = Vector3.zero;
            m_RectTrsLevel.localScale = Vector3.zero;
            m_RectTrsInTro.localScale = Vector3.zero;
            m_RTrsGold.localScale = Vector3.zero;
            m_RTrsDiamond.localScale = Vector3.zero;
            m_RTrsShipCione.localScale = Vector3.zero;
            m_RTrsDrawBtn.localScale = Vector3.zero;
        }

        IEnumerator IEPlayAnim()
        {
            float showUiTime = 0.5f;
            // Anim1 plays once. After 0.5 s the UI reveal starts alongside it, and Anim2 loops
            // from 1.233 s after the start, because the second wait is 1.233 minus the first.
            m_PlaySkeletonAnim.PlayAnimByType(AnimType.Anim1, false);
            yield return new WaitForSeconds(showUiTime);

            //开始弹出UI界面
            StartCoroutine("IEOpenUIShow");
            yield return new WaitForSeconds((1233f * 0.001f) - showUiTime);
            m_PlaySkeletonAnim.PlayAnimByType(AnimType.Anim2, true);
        }

        IEnumerator IEOpenUIShow()
        {
            WaitForSeconds m_WaitForSeconds = new WaitForSeconds(m_PanelScaleTimeIntervel);
            int scaleChangeTimes = 0;

            m_RectTrsTitle.DOKill();
            m_RectTrsLevel.DOKill();

            m_RectTrsTitle.localScale = Vector3.zero;
            m_RectTrsLevel.localScale = Vector3.zero;

            // The loop runs Length - 1 steps, here two: scale to 1.3, wait 0.2 s, scale to 1.1,
            // wait 0.2 s. The intro therefore starts about 0.4 s after this step begins.
            while (scaleChangeTimes < m_PanelScaleChange.Length - 1)
            {
                m_RectTrsTitle.DOKill();
                m_RectTrsLevel.DOKill();

                scaleChangeTimes++;
                m_RectTrsTitle.DOScale(m_PanelScaleChange[scaleChangeTimes], m_PanelScaleTimeIntervel);
                m_RectTrsLevel.DOScale(m_PanelScaleChange[scaleChangeTimes], m_PanelScaleTimeIntervel);
                yield return m_WaitForSeconds;
            }

            //播放InTroScaleChange
            StartCoroutine("IEPlayInTroScaleChange");
        }

        IEnumerator IEPlayInTroScaleChange()
        {
            WaitForSeconds m_WaitForSeconds = new WaitForSeconds(m_PanelScaleTimeIntervel);
            int scaleChangeTimes = 0;

            m_RectTrsInTro.DOKill();
            m_RectTrsInTro.localScale = Vector3.zero;
            while (scaleChangeTimes < m_PanelScaleChange.Length - 1)
            {
                m_RectTrsInTro.DOKill();

                scaleChangeTimes++;
                m_RectTrsInTro.DOScale(m_PanelScaleChange[scaleChangeTimes], m_PanelScaleTimeIntervel);
                yield return m_WaitForSeconds;
            }
            StartCoroutine("IEPlayUpDataShowScaleChange");
        }

        IEnumerator IEPlayUpDataShowScaleChange()
        {
            WaitForSeconds m_WaitForSeconds = new WaitForSeconds(m_PanelScaleTimeIntervel);
            int scaleChangeTimes = 0;

            m_RTrsDiamond.DOKill();
            m_RTrsShipCione.DOKill();
            m_RTrsGold.DOKill();

            m_RTrsDiamond.localScale = Vector3.zero;
            m_RTrsShipCione.localScale = Vector3.zero;
            m_RTrsGold.localScale = Vector3.zero;
            float[] panelScaleChange = m_ActiveSum == 3 ? m_PanelScaleChange : m_PanelUpDataScaleChange;
            while (scaleChangeTimes < panelScaleChange.Length - 1)
            {
                m_RTrsDiamond.DOKill();
                m_RTrsShipCione.DOKill();
                m_RTrsGold.DOKill();

                scaleChangeTimes++;
                m_RTrsDiamond.DOScale(panelScaleChange[scaleChangeTimes], m_PanelScaleTimeIntervel);
                m_RTrsShipCione.DOScale(panelScaleChange[scaleChangeTimes], m_PanelScaleTimeIntervel);
                m_RTrsGold.DOScale(panelScaleChange[scaleChangeTimes], m_PanelScaleTimeIntervel);
                yield return m_WaitForSeconds;
            }
            SetDrawBtnScaleChange();
        }

        void SetDrawBtnScaleChange()
        {
            m_ScaleChangeTimes = 0;
            m_RTrsDrawBtn.DOKill();
            m_RTrsDrawBtn.localScale = Vector3.zero;
            DrawBtnScaleChange();
        }
        void DrawBtnScaleChange()
        {
            m_ScaleChangeTimes++;
            // The button steps chain through OnComplete rather than a coroutine. Each finished
            // tween calls this method again until m_ScaleChangeTimes reaches the last keyframe, so
            // a tween killed without completing ends the chain.
            m_RTrsDrawBtn.DOScale(m_PanelScaleChange[m_ScaleChangeTimes], m_PanelScaleTimeIntervel).OnComplete(() =>
            {
                if (m_ScaleChangeTimes < m_PanelScaleChange.Length - 1)
                {
                    DrawBtnScaleChange();
                }
                else
                {
                    Log.i("   结束   ！！！   结束！！！  结束！！！ ");
                }
            });
        }

        void RegisterEvent()
        {
            // The handler is added once at UI init and removed in BeforeDestroy, so it is not
            // added again on each open.
            m_BtnFx.onClick.AddListener(CloseSelfBtn);
        }

        /// <summary>
        /// Rewards of a level-up are paid only when the player closes the panel, using the level
        /// data loaded at open.
        /// </summary>
        void CloseSelfBtn()
        {
            //播放按钮点击声效
            TMonoSingleton<AudioMgr>.S.PlaySound(TDConstTable.QueryString(ConstType.SOUND_BUTTONCLICK), false, null);
            //== 升级推送完成派发消息 
            TMonoSingleton<ShipInUseMgr>.S.DealWithBoatSumRetio();
            // When m_IsLevelUp is false, only DealWithBoatSumRetio runs. Otherwise gold is sent as
            // a long and diamonds as the parsed int, each in its own event.
            if (m_IsLevelUp)
            {
                TSingleton<EventSystem>.S.Send(EventID.OnAddGoldCount, (long)m_TDLevel.goldReward);
                TSingleton<EventSystem>.S.Send(EventID.OnAddDiamondCount, int.Parse(m_TDLevel.diamondReward));
            }
            CloseSelfPanel();
        }

        void UnregisterEvent()
        {
            m_BtnFx.onClick.RemoveAllListeners();
        }


        protected override void BeforeDestroy()
        {
            base.BeforeDestroy();
            UnregisterEvent();
        }
    }
}
