/*
 * One row of the Harbor table. It holds an integer ID, name and description text, unlock cost
 * text, three integer values, an unlock flag and start and end position text. ReadRow fills these
 * fields from a DataStreamReader using the fieldIndex array built from GetFieldHeadIndex's column
 * names. A column that is missing or not mapped leaves its field at 0, false or null. No field is
 * parsed further here: the cost and the positions stay as raw strings.
 */
using System.Collections.Generic;
using Ixberex;

namespace SydaTia.Game
{
    public class TDHarbor
    {
        public void Reset()
        {
            
        }
        
        /// <summary>
        /// EInt is assigned from int values and returned as int, so it converts both ways
        /// implicitly.
        /// </summary>
        private EInt m_HarborID = 0;
        public int harborID
        {
            get { return m_HarborID; }
        }

        private string m_HarborName;
        public string harborName
        {
            get{ return m_HarborName;}
        }

        private string m_HarborDescription;
        public string harborDescription
        {
            get{ return m_HarborDescription;}
        }

        /// <summary>
        /// Kept as raw text. Anything that turns it into a number has to parse it where it is used.
        /// </summary>
        private string m_UnlockCost;
        public string unlockCost
        {
            get{ return m_UnlockCost;}
        }

        private EInt m_TpValue = 0;
        public int tpValue
        {
            get { return m_TpValue; }
        }

        private EInt m_DiscoverExp = 0;
        public int discoverExp
        {
            get { return m_DiscoverExp; }
        }

        private EInt m_EraTag = 0;
        public int eraTag
        {
            get { return m_EraTag; }
        }

        /// <summary>
        /// Defaults to false when the column is absent.
        /// </summary>
        private bool m_IsUnlock;
        public bool isUnlock
        {
            get{ return m_IsUnlock;}
        }

        /// <summary>
        /// Position text is stored as read. Nothing here checks or splits its format.
        /// </summary>
        private string m_StartPosition;
        public string startPosition
        {
            get{ return m_StartPosition;}
        }

        private string m_EndPosition;
        public string endPosition
        {
            get{ return m_EndPosition;}
        }

        public void ReadRow(DataStreamReader dataR, int[] fieldIndex)
        {
            int readIndex = 0;

            // The loop runs until MoreFieldOnRow returns -1, at the end of the row.
            while ((readIndex = dataR.MoreFieldOnRow()) != -1)
            {
                // Columns are matched by label, not by position in the file, so the file's column
                // order can differ from the case order.
                switch (fieldIndex[readIndex])
                {
                    case 0:
                        {
                            m_HarborID = dataR.ReadInt();
                            break;
                        }
                    case 1:
                        {
                            m_HarborName = dataR.ReadString();
                            break;
                        }
                    case 2:
                        {
                            m_HarborDescription = dataR.ReadString();
                            break;
                        }
                    case 3:
                        {
                            m_UnlockCost = dataR.ReadString();
                            break;
                        }
                    case 4:
                        {
                            m_TpValue = dataR.ReadInt();
                            break;
                        }
                    case 5:
                        {
                            m_DiscoverExp = dataR.ReadInt();
                            break;
                        }
                    case 6:
                        {
                            m_EraTag = dataR.ReadInt();
                            break;
                        }
                    case 7:
                        {
                            // Read with ReadBool, so the cell must hold text that the reader
                            // accepts as a boolean.
                            m_IsUnlock = dataR.ReadBool();
                            break;
                        }
                    case 8:
                        {
                            m_StartPosition = dataR.ReadString();
                            break;
                        }
                    case 9:
                        {
                            m_EndPosition = dataR.ReadString();
                            break;
                        }
                    // Unmapped columns are skipped, and no field changes for them.
                    default:
                        break;
                }
            }
        }

        public static Dictionary<string, int> GetFieldHeadIndex()
        {
            // The capacity of 10 matches the ten entries below. Each key has to equal the file's
            // header text exactly, or that column falls to default in ReadRow.
            Dictionary<string, int> headFieldIndex = new Dictionary<string, int>(10);
            headFieldIndex.Add("HarborID", 0);
            headFieldIndex.Add("HarborName", 1);
            headFieldIndex.Add("HarborDescription", 2);
            headFieldIndex.Add("UnlockCost", 3);
            headFieldIndex.Add("TpValue", 4);
            headFieldIndex.Add("DiscoverExp", 5);
            headFieldIndex.Add("EraTag", 6);
            headFieldIndex.Add("IsUnlock", 7);
            headFieldIndex.Add("StartPostion", 8);
            headFieldIndex.Add("EndPosition", 9);
            return headFieldIndex;
        }
    }
}
