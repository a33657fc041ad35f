/*
 * Loads the harbor rows from a binary table and answers lookups by harbor id. Parse reads each row
 * into a TDHarbor through DataStreamReader, and OnAddRow stores it twice: in a dictionary keyed by
 * harborID and in a list in file order. Later rows that repeat an id are dropped. The per-id
 * getters all go through GetData, which returns null for an unknown id, so those getters throw
 * NullReferenceException there. Parse has to run before any lookup; until then every id is
 * unknown.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using Ixberex;

namespace SydaTia.Game
{
    static public class TDHarborTable
    {
        /// <summary>
        /// Static initializers run in text order, so this delegate is set before m_MetaData below
        /// is built from it; swapping the two lines would hand it null.
        /// </summary>
        private static DTableOnParse m_OnParse = Parse;
        private static TDTableMetaData m_MetaData = new TDTableMetaData(m_OnParse, "Harbor");
        private static Dictionary<int, TDHarbor> m_DataCache = new Dictionary<int, TDHarbor>();
        /// <summary>
        /// Holds the same rows as m_DataCache in file order, so GetInitUnlockedHarborIdList returns
        /// ids in that order.
        /// </summary>
        private static List<TDHarbor> m_DataList = new List<TDHarbor>();

        /// <summary>
        /// Returns a fresh list of the harborIDs whose eraTag equals newGameIndex and whose
        /// isUnlock is set; it is empty when nothing matches or before Parse.
        /// </summary>
        public static List<int> GetInitUnlockedHarborIdList(int newGameIndex)
        {
            List<int> harborList = new List<int>();

            for (int i = 0; i < m_DataList.Count; i++)
            {
                if (m_DataList[i].eraTag == newGameIndex && m_DataList[i].isUnlock)
                {
                    harborList.Add(m_DataList[i].harborID);
                }
            }

            return harborList;
        }

        public static long GetHarborUnlockCost(int harborId)
        {
            // unlockCost is text, and long.Parse lets costs beyond the int range, such as
            // "5000000000", through; empty or non-numeric text throws FormatException.
            long cost = long.Parse(GetData(harborId).unlockCost);
            return cost;
        }

        public static int GetHarborUnlockTPEarning(int harborId)
        {
            int tpEarning = GetData(harborId).tpValue;
            return tpEarning;
        }

        public static string GetHarborUnlockName(int harborId)
        {
            string harborName = GetData(harborId).harborName;

            return harborName;
        }

        public static string GetHarborUnlockDesc(int harborId)
        {
            string harborDesc = GetData(harborId).harborDescription;

            return harborDesc;
        }

        /// <summary>
        /// startPosition holds "x,y,z" text, so "1.5,0,-2" gives (1.5, 0, -2). With fewer than three
        /// parts the result stays Vector3.zero, and parts after the third are ignored. float.Parse
        /// reads '.' as the decimal separator whatever the current culture.
        /// </summary>
        public static UnityEngine.Vector3 GetHarborStartPos(int harborId)
        {
            string harborStartPos = GetData(harborId).startPosition;

            string[] splitedPosStr = harborStartPos.Split(',');

            UnityEngine.Vector3 startPos = new UnityEngine.Vector3();

            if (splitedPosStr.Length >= 3)
            {
                startPos.x = float.Parse(splitedPosStr[0], CultureInfo.InvariantCulture);
                startPos.y = float.Parse(splitedPosStr[1], CultureInfo.InvariantCulture);
                startPos.z = float.Parse(splitedPosStr[2], CultureInfo.InvariantCulture);
            }

            return startPos;
        }

        public static UnityEngine.Vector3 GetHarborEndPos(int harborId)
        {
            // Parses endPosition the same way GetHarborStartPos parses startPosition.
            string harborEndPos = GetData(harborId).endPosition;

            string[] splitedPosStr = harborEndPos.Split(',');

            UnityEngine.Vector3 endPos = new UnityEngine.Vector3();

            if (splitedPosStr.Length >= 3)
            {
                endPos.x = float.Parse(splitedPosStr[0], CultureInfo.InvariantCulture);
                endPos.y = float.Parse(splitedPosStr[1], CultureInfo.InvariantCulture);
                endPos.z = float.Parse(splitedPosStr[2], CultureInfo.InvariantCulture);
            }

            return endPos;
        }

        public static int GetHarborUnlockExpEarning(int harborId)
        {
            int expEarning = GetData(harborId).discoverExp;
            return expEarning;
        }

        static void CompleteRowAdd(TDHarbor tdData)
        {

        }

        static public TDTableMetaData metaData
        { 
            get
            {
                return m_MetaData;
            }
        }

        /// <summary>
        /// Clears both collections, then for each row reads it, stores it, and calls Reset and
        /// CompleteRowAdd in that order. Clearing first lets Reload replace the data instead of
        /// logging every id as a duplicate.
        /// </summary>
        static public void Parse(byte[] fileData)
        {
            m_DataCache.Clear();
            m_DataList.Clear();
            DataStreamReader dataR = new DataStreamReader(fileData);
            int cnt = dataR.GetRowCount();
            // Maps each column position in the file to a header number from
            // TDHarbor.GetFieldHeadIndex, which ReadRow switches on.
            int[] fieldIndex = dataR.GetFieldIndex(TDHarbor.GetFieldHeadIndex());
            for (int i = 0; i < cnt; i++)
            {
                TDHarbor memberInstance = new TDHarbor();
                memberInstance.ReadRow(dataR, fieldIndex);
                OnAddRow(memberInstance);
                memberInstance.Reset();

                CompleteRowAdd(memberInstance);
            }
            Log.i(string.Format("Parse Success TDHarbor"));
        }

        static void OnAddRow(TDHarbor memberInstance)
        {
            int memberKeyId = memberInstance.harborID;
            // The first row with an id wins; a repeat is logged and kept out of both collections,
            // so count and dataList.Count stay equal.
            if (m_DataCache.ContainsKey(memberKeyId))
            {
                Log.e(string.Format("Invaild,  TDHarborTable Id already exists {0}", memberKeyId));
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
        /// Returns the live list, which Parse clears and refills in place; a caller holding it sees
        /// reloads, and any change it makes alters the table.
        /// </summary>
        static public List<TDHarbor> dataList
        {
            get
            {
                return m_DataList;
            }
        }

        static public TDHarbor GetData(int key)
        {
            if (m_DataCache.ContainsKey(key))
            {
                return m_DataCache[key];
            }
            Log.w(string.Format("Can't find key {0} in TDHarbor", key));
            return null;
        }
    }

}
