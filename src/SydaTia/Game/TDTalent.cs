/*
 * Holds one row of the talent table: id, type, name, description, effect and cost strings, maximum
 * level, and a prerequisite talent with its level. TDTalentTable builds one instance per row
 * through ReadRow and keys it by talentID. Its Init then turns the rows into parsed Data records.
 * Effect and cost stay as raw strings here and are split on '|' there. Fields are set only by
 * ReadRow and are exposed read-only.
 */
using System;
using System.Collections.Generic;
using Ixberex;
using UnityEngine;

namespace SydaTia.Game
{
    public class TDTalent
    {
        /// <summary>
        /// TDTalentTable.Init casts this id to TalentData.TalentType, so the ids in the file act as
        /// that enum's values.
        /// </summary>
        private EInt m_TalentID = 0;
		private String m_TalentType;
		private String m_TalentName;
		private String m_TalentDescription;
		/// <summary>
		/// Either '|'-separated numbers or, for the OfflineProfit talent, '|'-separated
		/// "normal,video" pairs; TDTalentTable parses it according to the talent type.
		/// </summary>
		private String m_TalentEffect;
		/// <summary>
		/// Holds '|'-separated integers, which TDTalentTable.ParseTalentCost turns into an array.
		/// </summary>
		private String m_TalentCost;
		private EInt m_TalentMaxLv = 0;
		/// <summary>
		/// Id of another talent row, copied unchanged into Data.prerequisiteTalent.
		/// </summary>
		private EInt m_PrerequisiteTalent = 0;
		private EInt m_PrerequisiteTalentLevel = 0;
		
		public TDTalent()
		{
		}

		/// <summary>
		/// Empty; the table calls it after each row has been added.
		/// </summary>
		public void Reset()
		{
		}

		public int talentID 
        {
            get
            {
                return m_TalentID;
            }
        }

        public string talentType 
        {
            get
            {
                return m_TalentType;
            }
        }

        public string talentName 
        {
            get
            {
                return m_TalentName;
            }
        }

        public string talentDescription 
        {
            get
            {
                return m_TalentDescription;
            }
        }

        public string talentEffect 
        {
            get
            {
                return m_TalentEffect;
            }
        }

        public string talentCost 
        {
            get
            {
                return m_TalentCost;
            }
        }

        public int talentMaxLv 
        {
            get
            {
                return m_TalentMaxLv;
            }
        }

        public int prerequisiteTalent 
        {
            get
            {
                return m_PrerequisiteTalent;
            }
        }

        public int prerequisiteTalentLevel 
        {
            get
            {
                return m_PrerequisiteTalentLevel;
            }
        }

        /// <summary>
        /// Reads fields until MoreFieldOnRow returns -1. fieldIndex maps the file's column position
        /// to the case numbers from GetFieldHeadIndex. Integer columns go through ReadInt into EInt
        /// and string columns through ReadString.
        /// </summary>
        public void ReadRow(DataStreamReader dataR, int[] fieldIndex)
		{
			while (true)
			{
				int readIndex = dataR.MoreFieldOnRow();
				if (readIndex == -1)
				{
					break;
				}
				// A mapped value outside 0 to 8 falls to default and sets nothing.
				switch(fieldIndex[readIndex])
				{
					case 0: //TalentID
						{
						m_TalentID = dataR.ReadInt();
							break;
						}
					case 1: //TalentType
						{
						m_TalentType = dataR.ReadString();
							break;
						}
					case 2: //TalentName
						{
						m_TalentName = dataR.ReadString();
							break;
						}
					case 3: //TalentDescription
						{
						m_TalentDescription = dataR.ReadString();
							break;
						}
					case 4: //TalentEffect
						{
						m_TalentEffect = dataR.ReadString();
							break;
						}
					case 5: //TalentCost
						{
						m_TalentCost = dataR.ReadString();
							break;
						}
					case 6: //TalentMaxLv
						{
						m_TalentMaxLv = dataR.ReadInt();
							break;
						}
					case 7: //PrerequisiteTalent
						{
						m_PrerequisiteTalent = dataR.ReadInt();
							break;
						}
					case 8: //PrerequisiteTalentLevel
						{
						m_PrerequisiteTalentLevel = dataR.ReadInt();
							break;
						}
					default:
						{
							break;
						}
				}
			}
		}


		/// <summary>
		/// Keys must equal the column headers in the file, and the numbers are ReadRow's case
		/// labels, so adding a column means adding both.
		/// </summary>
		public static Dictionary<string, int> GetFieldHeadIndex()
		{
			Dictionary<string, int> fieldHead = new Dictionary<string, int>(9);
			fieldHead.Add("TalentID", 0);
			fieldHead.Add("TalentType", 1);
			fieldHead.Add("TalentName", 2);
			fieldHead.Add("TalentDescription", 3);
			fieldHead.Add("TalentEffect", 4);
			fieldHead.Add("TalentCost", 5);
			fieldHead.Add("TalentMaxLv", 6);
			fieldHead.Add("PrerequisiteTalent", 7);
			fieldHead.Add("PrerequisiteTalentLevel", 8);
			return fieldHead;
		}
    }
}
