/*
 * Records the talent-point balance and each learned talent's level, and turns those levels into
 * effect values read from TDTalentTable. Levels are kept in a dictionary keyed by the talent id as
 * a decimal string, so talent 10003 is stored under "10003". Each effect getter looks up the level
 * and reads the table's array at index level minus one. Most getters return 0 for an unlearned
 * talent through GetDeltaScale, while GetFindTreasureTime and GetOnlineTPValuePerMinute return -1.
 */
using System.Collections.Generic;
using Ixberex;
using DG.Tweening;

namespace SydaTia.Game
{
    public class TalentData : DataDirtyHandler
    {
        /// <summary>
        /// Spendable points. m_TPAddTotalCount below counts every point ever gained and is never
        /// lowered.
        /// </summary>
        public int m_TPCount;
        public int m_TPAddTotalCount;

        /// <summary>
        /// Keyed by talentId.ToString(); an id missing from the dictionary means the talent is
        /// unlearned.
        /// </summary>
        public Dictionary<string, TalentItem> m_TalentItemDic = new Dictionary<string, TalentItem>();

        /// <summary>
        /// Resets only the balance; the lifetime total and learned talents stay as they are.
        /// </summary>
        public void SetDefaultValue()
        {
            m_TPCount = 0;
            SetDataDirty();
        }

        public int GetTalentLevel(int talentId)
        {
            string talentKey = talentId.ToString();
            // A missing key means the talent was never learned, which reads as level 0.
            if (m_TalentItemDic.ContainsKey(talentKey))
            {
                return m_TalentItemDic[talentKey].curLevel;
            }
            else
            {
                return 0;
            }

        }

        public void AddTalentLevel(int talentId)
        {

            string talentKey = talentId.ToString();
            // An existing talent goes up by one and is capped at the maxLevel stored when it was
            // first learned, so later calls at the cap leave it unchanged.
            if (m_TalentItemDic.ContainsKey(talentKey))
            {
                TalentItem talentItem = m_TalentItemDic[talentKey];
                talentItem.curLevel += 1;
                if (talentItem.curLevel > talentItem.maxLevel)
                {
                    talentItem.curLevel = talentItem.maxLevel;
                }
            }
            else
            {
                // Learning a talent for the first time creates its entry at level 1, with the cap
                // read from TDTalentTable, which must have a row for this id.
                int maxLevel = GetTalentMaxLevel(talentId);
                TalentItem talentItem = new TalentItem(talentId, 1, maxLevel);
                m_TalentItemDic.Add(talentId.ToString(), talentItem);
            }

            SetDataDirty();
        }

        public void AddTPCount(int value)
        {
            m_TPCount += value;
            // Only gains go to the lifetime total. Spending is a negative value, and the balance
            // clamps at zero: 2 minus 5 leaves 0.
            if(value > 0)
            {
                m_TPAddTotalCount += value;
            }
            if (m_TPCount < 0) { m_TPCount = 0; }

            SetDataDirty();
        }

        private int GetTalentMaxLevel(int talentId)
        {
            int maxLevel = TDTalentTable.GetData(talentId).talentMaxLv;
            return maxLevel;
        }

        #region 效果！

        public float GetShipSpeedScale()
        {
            // Always 1; no talent level is read here.
            return 1f;
        }

        /// <summary>
        /// 寻找到达宝藏点时间
        /// </summary>
        public float GetFindTreasureTime()
        {
            // Unlike GetDeltaScale, an unlearned talent
            // returns -1 here, so callers must check the sign. Level n reads talentEffect[n-1].
            int talentLevel = GetTalentLevel((int)TalentType.FindTresureBox);
            if (talentLevel <= 0) {
                return -1;
            }
            float time = TDTalentTable.GetTalentData(TalentType.FindTresureBox).talentEffect[talentLevel - 1];
            return time;
        }

