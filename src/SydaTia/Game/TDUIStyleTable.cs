/*
 * Loads the UIStyle table from bytes into an id-keyed dictionary and list, and answers whether a
 * UI id is full screen. Parse clears both collections and adds each row through OnAddRow; Reload
 * parses again. GetData returns a row, or logs a warning and returns null. GetScreenIsFullByUIId
 * reads the same dictionary, so it reflects the latest Parse.
 */
using System.Collections.Generic;
using UnityEngine;
using Ixberex;


namespace SydaTia.Game
{
	public static class TDUIStyleTable
	{
		private static TDTableMetaData m_MetaData = new TDTableMetaData(Parse, "UIStyle");
		private static Dictionary<int, TDUIStyle> m_DataCache = new Dictionary<int, TDUIStyle>();
		private static List<TDUIStyle> m_DataList = new List<TDUIStyle>();

		private static void CompleteRowAdd(TDUIStyle tdData)
		{
			
		}

        public static bool GetScreenIsFullByUIId(int uiid)
        {
			if (m_DataCache.ContainsKey(uiid))
			{
				var uiTypeInstance = m_DataCache[uiid];

				// Only type 1 counts as full screen; any other type returns false.
				return uiTypeInstance.uIType == 1;
			}

			Log.w(string.Format("Can't find key {0} in TDUIStyle", uiid));

			// An unknown id is logged and treated as not full screen.
			return false;
		}

		public static TDTableMetaData metaData 
		{
			get
			{ 
				return m_MetaData;  
			}
		}
		public static void Parse(byte[] fileData) 
		{
			m_DataCache.Clear();
			m_DataList.Clear();

            DataStreamReader dataR = new DataStreamReader(fileData);
            int rowCount = dataR.GetRowCount();
            int[] fieldIndex = dataR.GetFieldIndex(TDUIStyle.GetFieldHeadIndex());
			for (int i = 0; i < rowCount; i++)
			{
				TDUIStyle memberInstance = new TDUIStyle();
				memberInstance.ReadRow(dataR, fieldIndex);
				OnAddRow(memberInstance);
				memberInstance.Reset();
				CompleteRowAdd(memberInstance);
			}
			Log.i("Parse Success TDUIStyle");
		}
		static void OnAddRow(TDUIStyle memberInstance) 
		{
			int key = memberInstance.uIID;
			// On a repeated id, the first row is kept and the later one is logged and dropped.
			if (m_DataCache.ContainsKey(key))
				Log.e(string.Format("Invaild,  TDUIStyleTable Id already exists {0}",key));
			else
			{
				m_DataCache.Add(key, memberInstance);
				m_DataList.Add(memberInstance);
			}
		}
        public static void Reload(byte[] fileData) 
		{
			Parse(fileData);
		}

		public static int count
		{
			get
			{
				return m_DataCache.Count;
			}
		}

		public static List<TDUIStyle> dataList
		{
			get
			{
				return m_DataList;
			}
		}

		public static TDUIStyle GetData(int key) 
		{
			if (m_DataCache.ContainsKey(key))
				return m_DataCache[key];
			Log.w(string.Format("Can't find key {0} in TDUIStyle",key));
			return null; 
		}

	}
}
