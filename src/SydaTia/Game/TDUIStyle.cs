/*
 * Holds one row of the UI style table: an integer UI id, a name string and an integer UI type.
 * TDUIStyleTable builds one instance per row through ReadRow, keys it by uIID, and reads uIType to
 * decide whether a UI fills the screen.
 */
using System;
using System.Collections.Generic;
using Ixberex;
using UnityEngine;

namespace SydaTia.Game
{
    public class TDUIStyle
    {
        /// <summary>
        /// EInt converts implicitly to and from int, as the initialisers and getters show.
        /// </summary>
        private EInt m_UIID = 0;
		private String m_UIName;
		private EInt m_UIType = 0;
		
		public TDUIStyle()
		{
		}

		public void Reset()
		{
		}

		public int uIID 
        {
            get
            {
                return m_UIID;
            }
        }

        public string uIName 
        {
            get
            {
                return m_UIName;
            }
        }

        public int uIType 
        {
            get
            {
                return m_UIType;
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
					case 0: //UIID
						{
						m_UIID = dataR.ReadInt();
							break;
						}
					case 1: //UIName
						{
						m_UIName = dataR.ReadString();
							break;
						}
					case 2: //UIType
						{
						m_UIType = dataR.ReadInt();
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
			fieldHead.Add("UIID", 0);
			fieldHead.Add("UIName", 1);
			fieldHead.Add("UIType", 2);
			return fieldHead;
		}
    }
}
