/*
 * Holds one row of the treasure box config table: an integer id with key and value strings.
 * TDTreasureBoxConfigTable creates one instance per row, fills it through ReadRow and files it by
 * id. Its Init later splits selected values into min and max numbers.
 */
using System;
using System.Collections.Generic;
using Ixberex;
using UnityEngine;

namespace SydaTia.Game
{
    public class TDTreasureBoxConfig
    {
        /// <summary>
        /// EInt converts implicitly to and from int, as the initialiser and the getter show.
        /// </summary>
        private EInt m_Id = 0;
		private String m_Key;
		private String m_Value;
		
		public TDTreasureBoxConfig()
		{
		}

		public void Reset()
		{
		}

		public int id 
        {
            get
            {
                return m_Id;
            }
        }

        public string key 
        {
            get
            {
                return m_Key;
            }
        }

        public string value 
        {
            get
            {
                return m_Value;
            }
        }

        /// <summary>
        /// Reads fields until MoreFieldOnRow returns -1. Case numbers come from GetFieldHeadIndex
        /// through fieldIndex.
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
				// A mapped value outside 0 to 2 falls to default and sets nothing.
				switch(fieldIndex[readIndex])
				{
					case 0: //Id
						{
						m_Id = dataR.ReadInt();
							break;
						}
					case 1: //Key
						{
						m_Key = dataR.ReadString();
							break;
						}
					case 2: //Value
						{
						m_Value = dataR.ReadString();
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
		/// labels.
		/// </summary>
		public static Dictionary<string, int> GetFieldHeadIndex()
		{
			Dictionary<string, int> fieldHead = new Dictionary<string, int>(3);
			fieldHead.Add("Id", 0);
			fieldHead.Add("Key", 1);
			fieldHead.Add("Value", 2);
			return fieldHead;
		}
    }
}
