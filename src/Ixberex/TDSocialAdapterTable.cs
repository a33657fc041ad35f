/*
 * Parses the SocialAdapter data file into a dictionary keyed by row id. Unlike the other tables it
 * keeps no list, so rows can only be reached one at a time through GetData. Parse clears the
 * dictionary first, so a second parse replaces the rows. When an id repeats, the first row is
 * kept.
 */
using System.Collections.Generic;

namespace Ixberex
{
    /// <summary>
    /// The market pages, keyed by id.
    /// </summary>
    public static class TDSocialAdapterTable
    {
        private static TDTableMetaData m_MetaData = new TDTableMetaData(Parse, "SocialAdapter");
        private static Dictionary<int, TDSocialAdapter> m_DataCache = new Dictionary<int, TDSocialAdapter>();

        public static TDTableMetaData metaData
        {
            get { return m_MetaData; }
        }

        public static void Parse(byte[] fileData)
        {
            m_DataCache.Clear();

            DataStreamReader dataR = new DataStreamReader(fileData);
            int rowCount = dataR.GetRowCount();
            int[] fieldIndex = dataR.GetFieldIndex(TDSocialAdapter.GetFieldHeadIndex());
            for (int i = 0; i < rowCount; i++)
            {
                TDSocialAdapter memberInstance = new TDSocialAdapter();
                memberInstance.ReadRow(dataR, fieldIndex);
                OnAddRow(memberInstance);
            }
            Log.i("Parse Success TDSocialAdapter");
        }

        /// <summary>
        /// Returns null with a warning for an unknown key.
        /// </summary>
        public static TDSocialAdapter GetData(int key)
        {
            TDSocialAdapter data;
            // The key is an int, so there is no null-key case as in the string-keyed tables. An id
            // with no row gives null, which a caller has to check before reading marketUrl.
            if (m_DataCache.TryGetValue(key, out data))
            {
                return data;
            }
            Log.w(string.Format("Can't find key {0} in TDSocialAdapter", key));
            return null;
        }

        /// <summary>
        /// The first row with a key wins; later duplicates are logged and dropped.
        /// </summary>
        private static void OnAddRow(TDSocialAdapter memberInstance)
        {
            int key = memberInstance.id;
            if (m_DataCache.ContainsKey(key))
            {
                Log.e(string.Format("Invalid, TDSocialAdapterTable Id already exists {0}", key));
                return;
            }
            m_DataCache.Add(key, memberInstance);
        }
    }
}
