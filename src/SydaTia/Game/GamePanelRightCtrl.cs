/*
 * Right-side controls of the main game panel: a monster button with a countdown while a sea
 * monster is present, and the buff view with the income multiplier and the speed boost countdown.
 * Global events drive it. Monster events set the tracked monster transform and start or stop its
 * timer. Talent and harbor events refresh the multiplier, and speed events restart the boost
 * countdown from the saved boost seconds. Two separate timer ids are kept so each countdown can be
 * cancelled on its own, and both are cancelled on destroy.
 */
using Ixberex;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

namespace SydaTia.Game
{
    public class GamePanelRightCtrl : MonoBehaviour
    {
        [SerializeField]
        private Text m_TxtGuaiWu;

        [SerializeField]
        private Button m_GuaiWuBtn;
        [SerializeField]
        private BuffContentView m_BuffContentView;

        private Transform m_MonsterTransform;
        private int m_CountDown;
        private int SpeedCDShowTime;

        private int ItemTimeId = -1;
        private int SpeedCDItemTimeID =-1;

        public void Awake()
        {
            RegisterEvent();
            // The multiplier shown is the extra scale plus one, so 0.5 extra shows as 1.5.
            float inCome = TMonoSingleton<ShipsMgr>.S.GetExtraIncomeScale() + 1;
            m_BuffContentView.SetGoldX2BuffShow(inCome);
            m_BuffContentView.SetShipSpeedActive(false);
            m_BuffContentView.SetGoldX2BuffActive(true);

            // A boost still saved in player data resumes its countdown here. With zero seconds,
            // the speed row stays hidden.
            SpeedCDShowTime = GameDataMgr.S.GetPlayerInfoData().BoostSeconds;
            if (SpeedCDShowTime > 0)
            {
                m_BuffContentView.SetShipSpeedCDShow(SpeedCDShowTime);
                SpeedCDItemTimeID = TMonoSingleton<Timer>.S.Post2Scale(SetSpeedCDShow, 1, SpeedCDShowTime);
            }

        }

        private void OnEnable()
        {
            // The listener is added on every enable and all listeners are removed on disable, so
            // it is never registered twice.
            m_GuaiWuBtn.onClick.AddListener(OnClickGuaiWuBtn);
        }
        private void OnDisable()
        {
            m_GuaiWuBtn.onClick.RemoveAllListeners();
        }

        private void OnClickGuaiWuBtn()
        {
            TMonoSingleton<AudioMgr>.S.PlaySound(TDConstTable.QueryString(ConstType.SOUND_BUTTONCLICK), false);
            // m_MonsterTransform is set by OnMonsterSpawned, which is also the only event that
            // activates this button.
            TSingleton<EventSystem>.S.Send(EventID.OnRotateToTargetPos, m_MonsterTransform.position);
            TSingleton<EventSystem>.S.Send(EventID.OnStartAtkMonster);
        }

        public void SetGuaiWuBtnActive(bool isActive)
        {
            if (m_GuaiWuBtn.gameObject.activeSelf != isActive)
            {
                m_GuaiWuBtn.gameObject.SetActive(isActive);
            }
        }

        private IEnumerator IESetCoinShow()
        {
            yield return new WaitForEndOfFrame();
            float inCome = TMonoSingleton<ShipsMgr>.S.GetExtraIncomeScale() + 1;
            m_BuffContentView.SetGoldX2BuffShow(inCome);
        }

        private IEnumerator IESetSpeedX2Show()
        {
            // Waits until the end of the frame before reading, so boost seconds changed earlier in
            // this frame are picked up.
            yield return new WaitForEndOfFrame();
            // Restarts the countdown instead of extending it: the old timer is cancelled and a new
            // one counts down from the current saved value.
            TMonoSingleton<Timer>.S.Cancel(SpeedCDItemTimeID);
            SpeedCDShowTime = GameDataMgr.S.GetPlayerInfoData().BoostSeconds;
            m_BuffContentView.SetShipSpeedCDShow(SpeedCDShowTime);
            SpeedCDItemTimeID = TMonoSingleton<Timer>.S.Post2Scale(SetSpeedCDShow, 1, SpeedCDShowTime);
        }

