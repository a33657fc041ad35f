/*
 * Parses the GuideStep data file into a dictionary keyed by step id and a list in file order.
 * Parse clears both first and drops any row whose id was already seen. GetGuideStepList filters
 * the list by guide id and sorts the matches by step id, so the order of rows in the file never
 * changes the order in which steps run.
 */
using System.Collections.Generic;

namespace Ixberex
{
    /// <summary>
    /// 新手引导步骤表 [tutorial step table].
    /// </summary>
    static public class TDGuideStepTable
    {
        /// <summary>
        /// Static field initialisers run in textual order, so this delegate must stay above
        /// m_MetaData; moved below it, m_MetaData would be built with a null callback.
        /// </summary>
        private static DTableOnParse m_OnParse = Parse;
        private static TDTableMetaData m_MetaData = new TDTableMetaData(m_OnParse, "GuideStep");
        private static Dictionary<int, TDGuideStep> m_DataCache = new Dictionary<int, TDGuideStep>();
        private static List<TDGuideStep> m_DataList = new List<TDGuideStep>();

        static public TDTableMetaData metaData
        {
            get
            {
                return m_MetaData;
            }
        }

        /// <summary>
        /// The steps of one guide in id order, the order they run in. Empty for an unknown guide.
        /// </summary>
        static public List<TDGuideStep> GetGuideStepList(int guideId)
        {
            // A new list is built on every call, so callers may reorder or trim it without
            // affecting the table.
            List<TDGuideStep> result = new List<TDGuideStep>();
            for (int i = 0; i < m_DataList.Count; i++)
            {
                if (m_DataList[i].guideId == guideId)
                {
                    result.Add(m_DataList[i]);
                }
            }
            result.Sort((a, b) => a.id.CompareTo(b.id));
            return result;
        }

        static public void Parse(byte[] fileData)
        {
            m_DataCache.Clear();
            m_DataList.Clear();
            DataStreamReader dataR = new DataStreamReader(fileData);
            int cnt = dataR.GetRowCount();
            int[] fieldIndex = dataR.GetFieldIndex(TDGuideStep.GetFieldHeadIndex());
            for (int i = 0; i < cnt; i++)
            {
                TDGuideStep memberInstance = new TDGuideStep();
                memberInstance.ReadRow(dataR, fieldIndex);
                OnAddRow(memberInstance);
            }
            Log.i(string.Format("Parse Success TDGuideStep, {0} rows", m_DataList.Count));
        }

        static void OnAddRow(TDGuideStep memberInstance)
        {
            int memberKeyId = memberInstance.id;
            if (m_DataCache.ContainsKey(memberKeyId))
            {
                Log.e(string.Format("Invaild,  TDGuideStepTable Id already exists {0}", memberKeyId));
            }
            else
            {
                m_DataCache.Add(memberKeyId, memberInstance);
                m_DataList.Add(memberInstance);
            }
        }
    }
}
