/*
 * Holds one parsed row of the AdConfig table. GetFieldHeadIndex numbers the column headers 0 to 2,
 * the table turns that into the fieldIndex array, and ReadRow walks the row's cells and stores
 * each one under that number.
 */
using System.Collections.Generic;

namespace Ixberex
{
    /// <summary>
    /// One ad network set-up: the SDKAdapterConfig class to create and its app id.
    /// </summary>
    public class TDAdConfig
    {
        private int m_Id;
        private string m_ConfigClass;
        private string m_AppIDAndroid;

        public int id
        {
            get { return m_Id; }
        }

        public string configClass
        {
            get { return m_ConfigClass; }
        }

        public string appIDAndroid
        {
            get { return m_AppIDAndroid; }
        }

        public void ReadRow(DataStreamReader dataR, int[] fieldIndex)
        {
            int field;
            // MoreFieldOnRow yields the next cell's column position, or -1 at the end of the row,
            // and fieldIndex translates that position into the number the switch tests.
            while ((field = dataR.MoreFieldOnRow()) != -1)
            {
                switch (fieldIndex[field])
                {
                    case 0:
                        m_Id = dataR.ReadInt();
                        break;
                    case 1:
                        m_ConfigClass = dataR.ReadString();
                        break;
                    case 2:
                        m_AppIDAndroid = dataR.ReadString();
                        break;
                    // A column whose header is not in GetFieldHeadIndex lands here and fills no
                    // field, and a column missing from the file leaves its field at 0 or null.
                    default:
                        break;
                }
            }
        }

        public static Dictionary<string, int> GetFieldHeadIndex()
        {
            Dictionary<string, int> headFieldIndex = new Dictionary<string, int>(3);
            headFieldIndex.Add("Id", 0);
            headFieldIndex.Add("ConfigClass", 1);
            headFieldIndex.Add("AppIDAndroid", 2);
            return headFieldIndex;
        }
    }
}
