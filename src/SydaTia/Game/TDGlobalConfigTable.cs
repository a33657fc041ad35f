/*
 * A static, in-memory GlobalConfig table keyed by Id. TDTableMetaData holds Parse as its load
 * callback. Parse clears the table, reads every row and keeps the first row for each Id, in both a
 * dictionary and a file-order list. The typed getters look up fixed Ids through GetValue and parse
 * the text as int or float. Every getter expects Parse to have run and the Id to be present.
 */
using System.Collections.Generic;
using System.Globalization;
using Ixberex;
using SydaTia.Game;

namespace SydaTia.Game
{
    public static class TDGlobalConfigTable
    {
        /// <summary>
        /// 数据表对象<see cref="TDTableMetaData"/> 
        /// </summary>
        private static TDTableMetaData m_MetaData = new TDTableMetaData(Parse, "GlobalConfig");

        /// <summary>
        /// 数据内存映射<see cref="Dictionary{int, TDGlobalConfig}"/> 
        /// </summary>
        private static Dictionary<int, TDGlobalConfig> m_DataCache = new Dictionary<int, TDGlobalConfig>();

        /// <summary>
        /// 数据链表<see cref="List{TDGlobalConfig}"/> 
        /// </summary>
        private static List<TDGlobalConfig> m_DataList = new List<TDGlobalConfig>();

        /// <summary>
        /// 完成行读取
        /// </summary>
        /// <param name="tdData">数据表数据<see cref="TDGlobalConfig"/> </param>
        private static void CompleteRowAdd(TDGlobalConfig tdData)
        {
        }

        /// <summary>
        /// 获取初始化金币值。
        /// </summary>
        /// <returns>初始化金币值.</returns>
        public static int GetInitGold()
        {
            // Id 1001 must be loaded and must hold a whole number, or int.Parse throws. For
            // example, "10.5" raises a FormatException.
            int result = int.Parse(GetValue(1001));
            return result;
        }
        
        /// <summary>
        /// 获取初始化钻石值。
        /// </summary>
        /// <returns>初始化钻石值.</returns>
        public static int  GetInitDiamond()
        {
            // Same rule as above, but for Id 1002.
            int result =  int.Parse(GetValue(1002));
            return result;
        }

        /// <summary>
        /// 获取长按的触发时间阈值。
        /// </summary>
        /// <returns>长按的触发时间阈值.</returns>
        public static float GetLongClickTimeCounter()
        {
            // The table text uses '.' as decimal separator whatever the device's culture.
            float result = float.Parse(GetValue(1003), CultureInfo.InvariantCulture);
            return result;
        }
        
        /// <summary>
        /// 获取看广告钻石获取离线收益的系数。
        /// </summary>
        /// <returns>看广告钻石获取离线收益的系数.</returns>
        public static float GetTripleOfflineIncomeDiamond()
        {
            // With the invariant culture, "3.5" parses to 3.5 on every device. Parsing with the
            // current culture could fail or misread it where ',' is the decimal mark.
            float result =  float.Parse(GetValue(1004), CultureInfo.InvariantCulture);
            return result;
        }
       
        /// <summary>
        /// 获取初始化船舶的数量上限。
        /// </summary>
        /// <returns>初始化船舶的数量上限.</returns>
        public static int GetInitBoatLimit()
        {
            // Id 1005 is also the base value that GetCanPutMaxShipSumInWorld adds level rewards
            // to.
            int result =  int.Parse(GetValue(1005));
            return result;
        }

        /// <summary>
        /// 获取玩家连续操作后，会产生离线收益计算的最少时间值。
        /// </summary>
        /// <returns>玩家连续操作后，会产生离线收益计算的最少时间值.</returns>
        public static int GetOfflineLeastTime()
        {
            int result =  int.Parse(GetValue(1006));
            return result;
        }

        /// <summary>
        /// 获取宝箱的倒计时。
        /// </summary>
        /// <returns>宝箱的倒计时.</returns>
        public static int GetTreasureTimeCounter()
        {
            int result =  int.Parse(GetValue(1007));
            return result;
        }

        /// <summary>
        /// 获取免费升级船舶的间隔时间。
        /// </summary>
        /// <returns>免费升级船舶的间隔时间.</returns>
        public static int GetFreeUpgradeBoatIntervalTime()
        {
            return int.Parse(GetValue(1009));
        }

        /// <summary>
        /// 获取免费购买船舶的间隔时间。
        /// </summary>
        /// <returns>免费购买船舶的间隔时间.</returns>
        public static int GetFreeBuyBoatIntervalTime()
        {
            return int.Parse(GetValue(1010));
        }

        /// <summary>
        /// 获取Boost道具的加速时间。
        /// </summary>
        /// <returns>Boost道具的加速时间.</returns>
        public static int GetBoostTime()
        {
            return int.Parse(GetValue(1011));
        }

        /// <summary>
        /// 获取Boost道具的钻石花费。
        /// </summary>
        /// <returns>Boost道具的钻石花费.</returns>
        public static int GetBoostDiamondCost()
        {
            return int.Parse(GetValue(1012));
        }

        /// <summary>
        /// Shared by every getter. If the Id was not loaded, GetData logs a warning and returns
        /// null. Reading value on that null then throws a NullReferenceException, so callers need
        /// the Id to exist.
        /// </summary>
        private static string GetValue(int id)
        {
            return GetData(id).value;
        }

