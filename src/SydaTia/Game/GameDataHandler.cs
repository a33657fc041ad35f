/*
 * Owns the saved GameData and forwards each gameplay record to the matching sub-data object. The
 * constructor loads the save or applies defaults, turns on auto-save, registers CountDownBoost
 * with Timer.S and then initializes player info. GameDataMgr builds one instance in Init and
 * routes its events into these methods.
 */
using UnityEngine;
using Ixberex;

namespace SydaTia.Game
{
	/// <summary>
	/// Inherits m_Data and the load and save machinery from DataClassHandler; s_path exposes the
	/// inherited dataFilePath.
	/// </summary>
	public class GameDataHandler : DataClassHandler<GameData>
	{
		public static string s_path { get { return dataFilePath; } }
		public static DataDirtyRecorder s_DataDirtyRecorder = new DataDirtyRecorder();

		public GameDataHandler ()
		{
			if (!Load ()) m_Data.SetDefaultValue (); // no save yet: a new game starts from the defaults
			EnableAutoSave ();

            Timer.S.Post2Really(CountDownBoost, 1, -1);

            // Runs after loading or applying defaults, so Init sees the final player data either
            // way.
            m_Data.m_PlayerInfoData.Init();
        }

		public GameData GetGameData()
		{
			return m_Data;
		}

		public void Save()
		{
			Save(true);
		}
			
		public PlayerInfoData GetPlayerInfoData()
		{
			return m_Data.m_PlayerInfoData;
		}

		public ShipBoughtData GetShipBoughtData()
		{
			return m_Data.m_ShipBoughtData;
		}

		public TalentData GetTalentData()
		{
			return m_Data.m_TalentData;
		}

		public ShipInUseData GetShipInUseData()
		{
			return m_Data.m_ShipInUseData;
		}

		public AreaUnlockData GetAreaUnlockData()
		{
			return m_Data.m_AreaUnlockData;
		}

		public ShipBoughtData.ShipBoughtDataItem GetShipBoughtDataItem(int newGameIndex, int shipIndex)
		{
			return m_Data.m_ShipBoughtData.GetShipBoughtByGoldData(newGameIndex, shipIndex);
		}

		public int GetUnlockedShipIndex()
		{
			return m_Data.m_ShipBoughtData.GetUnlockedShipIdInWorld();
		}

		public int GetTalentLevel(int id)
		{
			return m_Data.m_TalentData.GetTalentLevel(id);
		}

		//some data records handler
		public void OnNewShipBought(int newGameIndex, int shipIndex, int boughtCount, int containerIndex, bool isBoughtByGold)
		{
			m_Data.m_ShipBoughtData.NewShipBought(newGameIndex, shipIndex, boughtCount, isBoughtByGold);
		}

		public void OnAddGoldCount(long goldCount)
		{
			m_Data.m_PlayerInfoData.AddGoldCount(goldCount);
		}

		public void OnAddDiamondCount(int diamondCount)
		{
			m_Data.m_PlayerInfoData.AddDiamondCount(diamondCount);
		}

		public void OnAddExp(int deltaExp)
		{
			m_Data.m_PlayerInfoData.AddExp(deltaExp);
		}

		public void AddTreasureBoxCount(int count)
		{
			m_Data.m_PlayerInfoData.AddTreasureBoxCount(count);
		}
			
		public void OnMonsterKilled(int monsterId)
		{
			m_Data.m_PlayerInfoData.OnMonsterKilled(monsterId);
		}
			
		public void OnShipInUseChanged()
		{
			m_Data.m_ShipInUseData.OnShipInUseChanged();
		}

		public void OnShipMerged(int mergedShipIndex)
		{
			m_Data.m_ShipBoughtData.OnShipMerged(mergedShipIndex);
		}

		public void OnAddTalentLevel(int talentId)
		{
			m_Data.m_TalentData.AddTalentLevel(talentId);
		}

		public void OnAddTPCount(int count)
		{
			m_Data.m_TalentData.AddTPCount(count);
		}

		public void OnHarborUnlocked(int harborId)
		{
			m_Data.m_AreaUnlockData.OnHarborUnlocked(harborId);
		}

		public void OnNewWorldUnlocked()
		{
			// Updates ship-in-use data first, then area unlock data, which advances the world
			// index and resets the ratio, and then player info.
			m_Data.m_ShipInUseData.OnNewWorldUnlocked();
			m_Data.m_AreaUnlockData.OnNewWorldUnlocked();
			m_Data.m_PlayerInfoData.OnNewWorldLoad();
		}

        public void CountDownBoost(int i)
        {
            // Lowers BoostSeconds by one per call and stops at zero, so a value of 3 reaches 0
            // after three calls and stays there.
            if (GetPlayerInfoData().BoostSeconds > 0)
            {
                GetPlayerInfoData().BoostSeconds--;
            }
        }
    }
}	
