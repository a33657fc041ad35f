/*
 * Drives one pooled sea monster from spawn to exit. Show starts a stay countdown; if nobody
 * attacks before it ends and HP is above zero, the monster leaves. A tap on its collider, or an
 * OnMonsterBeAttacked event, runs Attacked, which stops the stay countdown, applies ship damage
 * and either kills the monster or updates the HP bar. The first hit that leaves it alive runs
 * FocusMonster: it zooms the camera, opens the fight panel, switches music and starts the attack
 * countdown. When that countdown ends the controller either offers the ad panel once or makes the
 * player flee, which ends in Leave. Reset restores the per-spawn flags for pool reuse.
 */
using System.Collections;
using HedgehogTeam.EasyTouch;
using UnityEngine;
using Ixberex;

namespace SydaTia.Game
{
    public class MonsterController : EntityController, IInputObserver
    {
        public enum MonsterType
        {
            Octopus = 1001,
            Hydra = 1002,
        }

        public MonsterType m_MonsterType = MonsterType.Octopus;

        /// <summary>
        /// Gates Attacked; cleared on death, on Leave and while the ad panel is offered, and set
        /// again by AddAtkTime and Reset.
        /// </summary>
        private bool m_CanMonsterBeAttacked = true;
        private MonsterData m_MonsterData;
        private MonsterView m_MonsterView;
        private Camera m_MainCamera;
        private MonsterHPBar m_MonsterHPBar;
        /// <summary>
        /// Set by FocusMonster and cleared only by Reset, so the fight setup runs once per spawn.
        /// </summary>
        private bool m_IsFocusingMonster = false;
        /// <summary>
        /// Lets the ad panel be offered at most once per spawn, until Reset.
        /// </summary>
        private bool m_CanShowADUI = true;
        /// <summary>
        /// Hits counted since the last hurt sound; compared against m_PlaySoundInterval.
        /// </summary>
        private int m_AttackedCount = 0;
        private int m_PlaySoundInterval = 12;
        private bool m_IsFirstTimeAttack = true;
        private FightSeaMonsterPanel m_FightSeaMonsterPanel;

        public bool CanMonsterBeAttacked
        {
            get
            {
                return m_CanMonsterBeAttacked;
            }

            set
            {
                m_CanMonsterBeAttacked = value;
            }
        }

        protected override void Awake()
        {
            base.Awake();
        }

        /// <summary>
        /// Registers as a touch observer and builds the data from the monster table before the view
        /// and HP bar are looked up.
        /// </summary>
        protected override void Init()
        {
            TMonoSingleton<InputMgr>.S.AddTouchObserver(this);
            m_MonsterData = new MonsterData(this);
            m_MonsterData.InitData();

            m_MonsterView = GetComponent<MonsterView>();
            m_MonsterView.Init();

            m_MonsterHPBar = GetComponentInChildren<MonsterHPBar>();

            SetMainCamera();
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();

            TMonoSingleton<InputMgr>.S.RemoveTouchObserver(this);
        }

        public void Show()
        {
            // Started by name so that Attacked can stop it with StopCoroutine by the same name.
            StartCoroutine("StartCountDownStayTime");
        }

        public int GetStayTime()
        {
            return m_MonsterData.StayTime;
        }

        IEnumerator StartCountDownStayTime()
        {
            Log.i("Monster StartCountDownStayTime");
            yield return new WaitForSeconds(m_MonsterData.StayTime);

            // A monster still alive when its stay time ends leaves on its own.
            if (m_MonsterData.CurHP > 0)
            {
                Leave();
            }
        }

        /// <summary>
        /// Returns the instance to its fresh state for reuse: flags back to defaults, HP recomputed
        /// from the table and the HP bar full.
        /// </summary>
        public void Reset()
        {
            m_CanMonsterBeAttacked = true;
            m_CanShowADUI = true;
            m_IsFocusingMonster = false;
            m_IsFirstTimeAttack = true;

            ResetData();
            ResetHPBar();
        }

