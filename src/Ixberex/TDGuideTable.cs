/*
 * Parses the Guide data file into TDGuide rows, held in a dictionary keyed by id and in a list.
 * Parse clears both and adds each row through OnAddRow, which drops a repeated id. It then sorts
 * the list once every row is in, so the file order never matters.
 */
using System.Collections.Generic;

namespace Ixberex
{
    /// <summary>
    /// 新手引导表 [tutorial table]. Guides are kept in id order, the order GuideMgr runs them in.
    /// </summary>
    static public class TDGuideTable
    {
        /// <summary>
        /// Static initialisers run top to bottom, so this delegate must stay above m_MetaData,
        /// which is built with it.
        /// </summary>
        private static DTableOnParse m_OnParse = Parse;
        private static TDTableMetaData m_MetaData = new TDTableMetaData(m_OnParse, "Guide");
        private static Dictionary<int, TDGuide> m_DataCache = new Dictionary<int, TDGuide>();
        private static List<TDGuide> m_DataList = new List<TDGuide>();

        static public TDTableMetaData metaData
        {
            get
            {
                return m_MetaData;
            }
        }

        /// <summary>
        /// Every guide row, sorted by id.
        /// </summary>
        static public List<TDGuide> dataList
        {
            get
            {
                return m_DataList;
            }
        }

        static public void Parse(byte[] fileData)
        {
            m_DataCache.Clear();
            m_DataList.Clear();
            DataStreamReader dataR = new DataStreamReader(fileData);
            int cnt = dataR.GetRowCount();
            int[] fieldIndex = dataR.GetFieldIndex(TDGuide.GetFieldHeadIndex());
            for (int i = 0; i < cnt; i++)
            {
                TDGuide memberInstance = new TDGuide();
                memberInstance.ReadRow(dataR, fieldIndex);
                OnAddRow(memberInstance);
            }
            // Sorting once after all rows are added costs one sort per parse. List.Sort is
            // unstable, but the ids here are already unique, so the result is fully determined.
            m_DataList.Sort((a, b) => a.id.CompareTo(b.id));
            Log.i(string.Format("Parse Success TDGuide, {0} rows", m_DataList.Count));
        }

        static void OnAddRow(TDGuide memberInstance)
        {
            int memberKeyId = memberInstance.id;
            if (m_DataCache.ContainsKey(memberKeyId))
            {
                Log.e(string.Format("Invaild,  TDGuideTable Id already exists {0}", memberKeyId));
            }
            else
            {
                m_DataCache.Add(memberKeyId, memberInstance);
                m_DataList.Add(memberInstance);
            }
        }
    }
}
