/*
 * Loads the ship table and answers queries per world. Each TDShip row carries pipe-separated text
 * columns. After Parse stores a row, Reset splits those columns into two-slot arrays, where slot i
 * of every array describes the ship in the world named by existWorldArray[i]. TDShipTable keeps
 * the rows in a dictionary keyed by shipID and in a list in file order. Its world queries compare
 * a world index with those slots to pick the matching income, damage, order or free-upgrade value.
 * The arrays exist only after Reset, which Parse calls for every row.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using Ixberex;

namespace SydaTia.Game
{
    public class TDShip
    {
        /// <summary>
        /// World indices from the Era column, in two slots. A single value such as "2" becomes [2,
        /// 0], so slot 1 holds 0 and a query for world 0 matches it.
        /// </summary>
        public int[] existWorldArray;
        /// <summary>
        /// One-based position of the ship within each world; GetShipDataByIndex compares it with a
        /// zero-based index plus one.
        /// </summary>
        public int[] orderInWorldArray;
        /// <summary>
        /// Gold costs are parsed as long so values beyond the int range fit.
        /// </summary>
        public long[] costGoldArray;
        public float[] costIncreaseFactorArray;
        public int[] diamondUnlockArray;
        public int[] incomeArray;
        public int[] shipDmgArray;
        public int[] shipFreeUpgradeArray;

        EInt m_ShipID = 0;
        /// <summary>
        /// Raw column values filled by ReadRow; Reset splits the string ones into the public
        /// arrays.
        /// </summary>
        string m_ImageAsset;
        string m_ShipName;
        string m_Era;
        string m_Order;
        string m_CostGold;
        EInt m_CostDiamond = 0;
        string m_CostIncreaseMent;
        EInt m_CountThreshold = 0;
        EInt m_MergeExp = 0;
        string m_Income;
        string m_Speed;
        EInt m_IncomeDisplayPercent = 0;
        EInt m_SpeedDisplayPercent = 0;
        EInt m_BuyUnlock = 0;
        string m_DiamondUnlock;
        string m_ShipDmg;
        string m_ShipUpgrade;

        public TDShip()
        {
        }

        /// <summary>
        /// Runs after OnAddRow has already stored this same instance, so the arrays it sets are
        /// visible through the cache and the list. A null or unparsable column throws here. That
        /// ends Parse with the current row stored but its arrays partly unset, and later rows
        /// unread.
        /// </summary>
        public void Reset()
        {
            existWorldArray = String2IntArray(era);
            orderInWorldArray = String2IntArray(order);
            costGoldArray = String2LongArray(costGold);
            costIncreaseFactorArray = String2FloatArray(costIncreaseMent);
            diamondUnlockArray = String2IntArray(diamondUnlock);
            incomeArray = String2IntArray(income);
            shipDmgArray = String2IntArray(shipDmg);
            shipFreeUpgradeArray = String2IntArray(shipUpgrade);
        }

        /// <summary>
        /// Checks slot 0 first, then slot 1, and returns the element of array in the matching slot.
        /// Example: existWorldArray [1, 2], array [10, 20] and worldIndex 2 give 20. When neither
        /// slot matches it logs a warning and returns default(T), such as 0.
        /// </summary>
        public T GetDataInWorld<T>(T[] array, int worldIndex) where T:struct
        {
            if(existWorldArray[0]==worldIndex)
            {
                return array[0];
            }else if(existWorldArray[1]==worldIndex)
            {
                return array[1];
            }

            Log.w("no this array data");
            return new T();
        }

        /// <summary>
        /// True when either slot equals worldIndex. A ship listed for one world has 0 in slot 1, so
        /// it also answers true for world 0.
        /// </summary>
        public bool IsShipExistInThisWorld(int worldIndex)
        {
            if( existWorldArray[0]==worldIndex|| existWorldArray[1] == worldIndex)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Always returns two elements: "3|5" gives [3, 5], "3" gives [3, 0], and parts after the
        /// second are ignored. int.Parse throws on an empty or non-numeric first part, and a null
        /// column throws on Split.
        /// </summary>
        private int[] String2IntArray(string s)
        {
            int[] nums = new int[2];

            string[] str = s.Split('|');
            nums[0] = int.Parse(str[0]);
            if (str.Length>1)
            {
                nums[1] = int.Parse(str[1]);
            }
            return nums;
        }

        /// <summary>
        /// Same two-slot split with float.Parse in the invariant culture, so "1.15|1.2" gives
        /// [1.15, 1.2] on any locale.
        /// </summary>
        private float[] String2FloatArray(string s)
        {
            float[] nums = new float[2];

            string[] str = s.Split('|');
            nums[0] = float.Parse(str[0], CultureInfo.InvariantCulture);
            if (str.Length > 1)
            {
                nums[1] = float.Parse(str[1], CultureInfo.InvariantCulture);
            }
            return nums;
        }

        /// <summary>
        /// Same two-slot split with long.Parse, for gold costs past the int range.
        /// </summary>
        private long[] String2LongArray(string s)
        {
            long[] nums = new long[2];

            string[] str = s.Split('|');
            nums[0] = long.Parse(str[0]);
            if (str.Length > 1)
            {
                nums[1] = long.Parse(str[1]);
            }
            return nums;
        }

        public int shipID
        { 
            get 
            {
                return m_ShipID;
            }
        }

        public string imageAsset
        { 
            get 
            {
                return m_ImageAsset;
            }
        }

        public string shipName
        { 
            get 
            {
                return m_ShipName;
            }
        }

        public string era
        { 
            get 
            {
                return m_Era;
            }
        }

        public string order
        { 
            get 
            {
                return m_Order;
            }
        }

        public string costGold
        { 
            get 
            {
                return m_CostGold;
            }
        }

        public int costDiamond
        { 
            get 
            {
                return m_CostDiamond;
            }
        }

        public string costIncreaseMent
        { 
            get 
            {
                return m_CostIncreaseMent;
            }
        }

        public int countThreshold
        { 
            get 
            {
                return m_CountThreshold;
            }
        }

        public int mergeExp
        { 
            get 
            {
                return m_MergeExp;
            }
        }

        public string income
        { 
            get 
            {
                return m_Income;
            }
        }

        public string speed
        { 
            get 
            {
                return m_Speed;
            }
        }

        public int incomeDisplayPercent
        { 
            get 
            {
                return m_IncomeDisplayPercent;
            }
        }

        public int speedDisplayPercent
        { 
            get 
            {
                return m_SpeedDisplayPercent;
            }
        }

        public int buyUnlock
        { 
            get 
            {
                return m_BuyUnlock;
            }
        }

        public string diamondUnlock
        { 
            get 
            {
                return m_DiamondUnlock;
            }
        }

        public string shipDmg
        { 
            get 
            {
                return m_ShipDmg;
            }
        }

        public string shipUpgrade
        { 
            get 
            {
                return m_ShipUpgrade;
            }
        }

        /// <summary>
        /// fieldIndex turns each column position into a case number from GetFieldHeadIndex. A
        /// string column absent from the file stays null, and Reset then throws when it splits an
        /// Era, Order, CostGold, CostIncreaseMent, DiamondUnlock, Income, ShipDmg or ShipUpgrade
        /// value.
        /// </summary>
        public void ReadRow(DataStreamReader dataR, int[] fieldIndex)
        {
            int readIndex = 0;
            while((readIndex = dataR.MoreFieldOnRow()) != -1)
            {
                switch(fieldIndex[readIndex])
                {
                case 0:
                        m_ShipID = dataR.ReadInt();
                        break;
                case 1:
                        m_ImageAsset = dataR.ReadString();
                        break;
                case 2:
                        m_ShipName = dataR.ReadString();
                        break;
                case 3:
                        m_Era = dataR.ReadString();
                        break;
                case 4:
                        m_Order = dataR.ReadString();
                        break;
                case 5:
                        m_CostGold = dataR.ReadString();
                        break;
                case 6:
                        m_CostDiamond = dataR.ReadInt();
                        break;
                case 7:
                        m_CostIncreaseMent = dataR.ReadString();
                        break;
                case 8:
                        m_CountThreshold = dataR.ReadInt();
                        break;
                case 9:
                        m_MergeExp = dataR.ReadInt();
                        break;
                case 10:
                        m_Income = dataR.ReadString();
                        break;
                case 11:
                        m_Speed = dataR.ReadString();
                        break;
                case 12:
                        m_IncomeDisplayPercent = dataR.ReadInt();
                        break;
                case 13:
                        m_SpeedDisplayPercent = dataR.ReadInt();
                        break;
                case 14:
                        m_BuyUnlock = dataR.ReadInt();
                        break;
                case 15:
                        m_DiamondUnlock = dataR.ReadString();
                        break;
                case 16:
                        m_ShipDmg = dataR.ReadString();
                        break;
                case 17:
                        m_ShipUpgrade = dataR.ReadString();
                        break;

                default:
                    break;
                }
            }
        }
        /// <summary>
        /// Each number must equal the ReadRow case label for that column, or values land in the
        /// wrong field.
        /// </summary>
        public static Dictionary<string,int> GetFieldHeadIndex()
        {
            Dictionary<string,int> fieldHeadNames = new Dictionary<string,int>(18);
            
            fieldHeadNames.Add("ShipID",0);
            fieldHeadNames.Add("ImageAsset",1);
            fieldHeadNames.Add("ShipName",2);
            fieldHeadNames.Add("Era",3);
            fieldHeadNames.Add("Order",4);
            fieldHeadNames.Add("CostGold",5);
            fieldHeadNames.Add("CostDiamond",6);
            fieldHeadNames.Add("CostIncreaseMent",7);
            fieldHeadNames.Add("CountThreshold",8);
            fieldHeadNames.Add("MergeExp",9);
            fieldHeadNames.Add("Income",10);
            fieldHeadNames.Add("Speed",11);
            fieldHeadNames.Add("IncomeDisplayPercent",12);
            fieldHeadNames.Add("SpeedDisplayPercent",13);
            fieldHeadNames.Add("BuyUnlock",14);
            fieldHeadNames.Add("DiamondUnlock",15);
            fieldHeadNames.Add("ShipDmg",16);
            fieldHeadNames.Add("ShipUpgrade",17);

            return fieldHeadNames;
        }
    }

    static public class TDShipTable
    {
        private static DTableOnParse m_OnParse = Parse;
        private static TDTableMetaData m_MetaData = new TDTableMetaData(m_OnParse, "Ship");
        private static Dictionary<int, TDShip> m_DataCache = new Dictionary<int, TDShip>();
        private static List<TDShip> m_DataList = new List<TDShip>();

        static void CompleteRowAdd(TDShip tdData)
        {

        }

        // 根据船只id  获取船只数据
        public static TDShip GetShipData(int shipId)
        {
            TDShip tdData = GetData(shipId);
            return tdData;
        }

        /// <summary>
        /// Takes the shipID of the last row in file order, which is the largest id only when ids
        /// ascend; an empty table throws ArgumentOutOfRangeException.
        /// </summary>
        public static int GetMaxShipId()
        {
            int maxShipId = 0;

            maxShipId = m_DataList[m_DataList.Count - 1].shipID;

            return maxShipId;
        }

        public static int GetWorldMaxShipId(int gameIndex)
        {
            int maxShipId = 0;

            maxShipId = m_DataList[m_DataList.Count - 1].shipID;

            return maxShipId;
        }

        /// <summary>
        /// Counts slot matches over all ships, so a ship listing the same world in both slots
        /// counts twice. Example: existWorldArrays [1, 2], [2, 0] and [3, 0] give 2 for world 2,
        /// and also 2 for world 0.
        /// </summary>
        public static int GetWorldShipCount(int worldIndex)
        {
            int count = 0;

            foreach (var ship in dataList)
            {
                foreach (var existIndex in ship.existWorldArray)
                {
                    if(existIndex==worldIndex)
                    {
                        count++;
                    }
                }
            }
            return count;
        }

        /// <summary>
        /// Returns the first ship in file order whose slot for worldIndex has order index + 1, so
        /// index 0 finds the ship ordered 1. When none matches it logs a warning and returns null.
        /// </summary>
        public static TDShip GetShipDataByIndex(int worldIndex, int index)
        {
            foreach (var ship in dataList)
            {
                for (int i = 0; i < 2; i++)
                {
                    if(ship.existWorldArray[i]== worldIndex && ship.orderInWorldArray[i]==index+1)
                    {
                        return ship;
                    }
                }
            }
            Log.w("no shipdata");
            return null;
        }

        public static int GetInitShipId()
        {
            // The world is m_NewGameIndex from GetAreaUnlockedData(). The first ship in file order
            // with either slot equal to it is returned, and 0 means none.
            int worldIndex = GameDataMgr.S.GetAreaUnlockedData().m_NewGameIndex;
            foreach (var ship in dataList)
            {
                foreach (var existIndex in ship.existWorldArray)
                {
                    if(existIndex==worldIndex)
                    {
                        return ship.shipID;
                    }
                }
            }
            return 0;
        }


        // 根据船只的 船只id 获取船只贴图的名称
        public static string GetShipImgNameById(int shipId)
        {
            // An unknown id is logged as an error and gives string.Empty rather than null.
            if (!m_DataCache.ContainsKey(shipId))
            {
                Log.e("储存ship 信息的字典中   并不存在  这样的船只名称  ： _ShipId=" + shipId);
                return string.Empty;
            }

            return m_DataCache[shipId].imageAsset;
        }

        // 根据游戏的index 和 船只id  来获取船只的收入
        public static int GetShipIncomeInWorld(int world, int ID)
        {
            // Looks the ship up again on each check, so an unknown ID throws
            // NullReferenceException. Example: existWorldArray [1, 3] and incomeArray [100, 250]
            // give 250 for world 3; a world in neither slot gives -1.
            for (int i = 0; i < 2; i++)
            {
                if (GetShipData(ID).existWorldArray[i] == world)
                {
                    return GetShipData(ID).incomeArray[i];
                }
            }
            return -1;
        }

        /// <summary>
        /// speed is stored as text and parsed with the invariant culture. An unknown id throws.
        /// </summary>
        public static float GetShipSpeed(int shipId)
        {
            string speedStr = GetData(shipId).speed;
            float speed = float.Parse(speedStr, CultureInfo.InvariantCulture);

            return speed;
        }

        /// <summary>
        /// Same slot pairing as income, using shipDmgArray. Returns -1 when the ship is not in that
        /// world.
        /// </summary>
        public static int GetShipDamageInWorld(int world, int ID)
        {
            for (int i = 0; i < 2; i++)
            {
                if (GetShipData(ID).existWorldArray[i] == world)
                {
                    return GetShipData(ID).shipDmgArray[i];
                }
            }
            return -1;
        }

        public static int GetFirstShipIdInWorld(int worldIndex)
        {
            // Picks the smallest shipID among ships in the world, whatever the file order. -1
            // marks both "none found yet" and the final result when there is none.
            int firstId = -1;
            foreach (var ship in m_DataList)
            {
                if (ship.IsShipExistInThisWorld(worldIndex))
                {
                    if(firstId == -1)
                    {
                        firstId = ship.shipID;
                    }
                    else
                    {
                        if(ship.shipID < firstId)
                        {
                            firstId = ship.shipID;
                        }
                    }
                }
            }
            return firstId;
        }

        public static int GetLastShipIdInWorld(int worldIndex)
        {
            // Mirror of GetFirstShipIdInWorld that keeps the largest shipID; -1 when no ship is in
            // the world.
            int lastId = -1;
            foreach (var ship in m_DataList)
            {
                if (ship.IsShipExistInThisWorld(worldIndex))
                {
                    if (lastId == -1)
                    {
                        lastId = ship.shipID;
                    }
                    else
                    {
                        if (ship.shipID > lastId)
                        {
                            lastId = ship.shipID;
                        }
                    }
                }
            }
            return lastId;
        }

        /// <summary>
        /// Reads the shipFreeUpgradeArray slot for worldId. Returns 0 when the ship is not in that
        /// world, and throws for an unknown unlockedId.
        /// </summary>
        public static int GetCanFreeUpMaxShipId(int unlockedId, int worldId)
        {
            TDShip shipData = GetShipData(unlockedId);

            int maxFreeUpgradeId = shipData.GetDataInWorld(shipData.shipFreeUpgradeArray, worldId);
            
            return maxFreeUpgradeId;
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
            // Clearing first lets Reload replace the rows instead of logging each id as a
            // duplicate.
            m_DataCache.Clear();
            m_DataList.Clear();
            Ixberex.DataStreamReader dataR = new Ixberex.DataStreamReader(fileData);
            int cnt = dataR.GetRowCount();
            int[] fieldIndex = dataR.GetFieldIndex(TDShip.GetFieldHeadIndex());
            for (int i = 0; i < cnt; i++)
            {
                TDShip memberInstance = new TDShip();
                memberInstance.ReadRow(dataR, fieldIndex);
                OnAddRow(memberInstance);
                // Reset must follow ReadRow, because it parses the text fields ReadRow just
                // filled. The instance is already in the cache, so the parsed arrays appear there
                // too. It also runs for a duplicate row that OnAddRow dropped.
                memberInstance.Reset();

                CompleteRowAdd(memberInstance);
            }
            Log.i(string.Format("Parse Success TDShip"));
        }

        static void OnAddRow(TDShip memberInstance)
        {
            int memberKeyId = memberInstance.shipID;
            // The first row for a shipID is kept; later repeats are logged and left out of both
            // collections.
            if (m_DataCache.ContainsKey(memberKeyId))
            {
                Log.e(string.Format("Invaild,  TDShipTable Id already exists {0}", memberKeyId));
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

        /// <summary>
        /// Counts the dictionary; OnAddRow adds each row to both collections or to neither.
        /// </summary>
        static public int count
        {
            get
            {
                return m_DataCache.Count;
            }
        }

        /// <summary>
        /// Live list in file order. The world queries iterate it, so their first-match results
        /// follow file order.
        /// </summary>
        static public List<TDShip> dataList
        {
            get
            {
                return m_DataList;
            }
        }

        /// <summary>
        /// Unknown keys log a warning and return null; GetShipIncomeInWorld, GetShipDamageInWorld,
        /// GetShipSpeed and GetCanFreeUpMaxShipId dereference the result without checking.
        /// </summary>
        static public TDShip GetData(int key)
        {
            if (m_DataCache.ContainsKey(key))
            {
                return m_DataCache[key];
            }
            Log.w(string.Format("Can't find key {0} in TDShip", key));
            return null;
        }
    }


}
