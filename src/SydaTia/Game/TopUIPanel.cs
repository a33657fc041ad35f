/*
 * Drives the top bar that shows the player's level with an experience fill, plus the gold and
 * diamond balances. On open it reads the player data and writes these values directly. After that
 * it reacts to EventSystem events: balances count up in short coroutines, and the experience fill
 * is tweened. At a level-up the fill runs to full, opens the level-up panel, then restarts from
 * empty. The fields m_LastGoldSum, m_LastDiamondSum and m_CurPlayerLevel hold what is on screen
 * and are compared with the live data to choose between snapping and animating.
 */
using DG.Tweening;
using System.Collections;
using Ixberex;
using UnityEngine;
using UnityEngine.UI;

namespace SydaTia.Game
{
    public class TopUIPanel : AbstractPanel
    {
        /// <summary>
        /// The world positions of these two rects are returned as the end points for gold and
        /// diamond gain effects.
        /// </summary>
        [SerializeField] private RectTransform m_RecTrcGoldSpine;
        [SerializeField] private RectTransform m_RecTrcDiamondSpine;

        [SerializeField] private Text m_textLevel;
        [SerializeField] private Text m_textGold;
        [SerializeField] private Text m_textDiamond;

        [SerializeField] public Button m_btnLevel;
        [SerializeField] public Button m_btnGold;
        [SerializeField] public Button m_btnDiamond;
        [SerializeField] public Button m_btnHead;

        [SerializeField] private PlayerHeadIcon m_PlayerHeadIcon;

        /// <summary>
        /// Filled image whose fillAmount, from 0 to 1, shows progress through the level in
        /// m_CurPlayerLevel.
        /// </summary>
        [SerializeField] private Image m_imgLevelProgress;

        /// <summary>
        /// Player data reloaded by every call to GetExpProgress; OnPanelOpen and the level methods
        /// read it only after such a call has run.
        /// </summary>
        private PlayerInfoData m_PlayerInfoData;
        public ParticleSystem m_Exp_won;
        private RectTransform m_RectTrsSelf;
        /// <summary>
        /// Level currently on screen, -1 until OnPanelOpen. While it differs from the data's level,
        /// the fill runs to full and triggers the level-up panel before this value catches up.
        /// </summary>
        private int m_CurPlayerLevel = -1;
        /// <summary>
        /// Diamond count on screen, -1 until the panel opens; it is the start value of the next
        /// count-up and is rewritten every frame while counting.
        /// </summary>
        private int m_LastDiamondSum = -1;

        protected override void OnUIInit()
        {
            // Registers this instance so TopUIPanelMgr.GetTopUIPanel can return it without a panel
            // lookup.
            TopUIPanelMgr.S.SetTopUIPanel(this);

            m_RectTrsSelf = GetComponent<RectTransform>();

            base.OnUIInit();
            // Every handler and button listener added here is removed in BeforeDestroy through
            // UnregisterEvent.
            RegisterEvent();
        }
        /// <summary>
        /// Duration of each half of the pop on the gold and diamond texts: 0.15 up to 1.3 times
        /// size, then 0.15 back.
        /// </summary>
        private float m_GoldSumScaleChangeTime = 0.15f;
        /// <summary>
        /// Gold value on screen; it starts at 0 and is set from the data in OnPanelOpen.
        /// </summary>
        private long m_LastGoldSum = 0;
        /// <summary>
        /// Length of a count-up, measured against Timer.S.currentScaleTime.
        /// </summary>
        private float m_SumChangeTime = 0.2f;

