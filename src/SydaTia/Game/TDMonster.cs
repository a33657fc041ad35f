/*
 * Loads the monster table and turns two of its rows into parsed numbers for gameplay queries.
 * TDMonsterTable.Parse reads every row into a TDMonster and stores it by monsterID and in file
 * order. Init must run after Parse: it looks up ids 1001 and 1002, parses their text columns into
 * floats and int arrays, and appends one MonsterData per monster to m_MonsterDataList.
 * GetExtraAtkTime, GetSpawnInterval and GetDiamondReward read only that list and draw random
 * values from two-element ranges. Parse and Reload never touch m_MonsterDataList, so it changes
 * only when Init runs.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using Ixberex;
using UnityEngine;

namespace SydaTia.Game
{
    public class TDMonster
    {
        EInt m_MonsterID = 0;
        /// <summary>
        /// Text columns are kept raw here. Init converts the ratio fields with float.Parse and the
        /// reward and interval fields by splitting on '|'.
        /// </summary>
        string m_MonsterType;
        EInt m_BaseHP = 0;
        /// <summary>
        /// The EInt fields are read through int properties, relying on implicit conversion; absent
        /// columns leave them 0.
        /// </summary>
        EInt m_AtkTime = 0;
        EInt m_BaseGoldRewardTime = 0;
        string m_DiamondReward;
        string m_HPRatio;
        string m_HPRatioDec;
        string m_MinHPRatio;
        string m_BaseGoldRewardRatio;
        EInt m_MonsterStayTime = 0;
        /// <summary>
        /// Expected as "min|max" text such as "60|120"; GetSpawnInterval reads both parts.
        /// </summary>
        string m_AppearInterval;
        EInt m_ADLeftHP = 0;
        EInt m_ExtraTime = 0;

        public TDMonster()
        {
        }

        public void Reset()
        {
        }

        public int monsterID
        { 
            get 
            {
                return m_MonsterID;
            }
        }

        public string monsterType
        { 
            get 
            {
                return m_MonsterType;
            }
        }

        public int baseHP
        { 
            get 
            {
                return m_BaseHP;
            }
        }

        public int atkTime
        { 
            get 
            {
                return m_AtkTime;
            }
        }

        public int baseGoldRewardTime
        { 
            get 
            {
                return m_BaseGoldRewardTime;
            }
        }

        public string diamondReward
        { 
            get 
            {
                return m_DiamondReward;
            }
        }

        public string hPRatio
        { 
            get 
            {
                return m_HPRatio;
            }
        }

        public string hPRatioDec
        { 
            get 
            {
                return m_HPRatioDec;
            }
        }

        public string minHPRatio
        { 
            get 
            {
                return m_MinHPRatio;
            }
        }

        public string baseGoldRewardRatio
        { 
            get 
            {
                return m_BaseGoldRewardRatio;
            }
        }

        public int monsterStayTime
        { 
            get 
            {
                return m_MonsterStayTime;
            }
        }

        public string appearInterval
        { 
            get 
            {
                return m_AppearInterval;
            }
        }

        public int aDLeftHP
        { 
            get 
            {
                return m_ADLeftHP;
            }
        }

        public int extraTime
        { 
            get 
            {
                return m_ExtraTime;
            }
        }

        /// <summary>
        /// fieldIndex turns each column position into a case number from GetFieldHeadIndex. A
        /// column absent from the file leaves its string field null, which Init's parsing then
        /// rejects.
        /// </summary>
        public void ReadRow(DataStreamReader dataR, int[] fieldIndex)
        {
            int readIndex = 0;
            while((readIndex = dataR.MoreFieldOnRow()) != -1)
            {
                switch(fieldIndex[readIndex])
                {
                case 0:
                        m_MonsterID = dataR.ReadInt();
                        break;
                case 1:
                        m_MonsterType = dataR.ReadString();
                        break;
                case 2:
                        m_BaseHP = dataR.ReadInt();
                        break;
                case 3:
                        m_AtkTime = dataR.ReadInt();
                        break;
                case 4:
                        m_BaseGoldRewardTime = dataR.ReadInt();
                        break;
                case 5:
                        m_DiamondReward = dataR.ReadString();
                        break;
                case 6:
                        m_HPRatio = dataR.ReadString();
                        break;
                case 7:
                        m_HPRatioDec = dataR.ReadString();
                        break;
                case 8:
                        m_MinHPRatio = dataR.ReadString();
                        break;
                case 9:
                        m_BaseGoldRewardRatio = dataR.ReadString();
                        break;
                case 10:
                        m_MonsterStayTime = dataR.ReadInt();
                        break;
                case 11:
                        m_AppearInterval = dataR.ReadString();
                        break;
                case 12:
                        m_ADLeftHP = dataR.ReadInt();
                        break;
                case 13:
                        m_ExtraTime = dataR.ReadInt();
                        break;

                default:
                    break;
                }
            }
        }
        public static Dictionary<string,int> GetFieldHeadIndex()
        {
            Dictionary<string,int> fieldHeadNames = new Dictionary<string,int>(14);
            
            fieldHeadNames.Add("MonsterID",0);
            fieldHeadNames.Add("MonsterType",1);
            fieldHeadNames.Add("BaseHP",2);
            fieldHeadNames.Add("AtkTime",3);
            fieldHeadNames.Add("BaseGoldRewardTime",4);
            fieldHeadNames.Add("DiamondReward",5);
            fieldHeadNames.Add("HPRatio",6);
            fieldHeadNames.Add("HPRatioDec",7);
            fieldHeadNames.Add("MinHPRatio",8);
            // The column must be headed "BaseGoldRewordRatio" for case 9 to fill
            // m_BaseGoldRewardRatio; a file using any other spelling leaves that field null.
            fieldHeadNames.Add("BaseGoldRewordRatio",9);
            fieldHeadNames.Add("MonsterStayTime",10);
            fieldHeadNames.Add("AppearInterval",11);
            fieldHeadNames.Add("ADLeftHP",12);
            fieldHeadNames.Add("ExtraTime",13);

            return fieldHeadNames;
        }
    }

    static public class TDMonsterTable
    {
        private static DTableOnParse m_OnParse = Parse;
        private static TDTableMetaData m_MetaData = new TDTableMetaData(m_OnParse, "Monster");
        private static Dictionary<int, TDMonster> m_DataCache = new Dictionary<int, TDMonster>();
        private static List<TDMonster> m_DataList = new List<TDMonster>();

        /// <summary>
        /// Filled only by Init and never cleared; Parse rebuilds m_DataCache and m_DataList but
        /// leaves this list as it was.
        /// </summary>
        static List<MonsterData> m_MonsterDataList = new List<MonsterData>();

        /// <summary>
        /// Parsed copy of one TDMonster row, with ratios as floats and ranged values as int arrays
        /// of the parts split from the text.
        /// </summary>
        public class MonsterData
        {
            public int monsterId;
            public int baseHP;
            public int atkTime;
            public int baseGoldRewardTime;
            /// <summary>
            /// Parts of the DiamondReward text; GetDiamondReward reads elements 0 and 1 as the
            /// bounds of a random range.
            /// </summary>
            public int[] diamondReward;
            public float hpRatio;
            public float hpRatioDec;
            public float minHPRatio;
            public float baseGoldRewardRatio;
            public int monsterStayTime;
            public int[] monsterSpawnInterval;
            public int adHPPercent;// 可以广告掉落剩余的血量的百分比
            public int adExtraTime;// 看广告额外可以砸的时长
        }


        /// <summary>
        /// Each call appends entries without clearing, so a second call adds another set and
        /// GetMonsterData keeps returning the earlier ones. A missing id makes GetData return null,
        /// and the first property read then throws NullReferenceException. A missing or empty text
        /// column makes float.Parse or the split helpers throw.
        /// </summary>
        public static void Init()
        {
            // 一共两个怪物数据
            int count = 2;
            // 怪物id 从1001 开始递增
            int monsterID = 1001;

            for (int i = 0; i < count; i++)
            {
                int id = monsterID + i;
                TDMonster monster = GetData(id);
                MonsterData md = new MonsterData();

                md.atkTime = monster.atkTime;
                // The invariant culture keeps "1.5" reading as 1.5 on devices whose locale uses a
                // comma as the decimal separator.
                md.baseGoldRewardRatio = float.Parse(monster.baseGoldRewardRatio, CultureInfo.InvariantCulture);
                md.baseGoldRewardTime = monster.baseGoldRewardTime;
                md.baseHP = monster.baseHP;
                md.diamondReward = ParseDiamondReward(monster.diamondReward);
                md.hpRatio = float.Parse(monster.hPRatio, CultureInfo.InvariantCulture);
                md.hpRatioDec = float.Parse(monster.hPRatioDec, CultureInfo.InvariantCulture);
                md.minHPRatio = float.Parse(monster.minHPRatio, CultureInfo.InvariantCulture);
                md.monsterId = monster.monsterID;
                md.monsterStayTime = monster.monsterStayTime;
                md.monsterSpawnInterval = ParseSpawnInterval(monster.appearInterval);
                md.adHPPercent = monster.aDLeftHP;
                md.adExtraTime = monster.extraTime;

                m_MonsterDataList.Add(md);
            }
        }

        /// <summary>
        /// Linear search over m_MonsterDataList that returns the first entry with that id. It
        /// returns null before Init, or for any id Init did not load.
        /// </summary>
        public static MonsterData GetMonsterData(int monsterId)
        {
            MonsterData md = null;

            foreach (var item in m_MonsterDataList)
            {
                if (item.monsterId == monsterId)
                {
                    md = item;
                    break;
                }
            }

            return md;
        }

        public static int GetExtraAtkTime(int monsterId)
        {
            // The fallback is used only when no MonsterData exists; a loaded monster whose
            // ExtraTime is 0 returns 0.
            MonsterData md = GetMonsterData(monsterId);

            if (md != null)
                return md.adExtraTime;

            return 10;// 默认额外增加10s   砸怪物的时间
        }

        // 获取怪物出现的随机事件间隔
        public static int GetSpawnInterval(int monsterId)
        {
            // UnityEngine.Random.Range with int arguments excludes max, so "60|120" yields 60 to
            // 119, and equal bounds return min. Interval text with a single part leaves an array
            // of one element, and reading element 1 then throws IndexOutOfRangeException. Without
            // MonsterData the result is 2 * 60 + 10 = 130.
            MonsterData md = GetMonsterData(monsterId);

            if (md != null)
            {
                int min = md.monsterSpawnInterval[0];
                int max = md.monsterSpawnInterval[1];

                return UnityEngine.Random.Range(min, max);
            }


            return 2 * 60 + 10;
        }

        public static int GetDiamondReward(int monsterId)
        {
            // Same draw as GetSpawnInterval, applied to diamondReward: "2|5" gives 2, 3 or 4,
            // never 5. Unknown monsters get 0.
            MonsterData md = GetMonsterData(monsterId);

            if (md != null)
            {
                int min = md.diamondReward[0];
                int max = md.diamondReward[1];

                return UnityEngine.Random.Range(min, max);
            }

            return 0;
        }

        static int[] ParseDiamondReward(string reward)
        {
            // Splits on '|' and converts each part with int.Parse, so "2|5" becomes [2, 5] and "3"
            // becomes [3]. The array is as long as the number of parts. An empty part, as in "2|",
            // throws FormatException, and null text throws before splitting.
            string[] rewardStrArr = reward.Split('|');

            int[] rewardInts = new int[rewardStrArr.Length];

            for (int i = 0; i < rewardStrArr.Length; i++)
            {
                int rewardNum = int.Parse(rewardStrArr[i]);
                rewardInts[i] = rewardNum;
            }

            return rewardInts;
        }

        static int[] ParseSpawnInterval(string spawnInterval)
        {
            // Same conversion as ParseDiamondReward, applied to the AppearInterval text; "60|120"
            // becomes [60, 120].
            string[] spawnIntervalArr = spawnInterval.Split('|');

            int[] intervalInts = new int[spawnIntervalArr.Length];

            for (int i = 0; i < spawnIntervalArr.Length; i++)
            {
                int interval = int.Parse(spawnIntervalArr[i]);
                intervalInts[i] = interval;
            }

            return intervalInts;
        }

        static void CompleteRowAdd(TDMonster tdData)
        {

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
            // Clearing first lets Reload replace the raw rows without duplicate-id errors; the
            // MonsterData built by Init is not rebuilt here.
            m_DataCache.Clear();
            m_DataList.Clear();
            Ixberex.DataStreamReader dataR = new Ixberex.DataStreamReader(fileData);
            int cnt = dataR.GetRowCount();
            int[] fieldIndex = dataR.GetFieldIndex(TDMonster.GetFieldHeadIndex());
            for (int i = 0; i < cnt; i++)
            {
                TDMonster memberInstance = new TDMonster();
                memberInstance.ReadRow(dataR, fieldIndex);
                OnAddRow(memberInstance);
                memberInstance.Reset();

                CompleteRowAdd(memberInstance);
            }
            Log.i(string.Format("Parse Success TDMonster"));
        }

        static void OnAddRow(TDMonster memberInstance)
        {
            int memberKeyId = memberInstance.monsterID;
            // The first row for a monsterID is kept and later repeats are logged and skipped, so
            // Init reads that first row.
            if (m_DataCache.ContainsKey(memberKeyId))
            {
                Log.e(string.Format("Invaild,  TDMonsterTable Id already exists {0}", memberKeyId));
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
        /// Live list in file order, refilled in place by Parse.
        /// </summary>
        static public List<TDMonster> dataList
        {
            get
            {
                return m_DataList;
            }
        }

        /// <summary>
        /// Unknown keys log a warning and return null; Init dereferences the result without
        /// checking.
        /// </summary>
        static public TDMonster GetData(int key)
        {
            if (m_DataCache.ContainsKey(key))
            {
                return m_DataCache[key];
            }
            Log.w(string.Format("Can't find key {0} in TDMonster", key));
            return null;
        }
    }


}
