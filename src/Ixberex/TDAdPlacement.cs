/*
 * Holds one parsed row of the AdPlacement table. Its adConfigId links it to a TDAdConfig row,
 * which AdsMgr matches against TDAdConfig.id. Cells are matched to fields through the header
 * numbers from GetFieldHeadIndex.
 */
using System.Collections.Generic;

namespace Ixberex
{
    /// <summary>
    /// One ad placement: its id ("ShopReward"), the AdConfig row it uses and its ad unit id.
    /// </summary>
    public class TDAdPlacement
    {
        private string m_PlacementID;
        private int m_AdConfigId;
        private string m_UnitIDAndroid;

        public string placementID
        {
            get { return m_PlacementID; }
        }

        public int adConfigId
        {
            get { return m_AdConfigId; }
        }

        public string unitIDAndroid
        {
            get { return m_UnitIDAndroid; }
        }

        public void ReadRow(DataStreamReader dataR, int[] fieldIndex)
        {
            int field;
            while ((field = dataR.MoreFieldOnRow()) != -1)
            {
                // fieldIndex[field] turns the cell's column position into header number 0 to 2. An
                // unknown header stores nothing, and a missing AdConfigId column leaves 0, which
                // matches only a config row whose id is 0.
                switch (fieldIndex[field])
                {
                    case 0:
                        m_PlacementID = dataR.ReadString();
                        break;
                    case 1:
                        m_AdConfigId = dataR.ReadInt();
                        break;
                    case 2:
                        m_UnitIDAndroid = dataR.ReadString();
                        break;
                    default:
                        break;
                }
            }
        }

        public static Dictionary<string, int> GetFieldHeadIndex()
        {
            Dictionary<string, int> headFieldIndex = new Dictionary<string, int>(3);
            headFieldIndex.Add("PlacementID", 0);
            headFieldIndex.Add("AdConfigId", 1);
            headFieldIndex.Add("UnitIDAndroid", 2);
            return headFieldIndex;
        }
    }
}