        /// <summary>
        /// Re-enables attacks after the ad panel disabled them, restarts the panel countdown with
        /// the extra seconds and starts a separate countdown that makes the player flee if the
        /// monster is still alive when it ends.
        /// </summary>
        public void AddAtkTime(int deltaTime)
        {
            m_CanMonsterBeAttacked = true;

            if(m_FightSeaMonsterPanel == null)
            {
                this.FindFightSeaMonsterPanel();
            }
            m_FightSeaMonsterPanel.ResetCountDown(deltaTime);
            StartCoroutine(StartCountDownAddAtkTime(deltaTime));
        }

        private void ResetData()
        {
            if(m_MonsterData != null)
            {
                m_MonsterData.InitData();
            }
        }

        private void ResetHPBar()
        {
            if (m_MonsterHPBar == null)
            {
                m_MonsterHPBar = GetComponentInChildren<MonsterHPBar>();
            }
            m_MonsterHPBar.SetHpBar(1.0f);
        }

        private void SetMainCamera()
        {
            m_MainCamera = GameObject.FindObjectOfType<MainCamera>().GetComponent<Camera>();
        }

        protected override void SetInterestEvent()
        {
            m_InterestEvents = new[]
            {
                (int)EventID.OnMonsterBeAttacked
            };
        }

        public override void HandleEvent(int eventId, params object[] param)
        {
            base.HandleEvent(eventId, param);

            if (eventId == (int)EventID.OnMonsterBeAttacked)
            {
                // An external attack event hits at the monster's own position, so the effect is
                // placed from its center.
                Attacked(transform.position);

                // Checked after Attacked, so a hit that kills the monster, which clears
                // m_CanMonsterBeAttacked, never opens the fight.
                if (!m_IsFocusingMonster && m_CanMonsterBeAttacked)
                {
                    FocusMonster();
                }
            }
        }

        /// <summary>
        /// Returns the starting HP computed by InitData, not the current HP.
        /// </summary>
        public int GetHP()
        {
            return m_MonsterData.InitHP;
        }

        #region IInputObserver implements

        public void On_TouchStart(Gesture gesture)
        {
            // Touches that land on a UI element never reach the monster.
            if (UnityEngine.EventSystems.EventSystem.current.IsPointerOverGameObject())
            {
                return;
            }

            Ray ray = m_MainCamera.ScreenPointToRay(gesture.position);

            RaycastHit hit;

            if (Physics.Raycast(ray, out hit) && hit.transform == transform)
            {
                this.Attacked(hit.point);

                if (!m_IsFocusingMonster && m_CanMonsterBeAttacked)
                {
                    FocusMonster();
                }
            }
        }

        private void FocusMonster()
        {
            m_IsFocusingMonster = true;

            // Forces a zoom in, rotates the view toward the monster and turns off dragging; Leave
            // and OnDead turn dragging back on.
            TMonoSingleton<MainCamera>.S.IsForceZoomIn = true;
            TMonoSingleton<MainCamera>.S.ZoomIn();

            SendEvent(EventID.OnRotateToTargetPos, transform.position);

            TMonoSingleton<InputMgr>.S.IsDragEnabled = false;

            int gameIndex = GameDataMgr.S.GetAreaUnlockedData().m_NewGameIndex;
            // The attack animation is chosen from the current game index; see GetAtkAnimByteValue.
            AnimType animByteValue = GetAtkAnimByteValue(gameIndex, false);
            TMonoSingleton<UIMgr>.S.OpenDependPanel(UIID.MainTopState, UIID.PlaySeaMonsterPanel, null, (byte)animByteValue, true, m_MonsterData.AtkTime);
            TSingleton<EventSystem>.S.Send(EventID.OnOpenAtkSeaMonsterPanel);
            TSingleton<MusicMgr>.S.StopBgMusic();
            // The battle music handle is stored in AudioUnitID so that Leave can stop the same
            // track.
            AudioUnitID.MUSIC_MONSTERBATTLE = TMonoSingleton<AudioMgr>.S.PlayBg(TDConstTable.QueryString(ConstType.MUSIC_MONSTERBATTLE), true);
            // Attack time tracking starts here and is stopped in Leave or OnDead, which adds the
            // elapsed seconds to the manager's total.
            TSingleton<MonstersMgr>.S.StartCalculateAtkTime();
            // Started by name with the table's attack time in seconds.
            StartCoroutine("StartCountDownAtkTime", m_MonsterData.AtkTime);

            SaveMonsterGuide();
        }