        /// <summary>
        /// Writes the stored values straight to the texts with no animation and sets the baselines
        /// that later events count up from.
        /// </summary>
        protected override void OnPanelOpen(params object[] args)
        {
            //Level
            float progress = GetExpProgress();
            SetLevelProgress(progress);
            // m_PlayerInfoData is only loaded here because GetExpProgress ran above; moving these
            // lines before that call would read a null or stale reference on the first open.
            m_CurPlayerLevel = (int)m_PlayerInfoData.m_Level;
            m_textLevel.text = m_CurPlayerLevel.ToString();


            //Diamond
            m_LastDiamondSum = (int)m_PlayerInfoData.m_DiamondCount;
            // The displayed number and its suffix are computed separately: DigitMgr gives the
            // number, and the suffix is chosen from the digit count of the full value.
            int diamondShowSum = DigitMgr.S.GetShowDigitSum(m_LastDiamondSum);
            string diamondLengthSign = DigitMgr.S.GetShowDigitSignByLength(m_LastDiamondSum.ToString().Length);
            SetDiamondShow(diamondShowSum, diamondLengthSign);

            //Gold
            m_LastGoldSum = m_PlayerInfoData.GetGoldCount();
            // Gold is kept as long, while the diamond count above is cast to int.
            long goldShowSum = DigitMgr.S.GetShowDigitSum(m_LastGoldSum);
            string goldLengthSign = DigitMgr.S.GetShowDigitSignByLength(m_LastGoldSum.ToString().Length);
            SetGoldShow(goldShowSum, goldLengthSign);

            // The head icon is chosen by the unlocked area's m_NewGameIndex and is refreshed again
            // when a new world is unlocked.
            m_PlayerHeadIcon.ShowHeadIcon(GameDataMgr.S.GetAreaUnlockedData().m_NewGameIndex);
        }
        /// <summary>
        /// Returns current experience divided by the experience needed for the current level, so 30
        /// of 120 gives 0.25. Values outside 0 to that maximum are logged as a warning but still
        /// returned unchanged.
        /// </summary>
        private float GetExpProgress()
        {
            m_PlayerInfoData = GameDataMgr.S.GetPlayerInfoData();

            int _CurPlayerExp = (int)m_PlayerInfoData.m_CurExp;
            int _CurLevelMaxExp = m_PlayerInfoData.GetUpgradeExp((int)m_PlayerInfoData.m_Level);
            if (_CurPlayerExp > _CurLevelMaxExp || _CurPlayerExp < 0)
            {
                Log.w("_CurPlayerExp = " + _CurPlayerExp + "   _CurLevelMaxExp =" + _CurLevelMaxExp);
            }
            float progress = (float)_CurPlayerExp / _CurLevelMaxExp;
            return progress;
        }

        #region 基础
        protected override void BeforeDestroy()
        {
            base.BeforeDestroy();
            UnregisterEvent();
        }
        #endregion

        #region 事件

        private void RegisterEvent()
        {
            // All six ids go to the single HandleEvent, which switches on the id; an id registered
            // here with no case there reaches the default branch and is logged as an error.
            EventSystem.S.Register(EventID.OnAddGoldCount, HandleEvent);
            EventSystem.S.Register(EventID.OnAddDiamondCount, HandleEvent);
            EventSystem.S.Register(EventID.OnAddExp, HandleEvent);
            EventSystem.S.Register(EventID.OnCameraZoomOut, HandleEvent);
            EventSystem.S.Register(EventID.OnCameraZoomIn, HandleEvent);
            EventSystem.S.Register(EventID.OnNewWorldUnlocked, HandleEvent);
            m_btnLevel.onClick.AddListener(OnClickLevel);
            m_btnGold.onClick.AddListener(OnClickGold);
            m_btnDiamond.onClick.AddListener(OnClickDiamond);
            m_btnHead.onClick.AddListener(OnClickHead);
        }
        private void UnregisterEvent()
        {
            EventSystem.S.UnRegister(EventID.OnAddGoldCount, HandleEvent);
            EventSystem.S.UnRegister(EventID.OnAddDiamondCount, HandleEvent);
            EventSystem.S.UnRegister(EventID.OnAddExp, HandleEvent);
            EventSystem.S.UnRegister(EventID.OnCameraZoomOut, HandleEvent);
            EventSystem.S.UnRegister(EventID.OnCameraZoomIn, HandleEvent);
            EventSystem.S.UnRegister(EventID.OnNewWorldUnlocked, HandleEvent);
            // RemoveAllListeners clears every listener on these buttons, including any added
            // elsewhere, not only the four added in RegisterEvent.
            m_btnLevel.onClick.RemoveAllListeners();
            m_btnGold.onClick.RemoveAllListeners();
            m_btnDiamond.onClick.RemoveAllListeners();
            m_btnHead.onClick.RemoveAllListeners();
        }
        /// <summary>
        /// These three return world positions, meant as the target points of experience, coin and
        /// diamond effects.
        /// </summary>
        public Vector3 GetExpEffEndPos()
        {
            return m_textLevel.transform.position;
        }

