/*
 * Loads the ShopItem table from raw bytes into an id-keyed dictionary and an ordered list, and
 * reads two numeric settings from it. Parse clears both collections, reads every row through
 * TDShopItem.ReadRow and adds each one via OnAddRow; Reload simply parses again. GetData returns
 * the row for an id, or logs a warning and returns null. The ad helpers read rows 1013 and 2007,
 * whose Value holds '|'-separated integers, so Parse must have run before they are called.
 */
using System.Collections.Generic;
using UnityEngine;
using Ixberex;


namespace SydaTia.Game
{
	public static class TDShopItemTable
	{
		private static TDTableMetaData m_MetaData = new TDTableMetaData(Parse, "ShopItem");
		private static Dictionary<int, TDShopItem> m_DataCache = new Dictionary<int, TDShopItem>();
		private static List<TDShopItem> m_DataList = new List<TDShopItem>();

		private static void CompleteRowAdd(TDShopItem tdData)
		{
			
		}

		//获取免费的钻石广告
		public static int[] GetFreeAdAddDiamond()
		{
			string addDiamondStr = GetData(1013).value;

			return Helper.String2IntArray(addDiamondStr, "|");
		}

		//获取任意一个免费的广告金币时间
		public static int GetAdAddGoldTime()
		{
			int[] timeRange = GetFreeAdAddGold();

			// The int overload of Random.Range excludes the max, so a value of "30|60" yields 30
			// to 59.
			int secondTime = Random.Range(timeRange[0], timeRange[1]);

			return secondTime;
		}

		private static int[] GetFreeAdAddGold()
		{
			string addGoldStr = GetData(2007).value;

			return Helper.String2IntArray(addGoldStr, "|");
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
			// Clearing first means Reload replaces the data instead of merging with it.
			m_DataCache.Clear();
			m_DataList.Clear();

            DataStreamReader dataR = new DataStreamReader(fileData);
            int rowCount = dataR.GetRowCount();
            int[] fieldIndex = dataR.GetFieldIndex(TDShopItem.GetFieldHeadIndex());
			for (int i = 0; i < rowCount; i++)
			{
				TDShopItem memberInstance = new TDShopItem();
				memberInstance.ReadRow(dataR, fieldIndex);
				OnAddRow(memberInstance);
				memberInstance.Reset();
				CompleteRowAdd(memberInstance);
			}
			Log.i("Parse Success TDShopItem");
		}
		static void OnAddRow(TDShopItem memberInstance) 
		{
			int key = memberInstance.id;
			// On a repeated id, the first row is kept and the later one is logged and dropped, so
			// count and dataList stay in agreement.
			if (m_DataCache.ContainsKey(key))
				Log.e(string.Format("Invaild,  TDShopItemTable Id already exists {0}",key));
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

		public static List<TDShopItem> dataList
		{
			get
			{
				// Hands out the table's own list, which Parse clears and refills.
				return m_DataList;
			}
		}

		public static TDShopItem GetData(int key) 
		{
			if (m_DataCache.ContainsKey(key))
				return m_DataCache[key];
			Log.w(string.Format("Can't find key {0} in TDShopItem",key));
			return null; 
		}

	}
}
