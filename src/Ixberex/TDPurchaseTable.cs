/*
 * Parses the Purchase data file into a dictionary keyed by TDPurchase.key and a list kept in file
 * order. Parse clears both before reading, so calling it again replaces the old products instead
 * of adding to them. GetData serves lookups by key, and dataList holds every kept product, leaving
 * out any row whose key repeats an earlier one.
 */
using System.Collections.Generic;

namespace Ixberex
{
    /// <summary>
    /// The in-app products, keyed by TDPurchase.key.
    /// </summary>
    public static class TDPurchaseTable
    {
        private static TDTableMetaData m_MetaData = new TDTableMetaData(Parse, "Purchase");
        private static Dictionary<string, TDPurchase> m_DataCache = new Dictionary<string, TDPurchase>();
        private static List<TDPurchase> m_DataList = new List<TDPurchase>();

        public static TDTableMetaData metaData
        {
            get { return m_MetaData; }
        }

        public static List<TDPurchase> dataList
        {
            get { return m_DataList; }
        }

        public static void Parse(byte[] fileData)
        {
            m_DataCache.Clear();
            m_DataList.Clear();

            DataStreamReader dataR = new DataStreamReader(fileData);
            int rowCount = dataR.GetRowCount();
            int[] fieldIndex = dataR.GetFieldIndex(TDPurchase.GetFieldHeadIndex());
            for (int i = 0; i < rowCount; i++)
            {
                TDPurchase memberInstance = new TDPurchase();
                memberInstance.ReadRow(dataR, fieldIndex);
                // Going through OnAddRow keeps the list and the dictionary in step: a row goes
                // into both or into neither.
                OnAddRow(memberInstance);
            }
            Log.i("Parse Success TDPurchase");
        }

        /// <summary>
        /// Returns null with a warning for an unknown key.
        /// </summary>
        public static TDPurchase GetData(string key)
        {
            TDPurchase data;
            // TryGetValue throws ArgumentNullException for a null key, so only non-null keys reach
            // the warning path.
            if (m_DataCache.TryGetValue(key, out data))
            {
                return data;
            }
            Log.w(string.Format("Can't find key {0} in TDPurchase", key));
            return null;
        }

        /// <summary>
        /// The first row with a key wins; later duplicates are logged and dropped.
        /// </summary>
        private static void OnAddRow(TDPurchase memberInstance)
        {
            string key = memberInstance.key;
            // The dictionary uses the default ordinal string comparison, so "P1" and "p1" count as
            // different keys.
            if (m_DataCache.ContainsKey(key))
            {
                Log.e(string.Format("Invalid, TDPurchaseTable Key already exists {0}", key));
                return;
            }
            m_DataCache.Add(key, memberInstance);
            m_DataList.Add(memberInstance);
        }
    }
}