        public Vector3 GetCoinAddEffEndPos()
        {
            return m_RecTrcGoldSpine.transform.position;
        }

        public Vector3 GetDiamondAddEffEndPos()
        {
            return m_RecTrcDiamondSpine.transform.position;
        }
        private void HandleEvent(int eventId, params object[] param)
        {
            switch ((EventID)eventId)
            {
                case EventID.OnAddGoldCount:
                    {
                        // Stopping by name before starting restarts the count-up. The interrupted
                        // run has already moved m_LastGoldSum to the value on screen, so the new
                        // run counts from there instead of jumping back.
                        StopCoroutine("UpdateGoldCountText");
                        StartCoroutine("UpdateGoldCountText");
                        break;
                    }
                case EventID.OnAddDiamondCount:
                    {
                        StopCoroutine("UpdateDiamondCountText");
                        StartCoroutine("UpdateDiamondCountText");
                        break;
                    }
                case EventID.OnAddExp:
                    {
                        // The particle plays only when no full-screen UI is open, but the fill
                        // update below runs either way.
                        if (!TMonoSingleton<UIMgr>.S.IsExistFullScreenUI())
                        {
                            m_Exp_won.Play();
                        }
                        PlayerExpChange();
                        break;
                    }
                // Camera zoom events are consumed with no action, so they do not reach the default
                // branch's error log.
                case EventID.OnCameraZoomIn:
                    {
                        break;
                    }
                case EventID.OnCameraZoomOut:
                    {
                        break;
                    }
                case EventID.OnNewWorldUnlocked:
                    {
                        // Shows the balance cut by DigitMgr and leaves m_LastGoldSum unchanged, so
                        // the next gold event counts up from the older baseline.
                        this.CallWithDelay(() =>
                        {
                            Log.w("=============update top gold!!!===============");
                            long goldCount = GameDataMgr.S.GetPlayerInfoData().GetGoldCount();
                            string newGoldSumSign = DigitMgr.S.GetShowDigitSignByLength(goldCount.ToString().Length);
                            SetGoldShow(DigitMgr.S.GetShowDigitSum(goldCount), newGoldSumSign);
                            m_PlayerHeadIcon.ShowHeadIcon(GameDataMgr.S.GetAreaUnlockedData().m_NewGameIndex);
                        });
                        break;
                    }
                default:
                    {
                        Log.e("未知事件=》 (EventID)eventId = " + (EventID)eventId);
                        break;
                    }
            }
        }
        #endregion

        #region 点击
        private void OnClickGold()
        {
            TMonoSingleton<AudioMgr>.S.PlaySound(TDConstTable.QueryString(ConstType.SOUND_BUTTONCLICK, string.Empty));

            // Both currency buttons lead to ShopPanel. If it is already open, only its toggle
            // changes: index 2 here and 0 for diamonds. Otherwise it is opened through
            // OpenDependPanel, and the callback switches the toggle once the panel exists.
            ShopPanel shopPanel = TMonoSingleton<UIMgr>.S.FindPanel(UIID.ShopPanel) as ShopPanel;
            if (shopPanel != null)
            {
                shopPanel.ChangeToggle(2);
            }
            else
            {
                TMonoSingleton<UIMgr>.S.OpenDependPanel(UIID.OncePanel, UIID.ShopPanel,
                    (shopPanel1) =>
                    {
                        ((ShopPanel)shopPanel1).ChangeToggle(2);
                    },
                    1, null);
            }
        }

        private void OnClickLevel()
        {
            TMonoSingleton<AudioMgr>.S.PlaySound(TDConstTable.QueryString(ConstType.SOUND_BUTTONCLICK, string.Empty));

            // Passes m_CurPlayerLevel, the level on screen, and false as panel arguments, so
            // during a running level-up animation the shown level is sent rather than the stored
            // one.
            TMonoSingleton<UIMgr>.S.OpenDependPanel(UIID.OncePanel, UIID.PlayerUpLvPanel, null, m_CurPlayerLevel, false);
        }

