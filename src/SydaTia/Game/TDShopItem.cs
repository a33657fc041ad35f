/*
 * Holds one row of the shop item table: an integer id plus tab, key and value strings.
 * TDShopItemTable creates one instance per row, fills it through ReadRow using the column map
 * built from GetFieldHeadIndex, and then files it by id. Fields are set only by ReadRow and are
 * exposed read-only.
 */
using System;
using System.Collections.Generic;
using Ixberex;
using UnityEngine;

namespace SydaTia.Game
{
    public class TDShopItem
    {
        /// <summary>
        /// EInt converts to and from int implicitly, which both the initialiser and the id getter
        /// rely on.
        /// </summary>
        private EInt m_Id = 0;
		private String m_ItemTab;
		private String m_Key;
		private String m_Value;
		
		public TDShopItem()
		{
		}

		/// <summary>
		/// Empty; the table calls it after each row has been added.
		/// </summary>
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

        public string itemTab 
        {
            get
            {
                return m_ItemTab;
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
        /// Reads fields until MoreFieldOnRow returns -1. fieldIndex turns the file's column
        /// position into the case number set in GetFieldHeadIndex, so the two must stay in step.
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
				// A mapped value outside 0 to 3 falls to default and sets nothing.
				switch(fieldIndex[readIndex])
				{
					case 0: //Id
						{
						m_Id = dataR.ReadInt();
							break;
						}
					case 1: //ItemTab
						{
						m_ItemTab = dataR.ReadString();
							break;
						}
					case 2: //Key
						{
						m_Key = dataR.ReadString();
							break;
						}
					case 3: //Value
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
		/// Keys must match the column headers in the data file exactly, and the numbers are the
		/// ReadRow case labels, so adding a column means changing both.
		/// </summary>
		public static Dictionary<string, int> GetFieldHeadIndex()
		{
			Dictionary<string, int> fieldHead = new Dictionary<string, int>(4);
			fieldHead.Add("Id", 0);
			fieldHead.Add("ItemTab", 1);
			fieldHead.Add("Key", 2);
			fieldHead.Add("Value", 3);
			return fieldHead;
		}
    }
}