        /// <summary>
        /// 在线增加的TalentPoint
        /// </summary>
        public float GetOnlineTPValuePerMinute()
        {
            // Returns -1 when unlearned, as above.
            int talentLevel = GetTalentLevel((int)TalentType.OnlineTP);
            if (talentLevel <= 0) {
                return -1;
            }
            float value = TDTalentTable.GetTalentData(TalentType.OnlineTP).talentEffect[talentLevel-1];
            return value;
        }
        /// <summary>
        /// 升级船所获得的金币系数
        /// </summary>
        public float GetBoatIncomeScale()
        {
            float scale = GetDeltaScale(TalentType.BoatIncome);
            return scale;
        }
        /// <summary>
        /// 购买船的折扣系数
        /// </summary>
        public float GetBoatDiscountScale()
        {
            float scale = GetDeltaScale(TalentType.BoatDiscount);
            return scale;
        }
        /// <summary>
        /// 合成所得经验系数
        /// </summary>
        public float GetMergeExpScale()
        {
            float scale = GetDeltaScale(TalentType.MergeExp);
            return scale;
        }
        /// <summary>
        /// 合成所得船只系数
        /// </summary>
        public float GetMergeNoBoatScale()
        {
            float scale = GetDeltaScale(TalentType.MergeNoBoat);
            return scale;
        }
        /// <summary>
        /// 总体收益系数
        /// </summary>
        public float GetAllProfitScale()
        {
            float scale = GetDeltaScale(TalentType.AllProfit);
            return scale;
        }
        /// <summary>
        /// 怪物伤害
        /// </summary>
        public float GetMonsterDmgScale()
        {
            float scale = GetDeltaScale(TalentType.MonsterDmg);
            return scale;
        }
        /// <summary>
        ///怪物宝箱掉落数量系数
        /// </summary>
        public float GetMonsterDropScale()
        {
            float scale = GetDeltaScale(TalentType.MonsterDrop);
            return scale;
        }
        /// <summary>
        /// 大怪物删除时间系数
        /// </summary>
        public float GetBigMonsterScale()
        {
            float scale = GetDeltaScale(TalentType.BigMonster);
            return scale;
        }
        /// <summary>
        /// 岛屿解锁折扣
        /// </summary>
        public float GetIslandUnlockDiscountScale()
        {
            float scale = GetDeltaScale(TalentType.IslandDiscount);
            return scale;
        }
        /// <summary>
        /// 岛屿任务TP奖励系数
        /// </summary>
        public float GetIslandTPScale()
        {
            float scale = GetDeltaScale(TalentType.IslandTP);
            return scale;
        }
        /// <summary>
        /// 新世界任务TP奖励系数
        /// </summary>
        public float GetNewGameTPScale()
        {
            float scale = GetDeltaScale(TalentType.NewGameTP);
            return scale;
        }

        /// <summary>
        /// 离线收益系数(不看广告)
        /// </summary>
        public float GetNormalOfflineProfitScale()
        {
            // Returns 0 when unlearned; level n reads
            // normalOfflineEffect[n-1].
            int talentLevel = GetTalentLevel((int)TalentType.OfflineProfit);
            float scale = 0;
            if (talentLevel <= 0) { return scale; }
            scale = TDTalentTable.GetTalentData(TalentType.OfflineProfit).normalOfflineEffect[talentLevel - 1];
            return scale;
        }

        /// <summary>
        /// 离线收益系数(看广告)
        /// </summary>
        public float VideoOfflineProfitScale()
        {
            int talentLevel = GetTalentLevel((int)TalentType.OfflineProfit);
            float scale = 0;
            if (talentLevel <= 0) { return scale; }
            // Same lookup as GetNormalOfflineProfitScale, but reads videoOfflineEffect instead.
            scale = TDTalentTable.GetTalentData(TalentType.OfflineProfit).videoOfflineEffect[talentLevel - 1];
            return scale;
        }
        /// <summary>
        /// Shared by the multiplier getters. Talent 10003 at level 2 returns talentEffect[1], and
        /// an unlearned talent returns 0 instead of -1; the table array needs an entry for every
        /// level up to the cap.
        /// </summary>
        private float GetDeltaScale(TalentType talentType)
        {
            int talentLevel = GetTalentLevel((int)talentType);
            if (talentLevel <= 0) { return 0; }
            float scale = TDTalentTable.GetTalentData(talentType).talentEffect[talentLevel - 1];

            return scale;
        }
        #endregion

        /// <summary>
        /// Saved state of one talent. Through AddTalentLevel, curLevel stays between 1 and
        /// maxLevel.
        /// </summary>
        public class TalentItem
        {
            public EInt id;
            public EInt curLevel;
            public EInt maxLevel;

            public TalentItem() { }

            public TalentItem(int id,int curLevel,int maxLevel)
            {
                this.id = id;
                this.curLevel = curLevel;
                this.maxLevel = maxLevel;
            }
        }

        /// <summary>
        /// Each value serves both as the dictionary key, after ToString, and as the id passed to
        /// TDTalentTable.
        /// </summary>
        public enum TalentType
        {
            None = 0,
            FindTresureBox = 10001,  //寻找宝箱到达时间
            OnlineTP = 10002, //在线增加TP
            BoatIncome = 10003, //船金币收益
            OfflineProfit = 10004,//离线收益
            BoatDiscount = 10005, //购买船只折扣
            MergeExp = 10006, //合成经验 
            MergeNoBoat = 10007,//合成不损失船只概率
            AllProfit = 10008,//总收益
            MonsterDmg = 10009,//怪物伤害
            MonsterDrop = 10010,//怪物掉落奖励
            BigMonster = 10011,//大怪物存活时间
            IslandDiscount = 10012,//解锁岛屿折扣
            IslandTP = 10013,//岛屿TP奖励
            NewGameTP = 10014 //新世界TP奖励
        }
    }
}
