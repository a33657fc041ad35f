/*
 * One row of the GlobalConfig table, made of an integer id, a string key and a string value.
 * ReadRow fills the row from a DataStreamReader. GetFieldHeadIndex gives the column names that the
 * reader turns into the fieldIndex array ReadRow switches on. GetValue reads the stored text as an
 * int.
 */
using System.Collections.Generic;
using Ixberex;

namespace SydaTia.Game
{
    public class TDGlobalConfig
    {
        public void Reset()
        {
        }
        
        private EInt m_Id = 0;
        public int id
        {
            get { return m_Id; }
        }

        private string m_Key;
        public string key
        {
            get{ return m_Key;}
        }

        private string m_Value;
        public string value
        {
            get{ return m_Value;}
        }
        /// <summary>
        /// int.Parse throws if value is null or is not a whole number, for example "1.5". A row
        /// whose Value column was missing leaves value null.
        /// </summary>
        public int GetValue()
        {
            return String2Int(this.value);
        }
        private int String2Int(string s)
        {
            int result = int.Parse(s);
            return result;
        }
   
        public void ReadRow(DataStreamReader dataR, int[] fieldIndex)
        {
            int readIndex = 0;

               // MoreFieldOnRow returns the next column position on this row, or -1 when the row
               // ends.
               while ((readIndex = dataR.MoreFieldOnRow()) != -1)
            {
                // Each column position maps to 0, 1 or 2 from GetFieldHeadIndex. Any other label
                // falls to default and stores nothing.
                switch (fieldIndex[readIndex])
                {
                    case 0:
                    {
                        m_Id = dataR.ReadInt();
                        break;
                    }
                    case 1:
                    {
                        m_Key = dataR.ReadString();
                        break;
                    }
                    case 2:
                    {
                        m_Value = dataR.ReadString();
                        break;
                    }
                    default:
                        break;
                }
            }
        }

        public static Dictionary<string, int> GetFieldHeadIndex()
        {
            // Each key must match the file's header text exactly. A column whose header differs is
            // not mapped, and its field keeps its default.
            Dictionary<string, int> headFieldIndex = new Dictionary<string, int>(3);
            headFieldIndex.Add("Id",0);
            headFieldIndex.Add("Key",1);
            headFieldIndex.Add("Value",2);
            return headFieldIndex;
        }
    }
}