        /// <summary>
        /// 获取当前等级下所能撒下的船舶最大数
        /// </summary>
        /// <returns>当前等级下所能撒下的船舶最大数.</returns>
        public static int GetCanPutMaxShipSumInWorld()
        {
            // Worked example: base limit 5, current level 3 (inside 1..max) and a reward of 2 give
            // 7. Level 0, or any level above the max, logs an error and returns just 5.
            int maxValue = GetInitBoatLimit();

            int curLevelID = GameDataMgr.S.GetPlayerInfoData().m_Level;
            int maxLevelID = TDLevelTable.GetPlayerMaxLevel();
            // Only levels from 1 to the table's maximum level get their reward added.
            if (curLevelID >= 1 && curLevelID <= maxLevelID)
            {
                maxValue = maxValue + TDLevelTable.GetShipTotalLimitRewardByID(curLevelID);
            }
            else
            {
                // Out-of-range levels still return the base limit, so callers always get a usable
                // number.
                Log.e("curMaxShipIndex = " + curLevelID);
            }

            return maxValue;
        }

        /// <summary>
        /// 获取海岛探索望远镜道具
        /// </summary>
        public static int GetToolTelescope()
        {
            // Ids 1016, 1017 and 1018 follow the same whole-number rule as the other int getters.
            return int.Parse(GetValue(1016));
        }
        /// <summary>
        /// 获取海岛探索建船厂道具
        /// </summary>
        public static int GetToolBuildShip()
        {
            return int.Parse(GetValue(1017));
        }
        /// <summary>
        /// 获取海岛探索扩大货仓道具
        /// </summary>
        public static int GetToolCargoValue()
        {
            return int.Parse(GetValue(1018));
        }

        /// <summary>
        /// 获取数据表对象<see cref="TDTableMetaData"/> .
        /// </summary>
        public static TDTableMetaData metaData
        {
            // Returns the single instance built when the class loads, holding Parse and the table
            // name "GlobalConfig".
            get
            {
                return m_MetaData;
            }
        }
        
        /// <summary>
        /// 解析载入的数据并读取数据表：GlobalConfig<see cref="Parse(byte[])"/> .
        /// </summary>
        /// <param name="fileData">载入的数据（byte[]格式）.</param>
        public static void Parse(byte[] fileData)
        {
            // Clearing first makes a reload replace the data instead of adding to it. Without
            // this, old rows would stay, and OnAddRow would drop every reloaded row whose Id
            // already exists.
            m_DataCache.Clear();
            m_DataList.Clear();

            DataStreamReader dataReader = new DataStreamReader(fileData);
            int rowCount = dataReader.GetRowCount();
            // Turns the header names into the per-column labels that ReadRow switches on.
            int[] fieldIndex = dataReader.GetFieldIndex(TDGlobalConfig.GetFieldHeadIndex());

            for (int i = 0; i < rowCount; i++)
            {
                TDGlobalConfig memberInstance = new TDGlobalConfig();
                // ReadRow takes this row's fields from the shared reader, so rows have to be read
                // one after another.
                memberInstance.ReadRow(dataReader, fieldIndex);
                // A row whose Id repeats an earlier one is logged and not stored.
                OnAddRow(memberInstance);
                // Reset and CompleteRowAdd both have empty bodies, so they change nothing after
                // the row is stored.
                memberInstance.Reset();
                CompleteRowAdd(memberInstance);
            }
            Log.i(string.Format("Parse Success TDGlobalConfig"));
        }

        /// <summary>
        /// 重载载入的数据并读取数据表：GlobalConfig<see cref="Parse(byte[])"/> .
        /// </summary>
        /// <param name="fileData">载入的数据（byte[]格式）.</param>
        public static void Reload(byte[] fileData)
        {
            // Reloading is a full Parse, so the previous contents are discarded.
            Parse(fileData);
        }
       
        /// <summary>
        /// 数据行数<see cref="int"/> .
        /// </summary>
        public static int count
        {
            get
            {
                // Matches dataList.Count, because OnAddRow adds each row to both collections or to
                // neither.
                return m_DataCache.Count;
            }
        }

        /// <summary>
        /// 数据链表<see cref="List{TDGlobalConfig}"/> .
        /// </summary>
        public static List<TDGlobalConfig> dataList
        {
            // Returns the internal list itself, so any change a caller makes shows up in the
            // table.
            get{ return m_DataList;}
        }

        /// <summary>
        /// 通过唯一主键值得到数据单元<see cref="int"/> .
        /// </summary>
        /// <param name="key">唯一主键值（Id）.</param>
        /// <returns>数据实体<see cref="TDGlobalConfig"/> .</returns>
        public static TDGlobalConfig GetData(int key)
        {
            // A missing key logs a warning and returns null instead of throwing.
            if(m_DataCache.ContainsKey(key))
                return m_DataCache[key];
                
            Log.w(string.Format("Can't find key {0} in TDGlobalConfig", key));
            return null;
        }

        /// <summary>
        /// 数据行读取
        /// </summary>
        /// <param name="memberInstance">数据表数据<see cref="TDGlobalConfig"/> </param>
        private static void OnAddRow(TDGlobalConfig memberInstance)
        {
            int key = memberInstance.id;
            // The first row with an Id wins. Later duplicates go into neither collection, which
            // keeps the cache and the list in step.
            if (m_DataCache.ContainsKey(key))
            {
                Log.e(string.Format("Invaild,  TDGlobalConfigTable Id already exists {0}", key));
                return;
            }
            m_DataCache.Add(key, memberInstance);
            // The list keeps the accepted rows in file order.
            m_DataList.Add(memberInstance);
        }
    }
}