        private void SetSpeedCDShow(int value)
        {
            // Remaining time is the start value minus the tick count. When it reaches 0 or less,
            // BuffContentView hides the speed row.
            m_BuffContentView.SetShipSpeedCDShow(SpeedCDShowTime - value);
        }

        public void SetShowTime(int times)
        {
            m_CountDown = times;
            SetGuaiWuTxtShow(times);
            // Each tick count is subtracted from m_CountDown, so a 30-second count shows 28 after
            // the second tick.
            ItemTimeId = TMonoSingleton<Timer>.S.Post2Scale(SetGuaiWuTxtShow, 1, times);
        }

        private void SetGuaiWuTxtShow(int sum)
        {
            m_TxtGuaiWu.text = TSingleton<DigitMgr>.S.GetCountDownBySum(m_CountDown-sum);
        }

        private void HandleEvent(int eventId, params object[] param)
        {
            switch ((EventID)eventId)
            {
                case EventID.OnMonsterSpawned:
                    // Spawn events carry the monster Transform in param[0] and its countdown
                    // seconds as a boxed int in param[1].
                    m_MonsterTransform = (Transform)param[0];
                    SetGuaiWuBtnActive(true);
                    SetShowTime((int)param[1]);
                    break;
                case EventID.OnMonsterKilled:
                case EventID.OnMonsterLeave:
                    // Kill and leave events stop the monster countdown. Opening the attack panel,
                    // below, only hides the button and leaves the countdown running.
                    TMonoSingleton<Timer>.S.Cancel(ItemTimeId);
                    SetGuaiWuBtnActive(false);
                    break;
                case EventID.OnOpenAtkSeaMonsterPanel:
                    SetGuaiWuBtnActive(false);
                    break;
                case EventID.OnAddTalentLevel:
                case EventID.OnHarborUnlocked:
                    StartCoroutine(IESetCoinShow());
                    break;
                case EventID.OnSpeedX2TimeAdd:
                    StartCoroutine(IESetSpeedX2Show());
                    break;
                default:
                    Log.e("(EventID)eventId = " + (EventID)eventId);
                    break;
            }
        }
        private void RegisterEvent()
        {
            TSingleton<EventSystem>.S.Register(EventID.OnMonsterSpawned, HandleEvent);
            TSingleton<EventSystem>.S.Register(EventID.OnMonsterKilled, HandleEvent);
            TSingleton<EventSystem>.S.Register(EventID.OnMonsterLeave, HandleEvent);
            TSingleton<EventSystem>.S.Register(EventID.OnOpenAtkSeaMonsterPanel, HandleEvent);
            TSingleton<EventSystem>.S.Register(EventID.OnAddTalentLevel, HandleEvent);
            TSingleton<EventSystem>.S.Register(EventID.OnHarborUnlocked, HandleEvent);
            TSingleton<EventSystem>.S.Register(EventID.OnSpeedX2TimeAdd, HandleEvent);

        }
        private void OnDestroy()
        {
            // Both the monster and the boost timers are cancelled here.
            if (TMonoSingleton<Timer>.S != null&& ItemTimeId != -1)
            {
                TMonoSingleton<Timer>.S.Cancel(ItemTimeId);
            }
            if (TMonoSingleton<Timer>.S != null && SpeedCDItemTimeID != -1)
            {
                TMonoSingleton<Timer>.S.Cancel(SpeedCDItemTimeID);
            }
        
            // Unregistering stops the global event system from calling into this destroyed object.
            TSingleton<EventSystem>.S.UnRegister(EventID.OnMonsterSpawned, HandleEvent);
            TSingleton<EventSystem>.S.UnRegister(EventID.OnMonsterKilled, HandleEvent);
            TSingleton<EventSystem>.S.UnRegister(EventID.OnMonsterLeave, HandleEvent);
            TSingleton<EventSystem>.S.UnRegister(EventID.OnOpenAtkSeaMonsterPanel, HandleEvent);
            TSingleton<EventSystem>.S.UnRegister(EventID.OnAddTalentLevel, HandleEvent);
            TSingleton<EventSystem>.S.UnRegister(EventID.OnHarborUnlocked, HandleEvent);
            TSingleton<EventSystem>.S.UnRegister(EventID.OnSpeedX2TimeAdd, HandleEvent);

        }


    }
}
