/*
 * Keeps the player's progress counters (level and experience, gold, diamonds, treasure boxes, play
 * time and per-world kill tallies) plus three timed bonuses, and calls SetDataDirty after each
 * change. The long-valued counters are private and copied into public strings on every write. The
 * getters return those longs, which stay zero until Init parses the strings back or a write sets
 * them, so Init has to run first on loaded data. Level-ups read their thresholds from TDLevelTable
 * and send PlayerUpgrade. Each bonus property starts a repeating Timer callback that counts its
 * value down and cancels itself at zero, and the three Get...Scale methods turn those counts into
 * multipliers from TDGlobalConfigTable.
 */
using System.Collections.Generic;
using Ixberex;
using DG.Tweening;

namespace SydaTia.Game
{
    public class PlayerInfoData : DataDirtyHandler
    {
        public EInt m_Level = 0;
        public EInt m_CurExp = 0;

        public int m_TreasureBoxCollectedCount = 0;

        /// <summary>
        /// Private, so the public m_GoldCountStr beside it is the copy every write refreshes; Init
        /// parses it back into this field.
        /// </summary>
        private long m_GoldCount;
        public string m_GoldCountStr = string.Empty;

        public EInt m_DiamondCount = 0;

        private bool m_HasInited = false;

        /// <summary>
        /// Lifetime gold earned. Only positive AddGoldCount deltas add to it, so spending never
        /// lowers it.
        /// </summary>
        private long m_GoldTotalCount;
        public string m_GoldTotalCountStr = string.Empty;

        private long m_TotalPlayTime;
        public string m_TotalPlayTimeStr = string.Empty;

        /// <summary>
        /// Remaining boost time; IsBoosting is true only while this is above zero.
        /// </summary>
        private int m_BoostSeconds = 0;

        public List<MonsterKilledData> m_MonsterKilledDataList = new List<MonsterKilledData>();

        private int m_TreasureToolValue = 0;
        private int m_BuyShipDicountValue = 0;
        private int m_ShipIncomeValue = 0;

        public bool m_IsFirstTimePlay = true;

        /// <summary>
        /// Each of these three ids holds the running countdown's Timer id, or -1 when none runs. A
        /// setter starts a new countdown only at -1, and the callback puts -1 back when it cancels
        /// itself.
        /// </summary>
        private int m_TreasureTimerId = -1;
        private int m_BuyShipDiscountTimerId = -1;
        private int m_ShipIncomeTimerId = -1;

        /// <summary>
        /// Fresh-save reset. It also sets diamonds and the first-play flag, which OnNewWorldLoad
        /// leaves alone; lifetime gold, play time, kill tallies and bonus timers are not touched
        /// here.
        /// </summary>
        public void SetDefaultValue()
        {
            m_Level = 1;
            m_CurExp = 0;
            m_TreasureBoxCollectedCount = 0;
            m_GoldCount = TDGlobalConfigTable.GetInitGold();
            m_GoldCountStr = m_GoldCount.ToString();
            m_DiamondCount = TDGlobalConfigTable.GetInitDiamond();
            m_IsFirstTimePlay = true;
            SetDataDirty();
        }

        /// <summary>
        /// Per-world reset: level, experience, box count and gold return to their starting values,
        /// while diamonds, lifetime gold, play time and kill tallies carry over.
        /// </summary>
        public void OnNewWorldLoad()
        {
            m_Level = 1;
            m_CurExp = 0;
            m_TreasureBoxCollectedCount = 0;
            m_GoldCount = TDGlobalConfigTable.GetInitGold();
            m_GoldCountStr = m_GoldCount.ToString();
            SetDataDirty();
        }

        public void Init()
        {
            // m_HasInited turns later calls into no-ops, so a second Init cannot overwrite
            // counters changed since the first.
            if (!m_HasInited)
            {
                m_HasInited = true;
                // An empty string means the value was never written, so the long keeps its default
                // of 0; long.Parse throws on any other text that is not a whole number.
                if (m_GoldCountStr != string.Empty)
                {
                    m_GoldCount = long.Parse(m_GoldCountStr);
                }

                if (m_GoldTotalCountStr != string.Empty)
                {
                    m_GoldTotalCount = long.Parse(m_GoldTotalCountStr);
                }

                if (m_TotalPlayTimeStr != string.Empty)
                {
                    m_TotalPlayTime = long.Parse(m_TotalPlayTimeStr);
                }
            }
        }

        public long GetGoldCount() { return  m_GoldCount; }
        public long GetTotalGoldCount() { return m_GoldTotalCount; }
        public long GetTotalPlayTime() { return  m_TotalPlayTime; }

