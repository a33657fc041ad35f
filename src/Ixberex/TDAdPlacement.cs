using System.Collections.Generic;

namespace Ixberex
{
    /// <summary>
    /// One ad placement: its id ("ShopReward"), the kind of ad, the AdConfig row it uses and the ad unit ids.
    /// </summary>
    public class TDAdPlacement
    {
        private string m_PlacementID;
        private string m_AdType;
        private int m_AdConfigId;
        private string m_UnitIDAndroid;
        private string m_UnitIDIos;

        public string placementID
        {
            get { return m_PlacementID; }
        }

        public string adType
        {
            get { return m_AdType; }
        }

        public int adConfigId
        {
            get { return m_AdConfigId; }
        }

        public string unitIDAndroid
        {
            get { return m_UnitIDAndroid; }
        }

        public string unitIDIos
        {
            get { return m_UnitIDIos; }
        }

        public void ReadRow(DataStreamReader dataR, int[] filedIndex)
        {
            int field;
            while ((field = dataR.MoreFieldOnRow()) != -1)
            {
                switch (filedIndex[field])
                {
                    case 0:
                        m_PlacementID = dataR.ReadString();
                        break;
                    case 1:
                        m_AdType = dataR.ReadString();
                        break;
                    case 2:
                        m_AdConfigId = dataR.ReadInt();
                        break;
                    case 3:
                        m_UnitIDAndroid = dataR.ReadString();
                        break;
                    case 4:
                        m_UnitIDIos = dataR.ReadString();
                        break;
                    default:
                        break;
                }
            }
        }

        public static Dictionary<string, int> GetFieldHeadIndex()
        {
            Dictionary<string, int> headFieldIndex = new Dictionary<string, int>(5);
            headFieldIndex.Add("PlacementID", 0);
            headFieldIndex.Add("AdType", 1);
            headFieldIndex.Add("AdConfigId", 2);
            headFieldIndex.Add("UnitIDAndroid", 3);
            headFieldIndex.Add("UnitIDIos", 4);
            return headFieldIndex;
        }
    }
}