        private void OnClickHead()
        {
            TMonoSingleton<AudioMgr>.S.PlaySound(TDConstTable.QueryString(ConstType.SOUND_BUTTONCLICK, string.Empty));

            TMonoSingleton<UIMgr>.S.OpenDependPanel(UIID.OncePanel, UIID.PlayerInfoPanel, null);
        }

        private void OnClickDiamond()
        {
            TMonoSingleton<AudioMgr>.S.PlaySound(TDConstTable.QueryString(ConstType.SOUND_BUTTONCLICK, string.Empty));

            ShopPanel shopPanel = TMonoSingleton<UIMgr>.S.FindPanel(UIID.ShopPanel) as ShopPanel;
            if (shopPanel != null)
            {
                shopPanel.ChangeToggle(0);
            }
            else
            {
                TMonoSingleton<UIMgr>.S.OpenDependPanel(UIID.OncePanel, UIID.ShopPanel,
                    (shopPanel1) =>
                    {
                        ((ShopPanel)shopPanel1).ChangeToggle(0);
                    },
                    1, null);
            }
        }
        #endregion

        private void SetGoldShow(long showGoldSum, string showGoldSing = "")
        {
            // N0 adds group separators and drops decimals in the current culture, so 12345 becomes
            // 12,345 under English culture; the suffix is appended after it.
            m_textGold.text = string.Format("{0:N0}{1}", showGoldSum, showGoldSing);
        }

        private void SetDiamondShow(int showSum, string showSign = "")
        {
            m_textDiamond.text = string.Format("{0:N0}{1}", showSum, showSign);
        }

        /// <summary>
        /// Kills running tweens and resets the scale to one first, so repeated events restart the
        /// pop instead of stacking on a half-grown scale. A full pop takes twice timeInterval.
        /// </summary>
        private void SetTxtGoldTrsScaleChange(Transform trsChange, float maxScale, float timeInterval)
        {
            trsChange.DOKill();
            trsChange.localScale = Vector3.one;
            trsChange.DOScale(Vector3.one * maxScale, timeInterval).OnComplete(() =>
            {
                trsChange.DOScale(Vector3.one, timeInterval);
            });
        }

        /// <summary>
        /// Counts the gold text up to the stored balance. It waits one frame first, so the balance
        /// it reads includes changes made later in the frame of the event.
        /// </summary>
        IEnumerator UpdateGoldCountText()
        {
            yield return null;
            SetTxtGoldTrsScaleChange(m_textGold.transform, 1.3f, m_GoldSumScaleChangeTime);

            long goldCount = GameDataMgr.S.GetPlayerInfoData().GetGoldCount();
            string newGoldSumSign = DigitMgr.S.GetShowDigitSignByLength(goldCount.ToString().Length);

            // An equal or lower balance is shown at once with no count-up; only increases animate.
            if (m_LastGoldSum >= goldCount)
            {
                m_LastGoldSum = goldCount;
                long goldShowSum = DigitMgr.S.GetShowDigitSum(goldCount);
                SetGoldShow(goldShowSum, newGoldSumSign);
            }
            else
            {
                float beginTime = Timer.S.currentScaleTime;
                string oldGoldSumSign = DigitMgr.S.GetShowDigitSignByLength(m_LastGoldSum.ToString().Length);
                long oldGoldShowSum = DigitMgr.S.GetShowDigitSum(m_LastGoldSum);
                long chaZhi = goldCount - m_LastGoldSum;
                float tempValue = 0;
                long LastGoldSum = m_LastGoldSum;
               
                WaitForEndOfFrame endOfFrame = new WaitForEndOfFrame();
                // Each frame shows the start value plus the difference times the elapsed fraction.
                // From 1,000 to 1,500, at 0.1 of the 0.2 duration the fraction is 0.5, so 1,250 is
                // shown.
                while (Timer.S.currentScaleTime - beginTime <= m_SumChangeTime)
                {
                    tempValue = Mathf.Clamp01((Timer.S.currentScaleTime - beginTime) / m_SumChangeTime);
                    long changeValue = (long)(chaZhi * tempValue);
                    m_LastGoldSum = LastGoldSum + changeValue;
                    oldGoldShowSum = DigitMgr.S.GetShowDigitSum(m_LastGoldSum);

                    //更改过后还是相同单位
                    if (newGoldSumSign.Equals(oldGoldSumSign))
                    {
                        // Same-unit case: the suffix from the start value still applies to every
                        // intermediate value.
                        SetGoldShow(oldGoldShowSum, oldGoldSumSign);
                    }
                    else
                    {
                        // When the units differ, the suffix is recomputed each frame from the
                        // current intermediate value's digit count; once it matches the final
                        // suffix, the branch above takes over.
                        oldGoldSumSign = DigitMgr.S.GetShowDigitSignByLength(m_LastGoldSum.ToString().Length);
                        oldGoldShowSum = DigitMgr.S.GetShowDigitSum(m_LastGoldSum);
                        SetGoldShow(oldGoldShowSum, oldGoldSumSign);
                    }
                    yield return endOfFrame;
                }

                // The last loop pass may end with a fraction below 1, so the exact final balance
                // is written after the loop.
                m_LastGoldSum = goldCount;
                oldGoldShowSum = DigitMgr.S.GetShowDigitSum(m_LastGoldSum);
                if (newGoldSumSign.Equals(oldGoldSumSign))
                {
                    SetGoldShow(oldGoldShowSum, oldGoldSumSign);
                }
                else
                {
                    oldGoldSumSign = DigitMgr.S.GetShowDigitSignByLength(m_LastGoldSum.ToString().Length);
                    oldGoldShowSum = DigitMgr.S.GetShowDigitSum(m_LastGoldSum);
                    SetGoldShow(oldGoldShowSum, oldGoldSumSign);
                }
            }
        }

