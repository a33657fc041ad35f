/*
 * Holds one monster's runtime stats, loaded from the monster table row for the controller's type.
 * InitData recomputes starting HP from how many of this type the player has killed in the current
 * game, copies attack and stay times, and sets current HP to the start value; the controller calls
 * it on creation and on every pool reset. The controller lowers CurHP on each hit and reads
 * GetHPPercent for the bar and the ad threshold. Rewards are derived on demand: gold from the
 * ships' current income, diamonds straight from the table.
 */
using UnityEngine;
using Ixberex;

namespace SydaTia.Game
{
    public class MonsterData : EntityData
    {
        private int m_CurHP;
        private int m_InitHP;
        private int m_AtkTime;
        private int m_StayTime;

        /// <summary>
        /// The table row cached by InitData; the gold reward depends on it, so InitData must run
        /// first.
        /// </summary>
        private TDMonsterTable.MonsterData m_MonsterData;
        private MonsterController m_MonsterController;

        public MonsterData(EntityController controller) : base(controller)
        {
            m_MonsterController = (MonsterController)controller;
        }

        public int CurHP
        {
            get
            {
                return m_CurHP;
            }

            set
            {
                m_CurHP = value;
            }
        }

        public int AtkTime
        {
            get
            {
                return m_AtkTime;
            }

            set
            {
                m_AtkTime = value;
            }
        }

        public int StayTime
        {
            get
            {
                return m_StayTime;
            }
        }

        public int InitHP
        {
            get
            {
                return m_InitHP;
            }
        }

        public void InitData()
        {
            m_MonsterData = TDMonsterTable.GetMonsterData((int)m_MonsterController.m_MonsterType);
            m_CurHP = CalculateInitHP();
            // The start HP is kept separately as the denominator of GetHPPercent.
            m_InitHP = m_CurHP;
            m_AtkTime = m_MonsterData.atkTime;
            m_StayTime = m_MonsterData.monsterStayTime;
        }

        public int GetKilledGoldReward()
        {
            int rewardTime = m_MonsterData.baseGoldRewardTime;
            int inComePerSec = TMonoSingleton<ShipsMgr>.S.GetTotalIncomePerSec();
            // Gold equals the ships' total income per second times the row's reward seconds, read
            // at the time of the call.
            return inComePerSec * rewardTime;
        }

        public int GetKilledDiamondReward()
        {
            int diamondReward = TDMonsterTable.GetDiamondReward((int)m_MonsterController.m_MonsterType);
            return diamondReward;
        }

        /// <summary>
        /// 获取当前血量比例
        /// </summary>
        public float GetHPPercent()
        {
            // Clamped to 0..1 for the bar; for example CurHP 30 of InitHP 120 gives 0.25.
            float percent = (float)m_CurHP / (float)m_InitHP;
            percent = Mathf.Clamp01(percent);
            return percent;
        }

        private int CalculateInitHP()
        {
            float calInitHP = 0;
            int gameIndex = GameDataMgr.S.GetAreaUnlockedData().m_NewGameIndex;
            int baseHP = m_MonsterData.baseHP;
            float hpRatio = m_MonsterData.hpRatio;
            float minHpRatio = m_MonsterData.minHPRatio;
            float hpRatioDec = m_MonsterData.hpRatioDec;
            int monsterKilledCount = GameDataMgr.S.GetPlayerInfoData().GetMonsterKilledCount((int)m_MonsterController.m_MonsterType, gameIndex);

            // HP shrinks by hpRatio for each kill up to hpRatioDec kills, then by minHpRatio for
            // each kill beyond; with baseHP 100, hpRatio 0.9, hpRatioDec 3, minHpRatio 0.95 and 5
            // kills it is 100 * 0.729 * 0.9025 = 65.79, truncated to 65.
            calInitHP = baseHP * Mathf.Pow(hpRatio, Mathf.Min(monsterKilledCount, hpRatioDec))
                * Mathf.Pow(minHpRatio, Mathf.Max(0, monsterKilledCount - hpRatioDec));
            return (int)calInitHP;
        }
    }
}
