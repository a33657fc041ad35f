/*
 * Holds one parsed row of the GuideStep table. ReadRow stores each cell under the header number
 * that GetFieldHeadIndex assigns: Id 0, GuideId 1, Trigger 2, Command 3. Trigger and command are
 * kept as the raw cell strings, and nothing here splits them.
 */
using System.Collections.Generic;

namespace Ixberex
{
    /// <summary>
    /// One row of the "GuideStep" table: a step of guide GuideId. The step waits for its triggers,
    /// then runs its commands. Trigger and Command cells list "ClassName:param,param" entries
    /// separated by ';'.
    /// </summary>
    public class TDGuideStep
    {
        int m_Id;
        int m_GuideId;
        string m_Trigger;
        string m_Command;

        public int id
        {
            get
            {
                return m_Id;
            }
        }

        public int guideId
        {
            get
            {
                return m_GuideId;
            }
        }

        public string trigger
        {
            get
            {
                return m_Trigger;
            }
        }

        public string command
        {
            get
            {
                return m_Command;
            }
        }

        public void ReadRow(DataStreamReader dataR, int[] fieldIndex)
        {
            // readIndex is the cell's column position, or -1 once the row is exhausted, which ends
            // the loop.
            int readIndex = 0;
            while ((readIndex = dataR.MoreFieldOnRow()) != -1)
            {
                switch (fieldIndex[readIndex])
                {
                    case 0:
                        m_Id = dataR.ReadInt();
                        break;
                    case 1:
                        m_GuideId = dataR.ReadInt();
                        break;
                    case 2:
                        m_Trigger = dataR.ReadString();
                        break;
                    case 3:
                        m_Command = dataR.ReadString();
                        break;
                    // Unknown columns are not stored, and a column absent from the file leaves its
                    // field at 0 or null, so a step with no Trigger cell has a null trigger.
                    default:
                        break;
                }
            }
        }

        public static Dictionary<string, int> GetFieldHeadIndex()
        {
            // The capacity of 4 matches the four headers added below.
            Dictionary<string, int> fieldHeadNames = new Dictionary<string, int>(4);

            fieldHeadNames.Add("Id", 0);
            fieldHeadNames.Add("GuideId", 1);
            fieldHeadNames.Add("Trigger", 2);
            fieldHeadNames.Add("Command", 3);

            return fieldHeadNames;
        }
    }
}
