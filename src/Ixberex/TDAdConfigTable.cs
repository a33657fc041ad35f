/*
 * Parses the AdConfig data file into a list of TDAdConfig rows; the metadata is constructed with
 * the Parse callback and the table name. Each Parse empties the list first, so parsing twice does
 * not double the rows. Rows are kept in file order with no check for repeated ids.
 */
using System.Collections.Generic;

namespace Ixberex
{
    /// <summary>
    /// The ad network set-ups, in file order.
    /// </summary>
    public static class TDAdConfigTable
    {
        private static TDTableMetaData m_MetaData = new TDTableMetaData(Parse, "AdConfig");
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
            m_DataList.Clear();

            DataStreamReader dataR = new DataStreamReader(fileData);
            int rowCount = dataR.GetRowCount();
            int[] fieldIndex = dataR.GetFieldIndex(TDAdConfig.GetFieldHeadIndex());
            for (int i = 0; i < rowCount; i++)
            {
                TDAdConfig memberInstance = new TDAdConfig();
                memberInstance.ReadRow(dataR, fieldIndex);
                m_DataList.Add(memberInstance);
            }
            Log.i("Parse Success TDAdConfig");
        }
    }
}