        public void AddExp(int deltaExp)
        {
            // Negative deltas are accepted and the total clamps at zero.
            m_CurExp += deltaExp;

            if (m_CurExp < 0)
            {
                m_CurExp = 0;
            }

            // Threshold for the current level, read before LevelUp raises m_Level.
            int currentUpgradeExp = GetUpgradeExp(m_Level);

            // At most one level is gained per call. If level 1 needs 100, then 90 exp plus 30
            // gives 120, leaving 20 at level 2; any surplus beyond the next threshold stays in
            // m_CurExp until a later call.
            if (m_CurExp >= currentUpgradeExp)
            {
                m_CurExp -= currentUpgradeExp;
                LevelUp();
            }

            SetDataDirty();
        }

        public void AddGoldCount(long goldCount)
        {
            // Spending is a negative delta and the balance clamps at zero: 50 gold minus 80 leaves
            // 0, not -30.
            m_GoldCount += goldCount;

            if (m_GoldCount < 0)
            {
                m_GoldCount = 0;
            }
            // The string copy is refreshed on every write so it always matches the long.
            m_GoldCountStr = m_GoldCount.ToString();

            // Only income counts toward the lifetime total; a deduction never changes it.
            if (goldCount > 0)
            {
                m_GoldTotalCount += goldCount;
                m_GoldTotalCountStr = m_GoldTotalCount.ToString();
            }

            SetDataDirty();
        }

        public void AddTreasureBoxCount(int deltaCount)
        {
            m_TreasureBoxCollectedCount += deltaCount;

            if (m_TreasureBoxCollectedCount < 0)
            {
                m_TreasureBoxCollectedCount = 0;
            }

            SetDataDirty();
        }

        public void AddDiamondCount(int diamondCount)
        {
            m_DiamondCount += diamondCount;
            if (m_DiamondCount < 0)
            {
                m_DiamondCount = 0;
            }

            SetDataDirty();
        }

        public void AddPlayTime(int second)
        {
            // Same clamp-and-copy pattern as gold, applied to total seconds played.
            m_TotalPlayTime += second;
            if (m_TotalPlayTime < 0)
            {
                m_TotalPlayTime = 0;
            }
            m_TotalPlayTimeStr = m_TotalPlayTime.ToString();

            SetDataDirty();
        }

        /// <summary>
        /// One kill tally for a monster id within one world, found through the (monsterId,
        /// worldIndex) pair; the parameterless constructor leaves all three fields at 0.
        /// </summary>
        public class MonsterKilledData
        {
            public int monsterId;
            public int worldIndex;
            public int killedCount;

            public MonsterKilledData() { }

            public MonsterKilledData(int monsterId, int worldIndex, int killedCount)
            {
                this.monsterId = monsterId;
                this.worldIndex = worldIndex;
                this.killedCount = killedCount;
            }

            public void AddKilledCount(int deltaCount)
            {
                this.killedCount += deltaCount;
                if(killedCount < 0)
                {
                    killedCount = 0;
                }
            }
        }

        public void OnMonsterKilled(int monsterId)
        {
            // Kills are grouped by the current new-game index, so the same monster has a separate
            // tally in each world.
            int worldIndex = GameDataMgr.S.GetAreaUnlockedData().m_NewGameIndex;
            // Only the Octopus type is tallied; any other id changes nothing, though the data is
            // still marked dirty.
            if (monsterId == (int)MonsterController.MonsterType.Octopus)
            {
                MonsterKilledData monsterKilledData = GetMonsterKilledData(monsterId, worldIndex);
                if (monsterKilledData == null)
                {
                    monsterKilledData = new MonsterKilledData(monsterId, worldIndex, 1);
                    m_MonsterKilledDataList.Add(monsterKilledData);
                }
                else
                {
                    monsterKilledData.AddKilledCount(1);
                }
            }

            SetDataDirty();
        }

        public int GetMonsterKilledCount(int monsterId, int worldIndex)
        {
            // A pair that was never recorded reads as 0 kills.
            MonsterKilledData monsterKilledData = GetMonsterKilledData(monsterId, worldIndex);

            if (monsterKilledData == null) { return 0; }
            return monsterKilledData.killedCount;
        }

        private MonsterKilledData GetMonsterKilledData(int monsterId, int worldIndex)
        {
            // Linear search returning the first match. OnMonsterKilled adds a pair only when this
            // returns null, so each pair appears once.
            foreach (MonsterKilledData item in m_MonsterKilledDataList)
            {
                if (item.monsterId == monsterId && item.worldIndex == worldIndex)
                {
                    return item;
                }
            }

            return null;
        }

        public int GetIncomeRate()
        {
            // Grows linearly with level: level 3 gives 300.
            int rate = m_Level * 100;

            return rate;
        }

