using System.Collections.Generic;

namespace Ixberex
{
    /// <summary>
    /// The game's text, keyed by text id. The table holds one language, English.
    /// </summary>
    public static class TDLanguageTable
    {
        private static TDTableMetaData m_MetaData = new TDTableMetaData(Parse, "Language");
        private static Dictionary<string, string> m_DataCache = new Dictionary<string, string>();

        public static TDTableMetaData GetLanguageMetaData()
        {
            return m_MetaData;
        }

        /// <summary>
        /// The first row with a key wins; later duplicates are logged and dropped.
        /// </summary>
        public static void Parse(byte[] fileData)
        {
            m_DataCache.Clear();

            DataStreamReader dataR = new DataStreamReader(fileData);
            int rowCount = dataR.GetRowCount();
            int[] fieldIndex = dataR.GetFieldIndex(GetFieldHeadIndex());
            for (int i = 0; i < rowCount; i++)
            {
                string key = null;
                string value = null;
                int field;
                while ((field = dataR.MoreFieldOnRow()) != -1)
                {
                    switch (fieldIndex[field])
                    {
                        case 0:
                            key = dataR.ReadString();
                            break;
                        case 1:
                            value = dataR.ReadString();
                            break;
                        default:
                            break;
                    }
                }

                if (key == null)
                {
                    continue;
                }
                if (m_DataCache.ContainsKey(key))
                {
                    Log.e(string.Format("Invalid, TDLanguageTable Key already exists {0}", key));
                    continue;
                }
                m_DataCache.Add(key, value);
            }
            Log.i("Parse Success TDLanguageTable");
        }

        /// <summary>
        /// The text for key. An unknown key logs a warning and returns the key itself, so the
        /// label shows which text is missing.
        /// </summary>
        public static string Get(string key)
        {
            string value;
            if (key != null && m_DataCache.TryGetValue(key, out value))
            {
                return value;
            }
            Log.w(string.Format("Can't find key {0} in TDLanguageTable", key));
            return key;
        }

        private static Dictionary<string, int> GetFieldHeadIndex()
        {
            Dictionary<string, int> headFieldIndex = new Dictionary<string, int>(2);
            headFieldIndex.Add("Key", 0);
            headFieldIndex.Add("Value", 1);
            return headFieldIndex;
        }
    }
}
