/*
 * Builds the playable world. It picks the world prefab from the current world index, instantiates
 * it under the entity root, fills object pools for ships, monsters, boxes and effects, and spawns
 * pooled objects parented to the world. LoadWorld must run first, because it creates the resource
 * loader and finds the WorldController that the spawn methods parent to. ChangeWorld later swaps
 * the prefab one frame after destroying the old world. Ships are placed on the nearest main
 * waypoint and registered with the gravity attractor and with ShipsMgr.
 */
using UnityEngine;
using Ixberex;
using System.Collections.Generic;

namespace SydaTia.Game
{
	public class WorldLoader : TSingleton<WorldLoader>
	{
		ResLoader m_WorldResLoader;
		Transform m_EntityRoot;
		WorldController m_WorldController;
		bool m_HasSetPosition = false;

		public void LoadWorld(Transform entityRoot)
		{
			m_EntityRoot = entityRoot;
			// Allocated before InstantiateWorld and InitGameObjectPools, which both load through
			// it.
			m_WorldResLoader = ResLoader.Allocate ("WorldResLoader");

			InstantiateWorld();

			// In multi-scene mode InstantiateWorld creates nothing, so the controller is looked up
			// among the objects already in the scene.
			if (m_WorldController == null)
			{
				m_WorldController = Object.FindObjectOfType<WorldController>();
			}

			InitGameObjectPools();
			// Sent after the pools are filled, so listeners can already allocate ships and
			// effects.
			TSingleton<EventSystem>.S.Send (EventID.OnWorldLoaded);
		}

		void InstantiateWorld()
		{
			if (!GameplayMgr.s_UseMultiSceneMode)
			{
				string worldResName = GetWorldPrefabName();
				Object resObjWorld = m_WorldResLoader.LoadSync(worldResName);
				GameObject instantiateWorldObj = Object.Instantiate(resObjWorld, m_EntityRoot) as GameObject;
				m_WorldController = instantiateWorldObj.GetComponent<WorldController>();

				//处理刘海屏适配
				if (TSingleton<ScreenAdjustMgr>.S.GetScreenType() == ScreenType.IPhoneX)
				{
					Log.w("=============has set position============");
					//地球贴图
					if (!m_HasSetPosition)
					{
						Camera.main.transform.Find("PlanetBackground").position += new Vector3(0, -20, 120);
					}
					m_HasSetPosition = true;

					//地球上面的物体
					instantiateWorldObj.transform.position += new Vector3(0, -20, 120);
				}
			}
		}

		public void ChangeWorld()
		{
			if (m_WorldController != null)
			{
				// Unity's Destroy takes effect at the end of the frame, so the new world is built
				// only after the one-frame wait in InstantiateWorldWithDelay.
				Object.Destroy(m_WorldController.gameObject);
				m_WorldController = null;
			}

			TMonoSingleton<GameplayMgr>.S.StartCoroutine(InstantiateWorldWithDelay());
		}

		System.Collections.IEnumerator InstantiateWorldWithDelay()
		{
			yield return null;//延迟一帧

			InstantiateWorld();
			TSingleton<EventSystem>.S.Send(EventID.OnWorldInstantiated);
		}

		string GetShipName(int index)
		{
			return "Ship" + index;
		}

		string GetMonsterName(int index)
		{
			return "Monster" + index;
		}

		void InitGameObjectPools()
		{
			// Pools Ship1 to Ship30 and Monster1 to Monster2, the names that SpawnShip and
			// SpawnMonster build from an id modulo 1000.
			int shipCount = 30;
			for (int i = 1; i <= shipCount; i++)
			{
				string shipName = GetShipName(i);
				TMonoSingleton<GameObjectPoolMgr>.S.AddPool(shipName, m_WorldResLoader.LoadSync(shipName) as GameObject, 5, 1);
			}

			int monsterCount = 2;
			for (int i = 1; i <= monsterCount; i++)
			{
				string monsterName = GetMonsterName(i);
				TMonoSingleton<GameObjectPoolMgr>.S.AddPool(monsterName, m_WorldResLoader.LoadSync(monsterName) as GameObject, 5, 1);
			}

			TMonoSingleton<GameObjectPoolMgr>.S.AddPool("TreasureBoxBig", m_WorldResLoader.LoadSync("TreasureBoxBig") as GameObject, 5, 1);
			TMonoSingleton<GameObjectPoolMgr>.S.AddPool("TreasureBoxSmall", m_WorldResLoader.LoadSync("TreasureBoxSmall") as GameObject, 5, 1);
			TMonoSingleton<GameObjectPoolMgr>.S.AddPool("ShipTrail", m_WorldResLoader.LoadSync("ShipTrail") as GameObject, 30, 10);
			TMonoSingleton<GameObjectPoolMgr>.S.AddPool("CoinEffect", m_WorldResLoader.LoadSync("CoinEffect") as GameObject, 20, 5);
			TMonoSingleton<GameObjectPoolMgr>.S.AddPool("ShipDotTrail", m_WorldResLoader.LoadSync("ShipDotTrail") as GameObject, 60, 10);
			TMonoSingleton<GameObjectPoolMgr>.S.AddPool("WindEffect", m_WorldResLoader.LoadSync("WindEffect") as GameObject, 30, 0);
		}

