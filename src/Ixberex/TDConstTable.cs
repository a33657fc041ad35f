using System;
using System.Collections.Generic;

namespace Ixberex
{
    /// <summary>
    /// Constants keyed by the member names of an enum (the game's ConstType). Parse reads the
    /// Key/Value rows; InitArrays then builds the value array indexed by the enum's values, which
    /// QueryString reads.
    /// </summary>
    public static class TDConstTable
    {
        private static TDTableMetaData m_MetaData = new TDTableMetaData(Parse, "ConstTable");
        private static Dictionary<string, string> m_DataCache = new Dictionary<string, string>();
        private static string[] m_ValueArray = new string[0];

        public static TDTableMetaData metaData
        {
            get { return m_MetaData; }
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
                    Log.e(string.Format("Invalid, TDConstTable Key already exists {0}", key));
                    continue;
                }
                m_DataCache.Add(key, value);
            }
            Log.i("Parse Success TDConstTable");
        }

        /// <summary>
        /// Builds the value array from the parsed rows: slot (int)member holds the value of the
        /// row keyed by the member's name. A member without a row is logged and stays null.
        /// </summary>
        public static void InitArrays(Type enumType)
        {
            Array members = Enum.GetValues(enumType);
            int size = 0;
            foreach (object member in members)
            {
                size = Math.Max(size, Convert.ToInt32(member) + 1);
            }

            m_ValueArray = new string[size];
            foreach (object member in members)
            {
                string name = Enum.GetName(enumType, member);
                string value;
                if (m_DataCache.TryGetValue(name, out value))
                {
                    m_ValueArray[Convert.ToInt32(member)] = value;
                }
                else
                {
                    Log.w(string.Format("Can't find key {0} in TDConstTable", name));
                }
            }
        }

        /// <summary>
        /// The value for key, or string.Empty with a warning when it has none.
        /// </summary>
        public static string QueryString<T>(T key)
        {
            string value = GetValue(key);
            if (value == null)
            {
                Log.w(string.Format("No const value for {0}", key));
                return string.Empty;
            }
            return value;
        }

        /// <summary>
        /// The value for key, or defaultValue when it has none.
        /// </summary>
        public static string QueryString<T>(T key, string defaultValue)
        {
            return GetValue(key) ?? defaultValue;
        }

        private static string GetValue<T>(T key)
        {
            int index = Convert.ToInt32(key);
            if (index < 0 || index >= m_ValueArray.Length)
            {
                return null;
            }
            return m_ValueArray[index];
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