        /// <summary>
        /// Same count-up as UpdateGoldCountText, applied to the diamond count cast to int and to
        /// m_LastDiamondSum.
        /// </summary>
        IEnumerator UpdateDiamondCountText()
        {
            yield return null;
            SetTxtGoldTrsScaleChange(m_textDiamond.transform, 1.3f, m_GoldSumScaleChangeTime);
            int diamondCount = (int) GameDataMgr.S.GetPlayerInfoData().m_DiamondCount;

            string newDiamondSumSign = DigitMgr.S.GetShowDigitSignByLength(diamondCount.ToString().Length);

            if (m_LastDiamondSum >= diamondCount)
            {
                m_LastDiamondSum = diamondCount;
                int diamondShowSum = DigitMgr.S.GetShowDigitSum(diamondCount);
                SetDiamondShow(diamondShowSum, newDiamondSumSign);
            }
            else
            {
                float beginTime = Timer.S.currentScaleTime;
                string oldDiamondSumSign = DigitMgr.S.GetShowDigitSignByLength(m_LastDiamondSum.ToString().Length);
                int oldDiamondShowSum = DigitMgr.S.GetShowDigitSum(m_LastDiamondSum);
                long chaZhi = diamondCount - m_LastDiamondSum;
                float tempValue = 0;
                int LastDiamondSum = m_LastDiamondSum;

                WaitForEndOfFrame endOfFrame = new WaitForEndOfFrame();
                while (Timer.S.currentScaleTime - beginTime <= m_SumChangeTime)
                {
                    tempValue = Mathf.Clamp01((Timer.S.currentScaleTime - beginTime) / m_SumChangeTime);
                    int changeValue = (int)(chaZhi * tempValue);
                    m_LastDiamondSum = LastDiamondSum + changeValue;
                    oldDiamondShowSum = DigitMgr.S.GetShowDigitSum(m_LastDiamondSum);
                    //更改过后还是相同单位
                    if (newDiamondSumSign.Equals(oldDiamondSumSign))
                    {
                        SetDiamondShow(oldDiamondShowSum, oldDiamondSumSign);
                    }
                    else
                    {
                        oldDiamondSumSign = DigitMgr.S.GetShowDigitSignByLength(m_LastDiamondSum.ToString().Length);
                        oldDiamondShowSum = DigitMgr.S.GetShowDigitSum(m_LastDiamondSum);
                        SetDiamondShow(oldDiamondShowSum, oldDiamondSumSign);
                    }
                    yield return endOfFrame;
                }

                // As with gold, the exact stored count replaces whatever the last frame showed.
                m_LastDiamondSum = diamondCount;
                oldDiamondShowSum = DigitMgr.S.GetShowDigitSum(m_LastDiamondSum);
                if (newDiamondSumSign.Equals(oldDiamondSumSign))
                {
                    SetDiamondShow(oldDiamondShowSum, oldDiamondSumSign);
                }
                else
                {
                    oldDiamondSumSign = DigitMgr.S.GetShowDigitSignByLength(m_LastDiamondSum.ToString().Length);
                    oldDiamondShowSum = DigitMgr.S.GetShowDigitSum(m_LastDiamondSum);
                    SetDiamondShow(oldDiamondShowSum, oldDiamondSumSign);
                }
            }
        }
        #region 更新等级

