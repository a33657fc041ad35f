/*
 * Receives gameplay events and turns them into updates of the saved game data. Awake publishes the
 * instance as S, and SetInterestEvent lists the event ids it registers for. HandleEvent checks
 * each event's argument count, unpacks the boxed values and calls the matching GameDataHandler
 * method. Init must run before any event arrives or any getter is used, since the handler field is
 * null until then.
 */
using Ixberex;

namespace SydaTia.Game
{
	public class GameDataMgr : EventObj
	{
		/// <summary>
		/// Set in Awake; the last instance to wake overwrites it.
		/// </summary>
		public static GameDataMgr S = null;
		/// <summary>
		/// Created only by Init; Save, the getters and every HandleMsg method dereference it.
		/// </summary>
		GameDataHandler m_GameDataHandler = null;

		protected override void Awake()
		{
			base.Awake();
			S = this;
		}

		protected override void SetInterestEvent()
		{
			// Lists the event ids this object registers interest in; HandleEvent has a case for
			// each of them.
			m_InterestEvents = new int[]
			{
				(int)EventID.OnNewShipBought,
				(int)EventID.OnAddGoldCount,
				(int)EventID.OnAddDiamondCount,
				(int)EventID.OnTreasureBoxCollected,
				(int)EventID.OnAddExp,
				(int)EventID.OnMonsterKilled,
				(int)EventID.OnMergeShip,
				(int)EventID.OnDragShipFromWorldToMergeContainer,
				(int)EventID.OnDragShipFromMergeContainerToAnother,
				(int)EventID.OnRemoveShipFromMergeContainer,
				(int)EventID.OnAddTalentLevel,
				(int)EventID.OnAddTPCount,
				(int)EventID.OnHarborUnlocked,
				(int)EventID.OnNewWorldUnlocked
			};
		}

		public override void HandleEvent(int eventId, params object[] param)
		{
			// Most cases reject a null or wrongly sized param array with an error log and return
			// before touching data. The three drag and remove ship cases and OnNewWorldUnlocked
			// take no arguments and skip the check.
			switch ((EventID)eventId)
			{
			case EventID.OnNewShipBought:
				// Expects exactly five values in this order: world index, ship index, bought
				// count, container index and a bool for buying with gold.
				if (param == null || param.Length != 5)
				{
					Log.e("Handle msg OnNewShipBought, but param pattern wrong!");
					return;
				}

				HandleMsgOnShipBought(param);
				break;
			case EventID.OnAddGoldCount:
				if (param == null || param.Length != 1)
				{
					Log.e("Handle msg OnAddGoldCount, but param pattern wrong!");
					return;
				}

				HandleMsgOnAddGoldCount(param);
				break;
			case EventID.OnAddDiamondCount:
				if (param == null || param.Length != 1)
				{
					Log.e("Handle msg OnAddDiamondCount, but param pattern wrong!");
					return;
				}

				HandleMsgOnAddDiamondCount(param);
				break;
			case EventID.OnTreasureBoxCollected:
				if (param == null || param.Length != 1)
				{
					Log.e("Handle msg OnTreasureBoxCollected, but param pattern wrong!");
					return;
				}

				HandleMsgAddTreasureBoxCount(param);
				break;
			case EventID.OnAddExp:
				if (param == null || param.Length != 1)
				{
					Log.e("Handle msg OnAddExp, but param pattern wrong!");
					return;
				}

				HandleMsgOnAddExp(param);
				break;
			case EventID.OnMonsterKilled:
				if (param == null || param.Length != 1)
				{
					Log.e("Handle msg OnMonsterKilled, but param pattern wrong!");
					return;
				}

				HandleMsgOnMonsterKilled(param);
				break;
			case EventID.OnDragShipFromMergeContainerToAnother:
				HandleMsgDragShipFromMergeContainerToAnother(param);
				break;
			case EventID.OnDragShipFromWorldToMergeContainer:
				HandleMsgDragShipFromWorldToMergeContainer(param);
				break;
			case EventID.OnMergeShip:
				if (param == null || param.Length != 1)
				{
					Log.e("Handle msg OnMergeShip, but param pattern wrong!");
					return;
				}

				HandleMsgMergeShip(param);
				break;
			case EventID.OnAddTalentLevel:
				// Requires two values; HandleMsgAddTalentLevel passes param[0] on as the talent
				// id.
				if (param == null || param.Length != 2)
				{
					Log.e("Handle msg OnAddTalentLevel, but param pattern wrong!");
					return;
				}

				HandleMsgAddTalentLevel(param);
				break;
			case EventID.OnAddTPCount:
				if (param == null || param.Length != 1)
				{
					Log.e("Handle msg OnAddTPCount, but param pattern wrong!");
					return;
				}

				HandleMsgAddTPCount(param);
				break;
			case EventID.OnHarborUnlocked:
				if (param == null || param.Length != 1)
				{
					Log.e("Handle msg OnHarborUnlocked, but param pattern wrong!");
					return;
				}

				HandleMsgHarborUnlocked(param);
				break;
			case EventID.OnRemoveShipFromMergeContainer:
				HandleMsgRemoveShipFromMergeContainer(param);
				break;
			case EventID.OnNewWorldUnlocked:
				HandleMsgNewWorldUnlocked(param);
				break;
			default:
				// Reached only for ids not handled above; logs the raw id and its enum name.
				Log.e("未知事件  eventId=" + eventId + " (EventID)eventId = " + (EventID)eventId);
				break;
			}
		}

