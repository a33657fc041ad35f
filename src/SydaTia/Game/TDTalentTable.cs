/*
 * Loads the Talent table from bytes into an id-keyed dictionary and an ordered list, then builds
 * parsed Data records for the game's talents. Parse and Reload fill the raw rows. Init must run
 * after Parse: it reads ids 10001 to 10014 and splits their effect and cost strings into arrays.
 * GetTalentData then finds a record by talent type. Init appends to m_TalentDataList without
 * clearing it, so each call adds another set, and GetTalentData returns the first match.
 */
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;
using Ixberex;


namespace SydaTia.Game
{
	public static class TDTalentTable
	{
		private static TDTableMetaData m_MetaData = new TDTableMetaData(Parse, "Talent");
		private static Dictionary<int, TDTalent> m_DataCache = new Dictionary<int, TDTalent>();
		private static List<TDTalent> m_DataList = new List<TDTalent>();

		private static void CompleteRowAdd(TDTalent tdData)
		{
			
		}

		/// <summary>
		/// Filled only by Init, with one parsed Data per talent in id order.
		/// </summary>
		private static List<Data> m_TalentDataList = new List<Data>();

		/// <summary>
		/// Parsed form of one talent row. The offline arrays are set only for OfflineProfit, and
		/// talentEffect only for the other types.
		/// </summary>
		public class Data
		{
			public TalentData.TalentType talentType;
			public string talentTypeStr;
			public string talentName;
			public string talentDes;
			public float[] talentEffect;
			public float[] normalOfflineEffect;
			public float[] videoOfflineEffect;
			public int[] talentCost;
			public int talentMaxLv;
			public int prerequisiteTalent;
			public int prerequisiteTalentLv;
        }

        public static void Init() 
		{
			int talentCount = 14;
			int startTalentId = 10001;

			for (int i = 0; i < talentCount; i++)
			{
				int talentId = startTalentId + i;

				var tableTalentData = GetData(talentId);
				Data data = new Data();
				// The row id doubles as the TalentType value, so id 10001 becomes the enum member
				// whose value is 10001.
				data.talentType = (TalentData.TalentType)tableTalentData.talentID;
				data.talentTypeStr = tableTalentData.talentType;
				data.talentName = tableTalentData.talentName;
				data.talentDes = tableTalentData.talentDescription;

				// Only OfflineProfit stores normal and video pairs, so it goes through the pair
				// parser and leaves talentEffect null.
				if (data.talentType != TalentData.TalentType.OfflineProfit)
				{
					data.talentEffect = ParseTalentEffect(tableTalentData.talentEffect);
				}
				else
				{
					ParseOfflineTalentEffect(tableTalentData.talentEffect, out data.normalOfflineEffect, out data.videoOfflineEffect);
				}

				data.talentCost = ParseTalentCost(tableTalentData.talentCost);
				data.talentMaxLv = tableTalentData.talentMaxLv;
				data.prerequisiteTalent = tableTalentData.prerequisiteTalent;
				data.prerequisiteTalentLv = tableTalentData.prerequisiteTalentLevel;

				m_TalentDataList.Add(data);
			}
		}

		public static Data GetTalentData(TalentData.TalentType talentType)
		{
			// Linear search that returns null when no record has the given type, including before
			// Init has run.
			foreach (var item in m_TalentDataList)
			{
				if (item.talentType.Equals(talentType))
				{
					return item;
				}
			}

			return null;
		}

		/// <summary>
		/// "0.1|0.2|0.5" gives {0.1, 0.2, 0.5}. float.Parse reads '.' as the decimal separator
		/// whatever the current culture, and an empty item throws.
		/// </summary>
		private static float[] ParseTalentEffect(string effect)
		{
			string[] arr = effect.Split('|');

			float[] effectList = new float[arr.Length];

			for (int i = 0; i < arr.Length; i++)
			{
				float value = float.Parse(arr[i], CultureInfo.InvariantCulture);
				effectList[i] = value;
			}

			return effectList;
		}

		private static void ParseOfflineTalentEffect(string effect, out float[] normalOfflineProfit, out float[] videoOfflineProfit)
		{
			string[] arr = effect.Split('|');

			normalOfflineProfit = new float[arr.Length];
			videoOfflineProfit = new float[arr.Length];

			for (int i = 0; i < arr.Length; i++)
			{
				// Each item is "normal,video", so "1.5,3|2,4" gives normal {1.5, 2} and video {3,
				// 4}. An item without a comma throws at str[1].
				string[] str = arr[i].Split(',');
				float normalValue = float.Parse(str[0], CultureInfo.InvariantCulture);
				float videoValue = float.Parse(str[1], CultureInfo.InvariantCulture);

				normalOfflineProfit[i] = normalValue;
				videoOfflineProfit[i] = videoValue;
			}
		}

		private static int[] ParseTalentCost(string talentCost)
		{
			string[] arr = talentCost.Split('|');
			int[] cost = new int[arr.Length];

			for (int i = 0; i < arr.Length; i++)
			{
				// "100|200|400" gives {100, 200, 400}. Unlike the float parses, int.Parse here
				// uses the current culture.
				int value = int.Parse(arr[i]);
				cost[i] = value;
			}
			return cost;
		}

		public static TDTableMetaData metaData 
		{
			get
			{ 
				return m_MetaData;  
			}
		}
		/// <summary>
		/// Rebuilds only the raw rows; m_TalentDataList keeps whatever Init built earlier.
		/// </summary>
		public static void Parse(byte[] fileData) 
		{
			m_DataCache.Clear();
			m_DataList.Clear();

            DataStreamReader dataR = new DataStreamReader(fileData);
            int rowCount = dataR.GetRowCount();
            int[] fieldIndex = dataR.GetFieldIndex(TDTalent.GetFieldHeadIndex());
			for (int i = 0; i < rowCount; i++)
			{
				TDTalent memberInstance = new TDTalent();
				memberInstance.ReadRow(dataR, fieldIndex);
				OnAddRow(memberInstance);
				memberInstance.Reset();
				CompleteRowAdd(memberInstance);
			}
			Log.i("Parse Success TDTalent");
		}
		static void OnAddRow(TDTalent memberInstance) 
		{
			int key = memberInstance.talentID;
			// On a repeated id, the first row is kept and the later one is logged and dropped.
			if (m_DataCache.ContainsKey(key))
				Log.e(string.Format("Invaild,  TDTalentTable Id already exists {0}",key));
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

		public static List<TDTalent> dataList
		{
			get
			{
				return m_DataList;
			}
		}

		public static TDTalent GetData(int key) 
		{
			if (m_DataCache.ContainsKey(key))
				return m_DataCache[key];
			Log.w(string.Format("Can't find key {0} in TDTalent",key));
			return null; 
		}

	}
}