		public List<GravityBody> SpawnGravityBodiesInWorld()
		{
			List<GravityBody> gravityBodyList = new List<GravityBody>();
			// Needs at least one unlocked harbor: with an empty list, Random.Range(0, 0) returns 0
			// and the indexing below throws.
			List<Harbor> unlockedHarborList = TMonoSingleton<HarborMgr>.S.GetUnlockedHarborList();

			ShipInUseData shipInUseData = GameDataMgr.S.GetShipInUseData();
			foreach (ShipInUseData.ShipInUseItem shipInWorldData in shipInUseData.m_ShipInWorldList)
			{
				//spawn into an harbor
				int randomIndex = Random.Range(0, unlockedHarborList.Count);
				// The harbor position only picks the starting waypoint; SpawnShip moves the ship
				// onto the nearest main waypoint.
				Vector3 spawnPos = unlockedHarborList[randomIndex].transform.position;

				GameObject shipSpawned = SpawnShip(shipInWorldData.m_ShipId, shipInWorldData.m_ShipUid, spawnPos);
				// SpawnShip returns null when no waypoint or pooled object is found, and such
				// ships are left out of the list.
				if (shipSpawned != null)
				{
					gravityBodyList.Add(shipSpawned.GetComponent<GravityBody>());
				}
			}

			return gravityBodyList;
		}

		public GameObject SpawnMonster(int monsterId, Vector3 spawnPos, Quaternion rotation)
		{
			// Keeps the last three digits as the prefab number; for example, id 1002 gives
			// "Monster2".
			int monsterIndex = monsterId % 1000;
			string monsterName = GetMonsterName(monsterIndex);

			GameObject spawnedMonsterObj = TMonoSingleton<GameObjectPoolMgr>.S.Allocate(monsterName);
			// Position is set before SetParent, which by default keeps the world position, so the
			// monster stays at spawnPos.
			spawnedMonsterObj.transform.position = spawnPos;
			spawnedMonsterObj.transform.SetParent(m_WorldController.transform);
			spawnedMonsterObj.transform.rotation = rotation;

			return spawnedMonsterObj;
		}

		public GameObject SpawnTreasureBox(TreasureBoxController.BoxType boxType, Vector3 spawnPos)
		{
			string boxName = string.Empty;
			if (boxType == TreasureBoxController.BoxType.Small)
			{
				boxName = "TreasureBoxSmall";
			}
			else
			{
				boxName = "TreasureBoxBig";
			}

			GameObject spawnedBox = TMonoSingleton<GameObjectPoolMgr>.S.Allocate(boxName);
			spawnedBox.transform.position = spawnPos;
			spawnedBox.transform.SetParent(m_WorldController.transform);

			return spawnedBox;
		}

		public GameObject SpawnCoinEffect(Vector3 spawnPos, Quaternion rotation)
		{
			GameObject shipCoinEffect = TMonoSingleton<GameObjectPoolMgr>.S.Allocate("CoinEffect");
			shipCoinEffect.transform.position = spawnPos;
			shipCoinEffect.transform.SetParent(m_WorldController.transform);
			shipCoinEffect.transform.rotation = rotation;

			return shipCoinEffect;
		}

		public GameObject SpawnShip(int shipIndex, int shipUid, Vector3 spawnPos)
		{
			// For example, ship index 2005 gives "Ship5", while the full index is still stored on
			// the ShipController.
			int shipNameIndex = shipIndex % 1000;
			string shipName = GetShipName(shipNameIndex);

			GameObject spawnedShipObj = null;
			WayPoint spawnedWayPoint = TMonoSingleton<PathMgr>.S.FindNearestMainPoint(spawnPos);
			if (spawnedWayPoint != null)
			{
				//create ship controller instance
				spawnedShipObj = TMonoSingleton<GameObjectPoolMgr>.S.Allocate(shipName);
				if (spawnedShipObj != null)
				{
					ShipController spawnedShip = spawnedShipObj.GetComponent<ShipController>();
					spawnedShip.ShipIndex = shipIndex;
					spawnedShip.Uid = shipUid;
					spawnedShipObj.transform.SetParent(m_WorldController.transform);
					spawnedShipObj.transform.position = spawnedWayPoint.transform.position;

					//get path and gravity of current ship
					var result = TMonoSingleton<PathMgr>.S.FindNextPath(null, spawnedWayPoint);
					// result.Value throws if FindNextPath returns no value. The pair's Key is the
					// clockwise flag and its Value is the path.
					Path p = result.Value.Value;
					bool isClockWise = result.Value.Key;

					GravityBody spawnedShipGravity = spawnedShipObj.GetComponent<GravityBody>();
					spawnedShipGravity.SetPathAndWayPoint(p, isClockWise, spawnedWayPoint);
					// The gravity body gets its path and waypoint, joins the attractor, then the
					// trail is spawned and ShipsMgr records the ship.
					WorldController.S.GravityAttractor.AddGravityBody(spawnedShipGravity);

					spawnedShip.SpawnTrail();

					// ShipsMgr记录生成的 ship
					TMonoSingleton<ShipsMgr>.S.AddShip(spawnedShip);
					TSingleton<EventSystem>.S.Send(EventID.OnRotateToTargetPos, spawnedWayPoint.transform.position);
				}
			}

			return spawnedShipObj;
		}

		string GetWorldPrefabName()
		{
			string name = "WorldStone";
			AreaUnlockData worldUnlockedData = GameDataMgr.S.GetAreaUnlockedData();
			// Any index that matches none of the three WorldType cases falls back to "WorldStone".
			switch (worldUnlockedData.m_NewGameIndex)
			{
			case (int)WorldType.Tropical:
				name = "WorldStone";
				break;
			case (int)WorldType.Antarctic:
				name = "WorldBronze";
				break;
			case (int)WorldType.Arctic:
				name = "WorldViking";
				break;
			default:
				break;
			}

			return name;
		}
	}
}