		public void Save()
		{
			m_GameDataHandler.Save();
		}

		/// <summary>
		/// Must be called before events arrive. Constructing the handler loads or defaults the save
		/// and starts auto-save and the boost timer.
		/// </summary>
		public void Init()
		{
			m_GameDataHandler = new GameDataHandler();
		}

		public GameData GetGameData()
		{
			return m_GameDataHandler.GetGameData();
		}

		public PlayerInfoData GetPlayerInfoData()
		{
			return m_GameDataHandler.GetPlayerInfoData();
		}

		public ShipBoughtData GetShipBoughtData()
		{
			return m_GameDataHandler.GetShipBoughtData();
		}

		public int GetUnlockedShipIndex()
		{
			return m_GameDataHandler.GetUnlockedShipIndex();
		}

		public TalentData GetTalentData()
		{
			return m_GameDataHandler.GetTalentData();
		}

		public ShipInUseData GetShipInUseData()
		{
			return m_GameDataHandler.GetShipInUseData();
		}

		public AreaUnlockData GetAreaUnlockedData()
		{
			return m_GameDataHandler.GetAreaUnlockData();
		}
			
		void HandleMsgOnShipBought(params object[] param)
		{
			// Each cast must match the boxed type exactly; for example, a boxed long in param[2]
			// throws InvalidCastException instead of converting.
			int newGameIndex = (int)param[0];
			int shipIndex = (int)param[1];
			int boughtCount = (int)param[2];
			int containerIndex = (int)param[3];
			bool isBoughtByGold = (bool)param[4];
			m_GameDataHandler.OnNewShipBought(newGameIndex, shipIndex, boughtCount, containerIndex, isBoughtByGold);
		}

		void HandleMsgOnAddGoldCount(params object[] param)
		{
			// The value must be boxed as a long; an int boxed by the sender makes this unboxing
			// throw InvalidCastException.
			long count = (long)param[0];

			//save to game data
			m_GameDataHandler.OnAddGoldCount(count);
		}

		void HandleMsgOnAddDiamondCount(params object[] param)
		{
			int count = (int)param[0];

			//save to game data
			m_GameDataHandler.OnAddDiamondCount(count);
		}

		void HandleMsgAddTreasureBoxCount(params object[] param)
		{
			int count = (int)param[0];

			m_GameDataHandler.AddTreasureBoxCount(count);
		}

		void HandleMsgOnAddExp(params object[] param)
		{
			int count = (int)param[0];

			//save to game data
			m_GameDataHandler.OnAddExp(count);

		}

		void HandleMsgOnMonsterKilled(params object[] param)
		{
			int monsterId = (int)param[0];
			m_GameDataHandler.OnMonsterKilled(monsterId);
		}

		void HandleMsgMergeShip(params object[] param)
		{
			int mergedShipIndex = (int)param[0];
			Log.w("======handle ship merge======");
			// Records the merge in the ship bought data first, then refreshes the ship-in-use
			// data.
			m_GameDataHandler.OnShipMerged(mergedShipIndex);
			m_GameDataHandler.OnShipInUseChanged();
		}

		/// <summary>
		/// Drag and remove events need no data from param; each only asks the handler to refresh
		/// the ship-in-use data.
		/// </summary>
		void HandleMsgDragShipFromWorldToMergeContainer(params object[] param)
		{
			m_GameDataHandler.OnShipInUseChanged();
		}

		void HandleMsgRemoveShipFromMergeContainer(params object[] param)
		{
			m_GameDataHandler.OnShipInUseChanged();
		}

		void HandleMsgDragShipFromMergeContainerToAnother(params object[] param)
		{
			m_GameDataHandler.OnShipInUseChanged();
		}

		void HandleMsgAddTalentLevel(object[] param)
		{
			int talentId = (int)param[0];
			m_GameDataHandler.OnAddTalentLevel(talentId);
		}

		void HandleMsgAddTPCount(object[] param)
		{
			int count = (int)param[0];
			m_GameDataHandler.OnAddTPCount(count);
		}

		void HandleMsgHarborUnlocked(object[] param)
		{
			int harborId = (int)param[0];
			m_GameDataHandler.OnHarborUnlocked(harborId);
		}

		/// <summary>
		/// Needs no arguments; GameDataHandler updates ship-in-use, area unlock and player info
		/// data in turn.
		/// </summary>
		void HandleMsgNewWorldUnlocked(object[] param)
		{
			m_GameDataHandler.OnNewWorldUnlocked();
		}
	}
}
