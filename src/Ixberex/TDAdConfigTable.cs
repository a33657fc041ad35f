using System.Collections.Generic;

namespace Ixberex
{
    /// <summary>
    /// The ad network set-ups, keyed by id.
    /// </summary>
    public static class TDAdConfigTable
    {
        private static TDTableMetaData m_MetaData = new TDTableMetaData(Parse, "AdConfig");
        private static Dictionary<int, TDAdConfig> m_DataCache = new Dictionary<int, TDAdConfig>();
        private static List<TDAdConfig> m_DataList = new List<TDAdConfig>();

        public static TDTableMetaData metaData
        {
            get { return m_MetaData; }
        }

        public static List<TDAdConfig> dataList
        {
            get { return m_DataList; }
        }

        public static void Parse(byte[] fileData)
        {
            m_DataCache.Clear();
            m_DataList.Clear();

            DataStreamReader dataR = new DataStreamReader(fileData);
            int rowCount = dataR.GetRowCount();
            int[] fieldIndex = dataR.GetFieldIndex(TDAdConfig.GetFieldHeadIndex());
            for (int i = 0; i < rowCount; i++)
            {
                TDAdConfig memberInstance = new TDAdConfig();
                memberInstance.ReadRow(dataR, fieldIndex);
                OnAddRow(memberInstance);
            }
            Log.i("Parse Success TDAdConfig");
        }

        /// <summary>
        /// Returns null with a warning for an unknown key.
        /// </summary>
        public static TDAdConfig GetData(int key)
        {
            TDAdConfig data;
            if (m_DataCache.TryGetValue(key, out data))
            {
                return data;
            }
            Log.w(string.Format("Can't find key {0} in TDAdConfig", key));
            return null;
        }

        /// <summary>
        /// The first row with a key wins; later duplicates are logged and dropped.
        /// </summary>
        private static void OnAddRow(TDAdConfig memberInstance)
        {
            int key = memberInstance.id;
            if (m_DataCache.ContainsKey(key))
            {
                Log.e(string.Format("Invalid, TDAdConfigTable Id already exists {0}", key));
                return;
            }
            m_DataCache.Add(key, memberInstance);
            m_DataList.Add(memberInstance);
        }
    }
}
