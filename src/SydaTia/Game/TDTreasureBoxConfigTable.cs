/*
 * Loads the TreasureBoxConfig table from bytes into an id-keyed dictionary and list, and turns
 * four of its rows into reward ranges for normal and rare boxes. Parse(byte[]) fills the raw rows.
 * Init must follow, reading ids 1001 to 1004 as "min|max" pairs into one shared
 * TreasureBoxConfigData. The GetNormal and GetRare methods then draw a random amount from those
 * ranges, so Init must run before any of them.
 */
using System.Collections.Generic;
using UnityEngine;
using Ixberex;


namespace SydaTia.Game
{
	public static class TDTreasureBoxConfigTable
	{
		/// <summary>
		/// Only the byte[] overload of Parse fits here; the other tables pass the same constructor
		/// a void Parse(byte[]).
		/// </summary>
		private static TDTableMetaData m_MetaData = new TDTableMetaData(Parse, "TreasureBoxConfig");
		private static Dictionary<int, TDTreasureBoxConfig> m_DataCache = new Dictionary<int, TDTreasureBoxConfig>();
		private static List<TDTreasureBoxConfig> m_DataList = new List<TDTreasureBoxConfig>();

		private static void CompleteRowAdd(TDTreasureBoxConfig tdData)
		{
			
		}

		public class TreasureBoxConfigData 
		{
			public int[] normalBoxGold;
			public int[] normalBoxDiamond;
			public int[] rareBoxDiamond;
			public int[] rareBoxTP;
		}

		/// <summary>
		/// Set only by Init, and null until then.
		/// </summary>
		private static TreasureBoxConfigData s_treasureBoxConfigData;

        public static void Init()
        {
			s_treasureBoxConfigData = new TreasureBoxConfigData();
            s_treasureBoxConfigData.normalBoxGold = Parse(GetData(1001).value);
            s_treasureBoxConfigData.normalBoxDiamond = Parse(GetData(1002).value);
            s_treasureBoxConfigData.rareBoxDiamond = Parse(GetData(1003).value);
            s_treasureBoxConfigData.rareBoxTP = Parse(GetData(1004).value);
        }

        public static int GetNormalBoxGold()
		{
			int value = GetRandomValue(s_treasureBoxConfigData.normalBoxGold);

			return value;
		}

		public static int GetNormalBoxDiamond()
		{
			int value = GetRandomValue(s_treasureBoxConfigData.normalBoxDiamond);
			return value;
		}

		public static int GetRareBoxDiamond()
		{
			int value = GetRandomValue(s_treasureBoxConfigData.rareBoxDiamond);
			return value;
		}

		public static int GetRareBoxTP()
		{
			int value = GetRandomValue(s_treasureBoxConfigData.rareBoxTP);
			return value;
		}

		private static int GetRandomValue(int[] array)
		{
			int valueMin = array[0];
			int valueMax = array[1];

			// The int overload of Random.Range excludes the max, so a range of "10|20" yields 10
			// to 19.
			int value = UnityEngine.Random.Range(valueMin, valueMax);
			return value;
		}

		private static int[] Parse(string value)
		{
			// Reads only the first two '|' items: "5|15" gives {5, 15}. Extra items are ignored,
			// and fewer than two items throw.
			int[] array = new int[2];

			string[] strs = value.Split('|');
			array[0] = int.Parse(strs[0]);
			array[1] = int.Parse(strs[1]);

			return array;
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
			// Clearing first means Reload replaces the rows, but s_treasureBoxConfigData keeps its
			// old ranges until Init runs again.
			m_DataCache.Clear();
			m_DataList.Clear();

            DataStreamReader dataR = new DataStreamReader(fileData);
            int rowCount = dataR.GetRowCount();
            int[] fieldIndex = dataR.GetFieldIndex(TDTreasureBoxConfig.GetFieldHeadIndex());
			for (int i = 0; i < rowCount; i++)
			{
				TDTreasureBoxConfig memberInstance = new TDTreasureBoxConfig();
				memberInstance.ReadRow(dataR, fieldIndex);
				OnAddRow(memberInstance);
				memberInstance.Reset();
				CompleteRowAdd(memberInstance);
			}
			Log.i("Parse Success TDTreasureBoxConfig");
		}
		static void OnAddRow(TDTreasureBoxConfig memberInstance) 
		{
			int key = memberInstance.id;
			// On a repeated id, the first row is kept and the later one is logged and dropped.
			if (m_DataCache.ContainsKey(key))
				Log.e(string.Format("Invaild,  TDTreasureBoxConfigTable Id already exists {0}",key));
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

		public static List<TDTreasureBoxConfig> dataList
		{
			get
			{
				return m_DataList;
			}
		}

		public static TDTreasureBoxConfig GetData(int key) 
		{
			if (m_DataCache.ContainsKey(key))
				return m_DataCache[key];
			Log.w(string.Format("Can't find key {0} in TDTreasureBoxConfig",key));
			return null; 
		}

	}
}