        IEnumerator StartCountDownAtkTime(int time)
        {
            Log.i("Monster StartCountDownAtkTime");
            yield return new WaitForSeconds(time);

            // Time is up: if the monster is low enough on HP the ad panel is offered once and
            // attacks pause; otherwise the player flees.
            bool canshowUI = CanShowADUI();
            if (canshowUI)
            {
                m_CanShowADUI = false;
                m_CanMonsterBeAttacked = false;
                TMonoSingleton<UIMgr>.S.OpenPanel(UIID.ADUIPanel, true, this);
            }
            else
            {
                PlayerMonsterFlee();
            }
        }

        IEnumerator StartCountDownAddAtkTime(int time)
        {
            Log.i("StartCountDownAddAtkTime : " + time);
            yield return new WaitForSeconds(time);

            // Runs after extra time granted by AddAtkTime; a monster still alive at the end makes
            // the player flee.
            if (m_MonsterData.CurHP > 0)
            {
                PlayerMonsterFlee();
            }
        }

        public void On_TouchDown(Gesture gesture)
        {
            
        }

        public void On_TouchUp(Gesture gesture)
        {
            
        }

        public void On_Drag(Gesture gesture, bool isTouchStartFromUI)
        {

        }

        public void On_LongTap(Gesture gesture)
        {

        }
        #endregion

        public void Leave()
        {
            Log.i("Monster leave");
            // Blocks further hits at once, so taps during the exit tween do nothing.
            m_CanMonsterBeAttacked = false;
            TSingleton<MonstersMgr>.S.SetAttackingMonster(false);
            TSingleton<MonstersMgr>.S.StopCalculateAtkTime();
            // Stops the stay, attack and extra-time countdowns so none can fire Leave or flee
            // again.
            StopAllCoroutines();

            TMonoSingleton<InputMgr>.S.IsDragEnabled = true;

            HideMonsterVSPanel();

            // Event, zoom out, recycling and the manager's MonsterGone wait for the exit tween;
            // the music swap below happens right away.
            m_MonsterView.PlayMoveAnim(() =>
            {
                SendEvent(EventID.OnMonsterLeave);
                TMonoSingleton<MainCamera>.S.ZoomOut();
                TMonoSingleton<GameObjectPoolMgr>.S.Recycle(gameObject);
                // Gone, so the next monster can spawn.
                TSingleton<MonstersMgr>.S.MonsterGone();
            });

            TMonoSingleton<AudioMgr>.S.Stop(AudioUnitID.MUSIC_MONSTERBATTLE);

            TSingleton<MusicMgr>.S.PlayBgMusic();
        }

        public int GetKilledGoldReward()
        {
            return m_MonsterData.GetKilledGoldReward();
        }

        public int GetKilledDiamondReward()
        {
            return m_MonsterData.GetKilledDiamondReward();
        }

        private void SaveMonsterGuide()
        {
            // The flag is stored as the text true or false and read back with bool.Parse, with
            // false as the default.
            string monsterGuideShowed = PlayerPrefs.GetString("MonsterGuideShowed", "false");
            bool hasShowed = bool.Parse(monsterGuideShowed);
            if (!hasShowed)
            {
                PlayerPrefs.SetString("MonsterGuideShowed", "true");
            }
        }

