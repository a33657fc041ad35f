using System.Collections.Generic;
using Ixberex;

namespace SydaTia.Game
{
    public class TDAchievementType
    {
        public void Reset()
        {
        }
        
        private EInt m_Id = 0;
        public int id
        {
            get { return m_Id; }
        }

        private string m_Process;
        public string process
        {
            get{ return m_Process;}
        }

        /// <summary>
        /// fieldIndex maps each file column to a case label below. Columns with no mapping fall to
        /// default and are not stored. A missing column leaves its field at 0 or null.
        /// </summary>
        public void ReadRow(DataStreamReader dataR, int[] fieldIndex)
        {
            int readIndex = 0;

               while ((readIndex = dataR.MoreFieldOnRow()) != -1)
            {
                switch (fieldIndex[readIndex])
                {
                    case 0:
                    {
                        m_Id = dataR.ReadInt();
                        break;
                    }
                    case 1:
                    {
                        m_Process = dataR.ReadString();
                        break;
                    }
                    default:
                        break;
                }
            }
        }

        /// <summary>
        /// Keys must match the table's column titles exactly. Each number is the case label used in
        /// ReadRow.
        /// </summary>
        public static Dictionary<string, int> GetFieldHeadIndex()
        {
            Dictionary<string, int> headFieldIndex = new Dictionary<string, int>(2);
            headFieldIndex.Add("Id",0);
            headFieldIndex.Add("Process",1);
            return headFieldIndex;
        }
    }
}
