/*
 * Holds one parsed row of the SocialAdapter table: an int id and a market url string. ReadRow
 * fills them from the cells whose headers GetFieldHeadIndex maps to 0 and 1.
 */
using System.Collections.Generic;

namespace Ixberex
{
    /// <summary>
    /// One market page: the address the rate flow opens.
    /// </summary>
    public class TDSocialAdapter
    {
        private int m_Id;
        private string m_MarketUrl;

        public int id
        {
            get { return m_Id; }
        }

        public string marketUrl
        {
            get { return m_MarketUrl; }
        }

        public void ReadRow(DataStreamReader dataR, int[] fieldIndex)
        {
            int field;
            while ((field = dataR.MoreFieldOnRow()) != -1)
            {
                switch (fieldIndex[field])
                {
                    case 0:
                        m_Id = dataR.ReadInt();
                        break;
                    case 1:
                        m_MarketUrl = dataR.ReadString();
                        break;
                    // Cells under any other header are not stored, and a missing MarketUrl column
                    // leaves marketUrl null.
                    default:
                        break;
                }
            }
        }

        public static Dictionary<string, int> GetFieldHeadIndex()
        {
            // The capacity of 2 matches the two headers added below.
            Dictionary<string, int> headFieldIndex = new Dictionary<string, int>(2);
            headFieldIndex.Add("Id", 0);
            headFieldIndex.Add("MarketUrl", 1);
            return headFieldIndex;
        }
    }
}