        #region attacked method
        private void Attacked(Vector3 hitPos)
        {
            // Dead, leaving or paused monsters ignore hits.
            if (!m_CanMonsterBeAttacked) return;

            // The first hit cancels the stay countdown, so an engaged monster never leaves because
            // its stay time ran out.
            StopCoroutine("StartCountDownStayTime");
            TSingleton<MonstersMgr>.S.SetAttackingMonster(true);

            Log.i("Monster attacked");

            int dmg = 1;
            // Damage per hit is the ships' damage scaled up by the talent bonus, truncated: ship
            // damage 4 with a bonus of 0.25 gives (int)(4 * 1.25) = 5.
            int shipDmg = dmg * TMonoSingleton<ShipsMgr>.S.GetShipDamage();

            float monsterDmgScale = GameDataMgr.S.GetTalentData().GetMonsterDmgScale();
            shipDmg = (int)(shipDmg * (1 + monsterDmgScale));

            TSingleton<DigitJumpMgr>.S.ShowJumpDigit(transform.position, shipDmg);

            int hp = m_MonsterData.CurHP;
            // A hit that would bring HP to zero or below kills instead of subtracting; for example
            // HP 5 and damage 5 goes to OnDead, which sets HP to 0, without updating the bar or
            // playing the hit effect.
            if (hp - shipDmg <= 0)
            {
                TSingleton<DigitJumpMgr>.S.RecycleAllObj();
                OnDead();
            }
            else
            {
                m_MonsterData.CurHP -= shipDmg;

                float percent = m_MonsterData.GetHPPercent();

                m_MonsterHPBar.SetHpBar(percent);

                PlayAttackedEffect(hitPos);

                PlayAttackedSound();

                Debug.Log("Monster damaged, current hp is: " + m_MonsterData.CurHP);
            }
        }

        private void PlayAttackedSound()
        {
            TMonoSingleton<AudioMgr>.S.PlaySound(TDConstTable.QueryString(ConstType.SOUND_HIT));
            // The hit sound plays on every hit; the hurt sound only on the first hit and then once
            // the counter reaches the interval.
            m_AttackedCount++;

            if(m_IsFirstTimeAttack || m_AttackedCount >= m_PlaySoundInterval)
            {
                m_IsFirstTimeAttack = false;
                m_AttackedCount = 0;
                // Random.Range with integer bounds excludes the maximum, so the next hurt sound
                // comes after 10 to 14 more hits.
                m_PlaySoundInterval = UnityEngine.Random.Range(10, 15);
                TMonoSingleton<AudioMgr>.S.PlaySound(TDConstTable.QueryString(ConstType.SOUND_MONSTERHURT));
            }
        }

        private void PlayAttackedEffect(Vector3 hitPos)
        {
            // Moves the effect 30 units outward along the line from the world center through the
            // hit point.
            Vector3 attackedPos = hitPos + (hitPos - WorldController.S.transform.position).normalized * 30;
            TMonoSingleton<EffectMgr>.S.PlayMonsterAttackedParticle(WorldController.S.transform, attackedPos, transform.rotation, 3f);
        }

        #endregion

        #region dead method
        private void OnDead()
        {
            // Stops every countdown so no flee or Leave runs after death.
            StopAllCoroutines();
            TSingleton<MonstersMgr>.S.SetAttackingMonster(false);
            TSingleton<MonstersMgr>.S.StopCalculateAtkTime();
            m_MonsterData.CurHP = 0;
            m_CanMonsterBeAttacked = false;

            TMonoSingleton<InputMgr>.S.IsDragEnabled = true;

            HideMonsterVSPanel();

            // The killed event carries the monster type as an int.
            SendEvent(EventID.OnMonsterKilled, (int)m_MonsterType);
            TMonoSingleton<UIMgr>.S.OpenPanel(UIID.ADUIPanel, false, this);
            m_MonsterView.PlayDeadAnim(() =>
            {
                // On death the object goes back to the pool after the death animation; this path
                // does not call MonstersMgr.MonsterGone.
                TMonoSingleton<GameObjectPoolMgr>.S.Recycle(gameObject);
            });

            Debug.Log("Monster killed ");
        }

