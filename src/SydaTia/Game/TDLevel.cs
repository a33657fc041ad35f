/*
 * Describes one row of the level table and a static table that loads those rows. TDLevel.ReadRow
 * fills its fields from a DataStreamReader using the header numbers from GetFieldHeadIndex.
 * TDLevelTable.Parse builds a dictionary keyed by levelID plus a list in file order, skipping
 * repeated ids. The table then sums ship-limit rewards over a range of levels and reports the last
 * level listed.
 */
using System;
using System.Collections.Generic;
using Ixberex;

namespace SydaTia.Game
{
    public class TDLevel
    {
        /// <summary>
        /// The EInt fields are assigned from ReadInt and returned through int properties, relying
        /// on implicit conversions in both directions.
        /// </summary>
        EInt m_LevelID = 0;
        EInt m_UpgradeExp = 0;
        EInt m_GoldReward = 0;
        /// <summary>
        /// Kept as raw text; nothing here parses it.
        /// </summary>
        string m_DiamondReward;
        EInt m_ShipLimitReward = 0;
        EInt m_OfflineTimeLimit = 0;

        public TDLevel()
        {
        }

        /// <summary>
        /// Has no body; Parse still calls it after each row is stored.
        /// </summary>
        public void Reset()
        {
        }

        public int levelID
        { 
            get 
            {
                return m_LevelID;
            }
        }

        public int upgradeExp
        { 
            get 
            {
                return m_UpgradeExp;
            }
        }

        public int goldReward
        { 
            get 
            {
                return m_GoldReward;
            }
        }

        public string diamondReward
        { 
            get 
            {
                return m_DiamondReward;
            }
        }

        public int shipLimitReward
        { 
            get 
            {
                return m_ShipLimitReward;
            }
        }

        public int offlineTimeLimit
        { 
            get 
            {
                return m_OfflineTimeLimit;
            }
        }

        /// <summary>
        /// MoreFieldOnRow yields the column position, and fieldIndex maps it to the header number
        /// used by the cases. Columns with no matching case are skipped. Columns absent from the
        /// file leave their field at 0 or null.
        /// </summary>
        public void ReadRow(DataStreamReader dataR, int[] fieldIndex)
        {
            int readIndex = 0;
            while((readIndex = dataR.MoreFieldOnRow()) != -1)
            {
                switch(fieldIndex[readIndex])
                {
                case 0:
                        m_LevelID = dataR.ReadInt();
                        break;
                case 1:
                        m_UpgradeExp = dataR.ReadInt();
                        break;
                case 2:
                        m_GoldReward = dataR.ReadInt();
                        break;
                case 3:
                        m_DiamondReward = dataR.ReadString();
                        break;
                case 4:
                        m_ShipLimitReward = dataR.ReadInt();
                        break;
                case 5:
                        m_OfflineTimeLimit = dataR.ReadInt();
                        break;

                default:
                    break;
                }
            }
        }
        /// <summary>
        /// Builds a new header map on each call. Each number must equal the case label in ReadRow
        /// that reads that column, or the value lands in the wrong field.
        /// </summary>
        public static Dictionary<string,int> GetFieldHeadIndex()
        {
            Dictionary<string,int> fieldHeadNames = new Dictionary<string,int>(6);
            
            fieldHeadNames.Add("LevelID",0);
            fieldHeadNames.Add("UpgradeExp",1);
            fieldHeadNames.Add("GoldReward",2);
            fieldHeadNames.Add("DiamondReward",3);
            fieldHeadNames.Add("ShipLimitReward",4);
            fieldHeadNames.Add("OfflineTimeLimit",5);

            return fieldHeadNames;
        }
    }

    static public class TDLevelTable
    {
        private static DTableOnParse m_OnParse = Parse;
        private static TDTableMetaData m_MetaData = new TDTableMetaData(m_OnParse, "Level");
        private static Dictionary<int, TDLevel> m_DataCache = new Dictionary<int, TDLevel>();
        private static List<TDLevel> m_DataList = new List<TDLevel>();

        static void CompleteRowAdd(TDLevel tdData)
        {

        }

        // 根据用户的等级   来获取增加利器携带数量的奖励
        public static int GetShipTotalLimitRewardByID(int level)
        {
            // Adds shipLimitReward for every level id from 1 to level inclusive. A missing id is
            // logged and adds nothing, and a level of 0 or less returns 0. Example: rewards 0, 1
            // and 1 for levels 1 to 3 give 2 for level 3.
            int totalBonus = 0;
            for (int i = 1; i < level + 1; i++)
            {
                if (m_DataCache.ContainsKey(i))
                {
                    totalBonus += m_DataCache[i].shipLimitReward;
                }
                else
                {
                    Log.e("集合中不包含这样的key值 i =" + i + "  m_DataCache.Count = " + m_DataCache.Count);
                }
            }

            return totalBonus;
        }

        public static int GetPlayerMaxLevel()
        {
            // Takes the levelID of the last row in file order, which is the highest level only
            // when the file lists levels in ascending order; an empty table throws
            // ArgumentOutOfRangeException.
            return m_DataList[m_DataList.Count - 1].levelID;
        }



        static public TDTableMetaData metaData
        { 
            get
            {
                return m_MetaData;
            }
        }

        static public void Parse(byte[] fileData)
        {
            // Clearing first lets Reload replace the rows; the loop reads, stores, resets and
            // completes each row in that order.
            m_DataCache.Clear();
            m_DataList.Clear();
            Ixberex.DataStreamReader dataR = new Ixberex.DataStreamReader(fileData);
            int cnt = dataR.GetRowCount();
            int[] fieldIndex = dataR.GetFieldIndex(TDLevel.GetFieldHeadIndex());
            for (int i = 0; i < cnt; i++)
            {
                TDLevel memberInstance = new TDLevel();
                memberInstance.ReadRow(dataR, fieldIndex);
                OnAddRow(memberInstance);
                memberInstance.Reset();

                CompleteRowAdd(memberInstance);
            }
            Log.i(string.Format("Parse Success TDLevel"));
        }

        static void OnAddRow(TDLevel memberInstance)
        {
            int memberKeyId = memberInstance.levelID;
            // A repeated levelID is logged and dropped from both collections, so the first row for
            // a level is the one that gets summed and returned.
            if (m_DataCache.ContainsKey(memberKeyId))
            {
                Log.e(string.Format("Invaild,  TDLevelTable Id already exists {0}", memberKeyId));
            }
            else
            {
                m_DataCache.Add(memberKeyId, memberInstance);
                m_DataList.Add(memberInstance);
            }
        }

        static public void Reload(byte[] fileData)
        {
            Parse(fileData);
        }

        static public int count
        {
            get
            {
                return m_DataCache.Count;
            }
        }

        /// <summary>
        /// Returns the live list in file order; Parse clears and refills this same instance.
        /// </summary>
        static public List<TDLevel> dataList
        {
            get
            {
                return m_DataList;
            }
        }

        /// <summary>
        /// Unknown keys log a warning and return null, so callers must check the result before
        /// reading its properties.
        /// </summary>
        static public TDLevel GetData(int key)
        {
            if (m_DataCache.ContainsKey(key))
            {
                return m_DataCache[key];
            }
            Log.w(string.Format("Can't find key {0} in TDLevel", key));
            return null;
        }
    }


}
