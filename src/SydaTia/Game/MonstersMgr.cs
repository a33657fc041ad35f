/*
 * Decides when a sea monster appears and tracks the current fight. Init registers a repeating
 * SpawnMonster tick with the timer and reads the spawn interval from the table. Each tick counts
 * up only once the guide step is finished, no monster is present and at least one ship exists;
 * once the count passes the interval a monster is spawned next to a random ship and
 * OnMonsterSpawned is sent. MonsterGone clears the current monster and counters so counting starts
 * again. The controller reports attack state and marks the start and end of each attack period.
 */
using UnityEngine;
using Ixberex;
using System.Collections.Generic;

namespace SydaTia.Game
{
    public class MonstersMgr : TSingleton<MonstersMgr>
    {
        private float m_SpawnMonsterTime = 0;
        /// <summary>
        /// Number of qualifying ticks to wait, read from the table row of the Octopus type.
        /// </summary>
        private float m_SpawnMonsterInterval = -1;
        private int m_CurMonsterHP;
        /// <summary>
        /// Sum of attack time in seconds for the current monster; cleared on spawn and in
        /// MonsterGone.
        /// </summary>
        private float m_TotalAttackTime = 0;
        /// <summary>
        /// While set, spawning is blocked; only MonsterGone clears it.
        /// </summary>
        private MonsterController m_CurMonster;
        private bool m_IsAttackingMonster = false;
        private float m_AtkStartTime;

        public bool IsAttackingMonster
        {
            get
            {
                return m_IsAttackingMonster;
            }
        }

        public float TotalAttackTime
        {
            get
            {
                return m_TotalAttackTime;
            }
        }

        public int CurMonsterHP
        {
            get
            {
                return m_CurMonsterHP;
            }
        }

        public float SpawnMonsterTime
        {
            set
            {
                m_SpawnMonsterTime = value;
            }
        }

        public void Init()
        {
            SetSpawnTime();
            StartSpawnMonster();
            RegisterEvent();
        }

        private void RegisterEvent()
        {
            TSingleton<EventSystem>.S.Register((int)EngineEventID.OnApplicationPauseChange, OnApplicationPauseChange);
        }

        private void OnApplicationPauseChange(int key, params object[] args)
        {
            bool pause = (bool)args[0];
            if (pause)
            {
                // Going into the background restarts the spawn count, so time spent paused never
                // brings a monster sooner.
                m_SpawnMonsterTime = 0;
            }
        }

        public void MonsterGone()
        {
            m_CurMonster = null;
            m_SpawnMonsterTime = 0;
            m_TotalAttackTime = 0;

            SetSpawnTime();
        }

        public void SetAttackingMonster(bool isAttacking)
        {
            m_IsAttackingMonster = isAttacking;
        }

        private void SetSpawnTime()
        {
            m_SpawnMonsterInterval = TDMonsterTable.GetSpawnInterval((int)MonsterController.MonsterType.Octopus);
        }

        private void StartSpawnMonster()
        {
            // Ticks at an interval of 1.0; each qualifying tick adds one to m_SpawnMonsterTime.
            TMonoSingleton<Timer>.S.Post2Really(SpawnMonster, 1.0f, -1);
        }

        private bool IsGuideDone()
        {
            bool isDone = TMonoSingleton<GuideMgr>.S.IsGuideFinish((int)GuideID.GuideSevenFingerBreak);
            return isDone;
        }

        private void SpawnMonster(int count)
        {
            bool guideDone = IsGuideDone();
            if (!guideDone) return;

            if(m_CurMonster != null)
            {
                return;
            }

            ShipController target = GetShipAttacked();

            if (target == null) return;

            // Counted only when every check above passes; with an interval of 60 the monster
            // appears on the 61st qualifying tick.
            m_SpawnMonsterTime++;

            if (m_SpawnMonsterTime > m_SpawnMonsterInterval && m_CurMonster == null)
            {
                SpawnMonster();
                m_SpawnMonsterTime = 0;
                m_TotalAttackTime = 0;

                // The event carries the monster's transform and its stay time.
                TSingleton<EventSystem>.S.Send(EventID.OnMonsterSpawned, m_CurMonster.transform, m_CurMonster.GetStayTime());
            }
        }

        private Vector3 GetTargetPos(Vector3 shipPos)
        {
            WorldController worldController = GameObject.FindObjectOfType<WorldController>();
            float worldRadius = worldController.GetWorldRadius();
            Vector3 worldPos = worldController.transform.position;
            // Places the monster half a world radius from the center toward the ship; with center
            // at the origin, radius 100 and the ship at (0, 0, 80) the target is (0, 0, 50).
            Vector3 targetPos = worldPos + worldRadius * 0.5f * (shipPos - worldPos).normalized;
            return targetPos;
        }

        /// <summary>
        /// 生成怪物。
        /// </summary>
        /// <returns>生成的怪物对象控制器</returns>
        private MonsterController SpawnMonster()
        {
            // The ship is picked at random again here, so it may differ from the one checked in
            // the tick.
            ShipController shipAttacked = GetShipAttacked();
            if (shipAttacked == null) return null;

            shipAttacked.Attacked();
            Vector3 targetPos = GetTargetPos(shipAttacked.transform.position);
            GameObject monsterObj = TSingleton<WorldLoader>.S.SpawnMonster((int)MonsterController.MonsterType.Octopus, targetPos, shipAttacked.transform.rotation);
            Log.i("MonsterObj is spawned, position is: " + monsterObj.transform.position);
            MonsterController monsterController = monsterObj.GetComponent<MonsterController>();
            monsterController.Show();
            m_CurMonster = monsterController;
            // Records the starting HP of the new monster, not its current HP.
            m_CurMonsterHP= m_CurMonster.GetHP();
            return monsterController;
        }

        /// <summary>
        /// 找一艘随机船攻击
        /// </summary>
        private ShipController GetShipAttacked()
        {
            List<ShipController> shipControllers = TMonoSingleton<ShipsMgr>.S.ShipList;

            if (shipControllers.Count == 0)
            {
                return null;
            }

            // The integer Random.Range excludes the upper bound, so any index from 0 to Count - 1
            // can be picked.
            int randomIndex = UnityEngine.Random.Range(0, shipControllers.Count);
            return shipControllers[randomIndex];
        }

        public void StartCalculateAtkTime()
        {
            m_AtkStartTime = Time.time;
        }

        public void StopCalculateAtkTime()
        {
            // Adds the seconds since the last StartCalculateAtkTime; it relies on that call coming
            // first.
            m_TotalAttackTime += Time.time - m_AtkStartTime;
        }
    }
}