        #endregion

        #region monster flee
        private void HideMonsterVSPanel()
        {
            // The fight panel reference is looked up lazily and may still be null, in which case
            // there is no panel to close.
            if (m_FightSeaMonsterPanel == null)
            {
                FindFightSeaMonsterPanel();
            }

            if (m_FightSeaMonsterPanel != null)
            {
                m_FightSeaMonsterPanel.CloseSelfPanel();
            }
        }

        /// <summary>
        /// 玩家逃跑
        /// </summary>
        public void PlayerMonsterFlee()
        {
            if (m_FightSeaMonsterPanel == null)
            {
                FindFightSeaMonsterPanel();
            }

            int gameIndex = GameDataMgr.S.GetAreaUnlockedData().m_NewGameIndex;
            // Flee picks the second animation set for the current game index.
            AnimType animByteValue = GetAtkAnimByteValue(gameIndex, true);
            m_FightSeaMonsterPanel.PlayAnimByAnimType((byte)animByteValue, false);

            // Leave waits for the flee animation to play out.
            this.CallWithDelay(() =>
            {
                Leave();
            }, GetAtkMonsterAnimPlayTime(animByteValue));
            
            TMonoSingleton<AudioMgr>.S.PlaySound(TDConstTable.QueryString(ConstType.SOUND_MONSTERFLEE));
        }

        private void FindFightSeaMonsterPanel()
        {
            AbstractPanel panel = TMonoSingleton<UIMgr>.S.FindPanel(UIID.PlaySeaMonsterPanel);
            m_FightSeaMonsterPanel = (FightSeaMonsterPanel)panel;
        }

        /// <summary>
        /// True only if current HP as a whole percent is at or below the table threshold, the offer
        /// has not been used and the monster is alive; for example HP 30 of 120 gives 25, which
        /// passes a threshold of 30.
        /// </summary>
        private bool CanShowADUI()
        {
            TDMonsterTable.MonsterData data = TDMonsterTable.GetMonsterData((int)m_MonsterType);
            int adShowHPPercent = data.adHPPercent;
            int curHPPercent = (int)(m_MonsterData.GetHPPercent() * 100);
            bool canShowADScale = curHPPercent <= adShowHPPercent;
            bool monsterHasAlive = m_MonsterData.CurHP > 0;
            return canShowADScale && m_CanShowADUI && monsterHasAlive;
        }
        #endregion

        #region anim map method
        /// <summary>
        /// Maps the game index onto consecutive enum values: index 1 gives Anim1_1, or Anim2_1 when
        /// fleeing, and index 3 gives the value two past it.
        /// </summary>
        public AnimType GetAtkAnimByteValue(int gameIndex, bool isFlee)
        {
            byte animByteValue = 0;
            if (isFlee)
            {
                animByteValue = (byte)((int)AnimType.Anim2_1 + gameIndex - 1);
            }
            else
            {
                animByteValue = (byte)((int)AnimType.Anim1_1 + gameIndex - 1);
            }

            return (AnimType)animByteValue;
        }

        /// <summary>
        /// Returns 2.167 seconds for every animation type.
        /// </summary>
        public float GetAtkMonsterAnimPlayTime(AnimType animtype)
        {
            float time = 0f;
            switch(animtype)
            {
                case AnimType.Anim2_1:
                    time = 2.167f;
                    break;
                case AnimType.Anim2_2:
                    time = 2.167f;
                    break;
                case AnimType.Anim2_3:
                    time = 2.167f;
                    break;
                default:
                    time = 2.167f;
                    break;
            }

            return time;
        }
        #endregion
    }
}