        public int GetUpgradeExp(int level)
        {
            // The experience needed to leave the given level; TDLevelTable must have a row for it.
            return TDLevelTable.GetData(level).upgradeExp;
        }

        void LevelUp()
        {
            m_Level += 1;

            // m_Level is raised before the event, so PlayerUpgrade listeners already see the new
            // level.
            TSingleton<EventSystem>.S.Send(EventID.PlayerUpgrade);
        }

        public int BoostSeconds
        {
            get { return m_BoostSeconds; }
            set
            {
                m_BoostSeconds = value;
                // The event fires on every assignment of zero or less, not only when the value
                // drops from positive to zero.
                if (m_BoostSeconds <= 0)
                {
                    TSingleton<EventSystem>.S.Send(EventID.OnBoostTimeZero);
                }
                SetDataDirty();
            }
        }

        public bool IsBoosting()
        {
            return m_BoostSeconds > 0;
        }

        public int TreasureToolTime
        {
            get { return m_TreasureToolValue; }
            set
            {
                m_TreasureToolValue = value;
                SetDataDirty();
                // If a countdown is already running, the new value simply replaces the remaining
                // count, which the running callback keeps lowering; no second timer is started.
                if (m_TreasureTimerId < 0)
                {
                    Log.w("=========set treasure time========");
                    m_TreasureTimerId = TMonoSingleton<Timer>.S.Post2Really((a) =>
                    {
                        // Each callback run takes one off: a value of 3 goes 2, 1, 0, and the
                        // callback cancels itself at 0.
                        m_TreasureToolValue -= 1;
                        SetDataDirty();
                        Log.w("--------treasure time count down---------" + m_TreasureToolValue);
                        if (m_TreasureToolValue <= 0)
                        {
                            // Putting -1 back lets the next assignment start a fresh countdown.
                            TMonoSingleton<Timer>.S.Cancel(m_TreasureTimerId);
                            m_TreasureTimerId = -1;
                        }
                    }, 1, -1);
                }
            }
        }

        public int BuyShipDicountTime
        {
            get { return m_BuyShipDicountValue; }
            set
            {
                m_BuyShipDicountValue = value;
                SetDataDirty();
                // Same countdown scheme as TreasureToolTime, using its own timer id.
                if (m_BuyShipDiscountTimerId < 0)
                {
                    Log.w("=========set buyship time========");
                    m_BuyShipDiscountTimerId = TMonoSingleton<Timer>.S.Post2Really((a) =>
                    {
                        m_BuyShipDicountValue -= 1;
                        SetDataDirty();
                        Log.w("--------buyship time count down---------" + m_BuyShipDicountValue);
                        if (m_BuyShipDicountValue <= 0)
                        {
                            TMonoSingleton<Timer>.S.Cancel(m_BuyShipDiscountTimerId);
                            m_BuyShipDiscountTimerId = -1;
                        }
                    }, 1, -1);
                }
            }
        }

        public int ShipIncomeTime
        {
            get { return m_ShipIncomeValue; }
            set
            {
                Log.w("=========set shipincome time========");
                m_ShipIncomeValue = value;
                SetDataDirty();
                // Same countdown scheme, except that expiry also sends an event.
                if (m_ShipIncomeTimerId < 0)
                {
                    m_ShipIncomeTimerId = TMonoSingleton<Timer>.S.Post2Really((a) =>
                    {
                        m_ShipIncomeValue -= 1;
                        SetDataDirty();
                        Log.w("--------shipincome time count down---------" + m_ShipIncomeValue);
                        if (m_ShipIncomeValue <= 0)
                        {
                            TMonoSingleton<Timer>.S.Cancel(m_ShipIncomeTimerId);
                            m_ShipIncomeTimerId = -1;
                            // Sent only when this countdown ends, not when the value is set.
                            TSingleton<EventSystem>.S.Send(EventID.OnBuyIncomeTimeUpdate);
                        }
                    }, 1, -1);
                }
            }
        }

        public float GetTreasureScale()
        {
            int treasureScale = TDGlobalConfigTable.GetToolTelescope();
            // The config value is a percentage: 50 gives 0.5 while the treasure countdown is above
            // zero, and 0 otherwise.
            return TreasureToolTime>0?treasureScale/100f:0;
        }

        public float GetBuyshipScale()
        {
            int buyshipScale = TDGlobalConfigTable.GetToolBuildShip();
            // The percentage applies only while the discount countdown is above zero.
            return BuyShipDicountTime>0?buyshipScale/100f:0;
        }

        public float GetIncomeScale()
        {
            int incomeScale = TDGlobalConfigTable.GetToolCargoValue();
            // The percentage applies only while the income countdown is above zero.
            return ShipIncomeTime > 0 ? incomeScale / 100f : 0;
        }
    }
}
