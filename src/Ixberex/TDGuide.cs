using System.Collections.Generic;

namespace Ixberex
{
    /// <summary>
    /// One row of the "Guide" table: a guide id and the triggers that must all be ready before it
    /// starts. Trigger cells list "ClassName:param,param" entries separated by ';'.
    /// </summary>
    public class TDGuide
    {
        int m_Id;
        string m_Trigger;

        public int id
        {
            get
            {
                return m_Id;
            }
        }

        public string trigger
        {
            get
            {
                return m_Trigger;
            }
        }

        public void ReadRow(DataStreamReader dataR, int[] fieldIndex)
        {
            int readIndex = 0;
            while ((readIndex = dataR.MoreFieldOnRow()) != -1)
            {
                switch (fieldIndex[readIndex])
                {
                    case 0:
                        m_Id = dataR.ReadInt();
                        break;
                    case 1:
                        m_Trigger = dataR.ReadString();
                        break;
                    default:
                        break;
                }
            }
        }

        public static Dictionary<string, int> GetFieldHeadIndex()
        {
            Dictionary<string, int> fieldHeadNames = new Dictionary<string, int>(2);

            fieldHeadNames.Add("Id", 0);
            fieldHeadNames.Add("Trigger", 1);

            return fieldHeadNames;
        }
    }
}