        /// <summary>
        /// Runs after the level-up panel opens. It empties the fill, adopts the stored level as the
        /// shown level, then calls PlayerExpChange again, which now sees equal levels and fills
        /// toward the new level's progress. A jump of several levels still opens the panel only
        /// once.
        /// </summary>
        private void PlayerUpgradeEnd()
        {
            m_imgLevelProgress.fillAmount = 0;
            m_CurPlayerLevel = (int)m_PlayerInfoData.m_Level;
            m_textLevel.text = m_PlayerInfoData.m_Level + "";
            PlayerExpChange();
        }

        /// <summary>
        /// Fills to the current progress if the shown level matches the stored one, otherwise to 1
        /// as the first half of a level-up. The coroutine is started by name so that StopCoroutine
        /// can cancel a pending run.
        /// </summary>
        public void PlayerExpChange()
        {
            float progress = GetExpProgress();
            this.StopCoroutine("IESetLevelProgress");
            this.StartCoroutine("IESetLevelProgress", (m_CurPlayerLevel == (int)m_PlayerInfoData.m_Level ? progress : 1));
        }
        /// <summary>
        /// Waits to end of frame, then tweens the fill at 0.5 per full bar, so 0.2 to 1 takes 0.4.
        /// DOKill drops the running fill tween without its completion callback, so only the newest
        /// tween can open the level-up panel.
        /// </summary>
        IEnumerator IESetLevelProgress(float targetProgress)
        {
            yield return new WaitForEndOfFrame();
            float moveDis = Mathf.Abs(m_imgLevelProgress.fillAmount - targetProgress);
            float moveTime = moveDis * 0.5f;
            m_imgLevelProgress.DOKill();
            // The level is compared again here, at end of frame, to decide whether finishing the
            // tween opens the level-up panel.
            if (m_CurPlayerLevel == (int)m_PlayerInfoData.m_Level)
            {
                m_imgLevelProgress.DOFillAmount(targetProgress, moveTime);
            }
            else
            {
                m_imgLevelProgress.DOFillAmount(targetProgress, moveTime).OnComplete(OpenPlayerUpLevelPanel);
            }
        }
        private void OpenPlayerUpLevelPanel()
        {
            Log.i("OpenPlayerUpLevelPanel  OpenPlayerUpLevelPanel  OpenPlayerUpLevelPanel");
            // Opens the panel with the stored level before PlayerUpgradeEnd updates the shown
            // level.
            TMonoSingleton<UIMgr>.S.OpenTopPanel(UIID.PlayerUpLvPanel, null, (int)m_PlayerInfoData.m_Level);
            PlayerUpgradeEnd();
        }

        public void SetLevelProgress(float progress)
        {
            m_imgLevelProgress.fillAmount = progress;
        }

        /// <summary>
        /// Slides the whole panel to local Y 500 over 0.4; MoveUI2InSide returns it to 0. Both kill
        /// the panel's running tweens first, so the two moves never overlap.
        /// </summary>
        private void MoveUI2Out()
        {
            DoKill();
            m_RectTrsSelf.DOLocalMoveY(500, 0.4f);
        }
        private void DoKill()
        {
            m_RectTrsSelf.DOKill();
        }
        private void MoveUI2InSide()
        {
            DoKill();
            m_RectTrsSelf.DOLocalMoveY(0, 0.4f);
        }
        #endregion
    }
}
