using System.Collections.Generic;

namespace Ixberex
{
    /// <summary>
    /// One ad network set-up: the SDKAdapterConfig class to create and the app ids it carries.
    /// </summary>
    public class TDAdConfig
    {
        private int m_Id;
        private string m_ConfigClass;
        private string m_AppIDAndroid;
        private string m_AppIDIos;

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

        public string appIDIos
        {
            get { return m_AppIDIos; }
        }

        public void ReadRow(DataStreamReader dataR, int[] filedIndex)
        {
            int field;
            while ((field = dataR.MoreFieldOnRow()) != -1)
            {
                switch (filedIndex[field])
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
                    case 3:
                        m_AppIDIos = dataR.ReadString();
                        break;
                    default:
                        break;
                }
            }
        }

        public static Dictionary<string, int> GetFieldHeadIndex()
        {
            Dictionary<string, int> headFieldIndex = new Dictionary<string, int>(4);
            headFieldIndex.Add("Id", 0);
            headFieldIndex.Add("ConfigClass", 1);
            headFieldIndex.Add("AppIDAndroid", 2);
            headFieldIndex.Add("AppIDIos", 3);
            return headFieldIndex;
        }
    }
}
