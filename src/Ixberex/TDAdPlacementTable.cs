/*
 * Parses the AdPlacement data file into a dictionary keyed by placement id and a list kept in file
 * order. Parse clears both before reading, so a reparse replaces the old rows. AdsMgr uses GetData
 * to fetch unit ids and walks dataList to bind placements to configs.
 */
using System.Collections.Generic;

namespace Ixberex
{
    /// <summary>
    /// The ad placements, keyed by placement id.
    /// </summary>
    public static class TDAdPlacementTable
    {
        private static TDTableMetaData m_MetaData = new TDTableMetaData(Parse, "AdPlacement");
        private static Dictionary<string, TDAdPlacement> m_DataCache = new Dictionary<string, TDAdPlacement>();
        private static List<TDAdPlacement> m_DataList = new List<TDAdPlacement>();

        public static TDTableMetaData metaData
        {
            get { return m_MetaData; }
        }

        public static List<TDAdPlacement> dataList
        {
            get { return m_DataList; }
        }

        public static void Parse(byte[] fileData)
        {
            // Both containers are cleared together so the list never holds a row the dictionary
            // lacks.
            m_DataCache.Clear();
            m_DataList.Clear();

            DataStreamReader dataR = new DataStreamReader(fileData);
            int rowCount = dataR.GetRowCount();
            int[] fieldIndex = dataR.GetFieldIndex(TDAdPlacement.GetFieldHeadIndex());
            for (int i = 0; i < rowCount; i++)
            {
                TDAdPlacement memberInstance = new TDAdPlacement();
                memberInstance.ReadRow(dataR, fieldIndex);
                // Rows go through OnAddRow instead of straight into the list so that repeated ids
                // are filtered out.
                OnAddRow(memberInstance);
            }
            Log.i("Parse Success TDAdPlacement");
        }

        /// <summary>
        /// Returns null with a warning for an unknown key.
        /// </summary>
        public static TDAdPlacement GetData(string key)
        {
            TDAdPlacement data;
            // TryGetValue throws ArgumentNullException for a null key, so only non-null keys can
            // reach the warning path.
            if (m_DataCache.TryGetValue(key, out data))
            {
                return data;
            }
            Log.w(string.Format("Can't find key {0} in TDAdPlacement", key));
            return null;
        }

        /// <summary>
        /// The first row with a key wins; later duplicates are logged and dropped.
        /// </summary>
        private static void OnAddRow(TDAdPlacement memberInstance)
        {
            string key = memberInstance.placementID;
            // Because a dropped duplicate reaches neither container, dataList and GetData always
            // agree on which row a key means.
            if (m_DataCache.ContainsKey(key))
            {
                Log.e(string.Format("Invalid, TDAdPlacementTable Id already exists {0}", key));
                return;
            }
            m_DataCache.Add(key, memberInstance);
            m_DataList.Add(memberInstance);
        }
    }
}
