/*
 * Ship collection tab that builds one icon per ship for each of three worlds at Init. Each time it
 * opens, it marks every refreshed icon locked or unlocked and shows its bought count. Init adds
 * the world keys to m_ShipBoughtDictionary before InitShipItem fills them. ResetIcons then reads
 * that dictionary together with PlayerInfoPanel's ShipBoughtData and the area unlock index.
 */
using SydaTia.Game;
using Ixberex;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

[Serializable]
public class ShipInfoTab : TabBase
{
    [SerializeField]
    PlayerInfoPanel m_PlayerInfoPanel;
    [SerializeField]
    GameObject m_ShipItem;

    [SerializeField]
    Transform[] m_WorldShips;

    Dictionary<int, List<ShipBoughtInfoIcon>> m_ShipBoughtDictionary = new Dictionary<int, List<ShipBoughtInfoIcon>>();

    public override void Init()
    {
        base.Init();
        m_ShipBoughtDictionary.Add((int)WorldType.Tropical, new List<ShipBoughtInfoIcon>());
        m_ShipBoughtDictionary.Add((int)WorldType.Antarctic, new List<ShipBoughtInfoIcon>());
        m_ShipBoughtDictionary.Add((int)WorldType.Arctic, new List<ShipBoughtInfoIcon>());
        InitShipItem();
    }

    public override void OnTabOpen()
    {
        base.OnTabOpen();
        ResetIcons();
        m_PlayerInfoPanel.ShowTitle((int)InfoType.SHIP);
    }

    public override void OnPanelClose()
    {
        base.OnPanelClose();
    }

    void InitShipItem()
    {
        // Worlds 1 to 3 are used as dictionary keys, so the three WorldType values added in Init
        // must be 1, 2 and 3. World i's icons go under m_WorldShips[i - 1]. Ship ids are taken as
        // consecutive from the world's first id; for example, first id 101 with count 4 gives 101
        // to 104.
        for (int i = 1; i < 4; i++)
        {
            int shipCount = TDShipTable.GetWorldShipCount(i);
            int firstShipId = TDShipTable.GetFirstShipIdInWorld(i);
            for (int j = 0; j < shipCount; j++)
            {
                GameObject shipItem = UnityEngine.Object.Instantiate(m_ShipItem, m_WorldShips[i - 1]);
                ShipBoughtInfoIcon shipBoughtInfoIcon = shipItem.GetComponent<ShipBoughtInfoIcon>();
                m_ShipBoughtDictionary[i].Add(shipBoughtInfoIcon);
                shipBoughtInfoIcon.ShipId = (firstShipId + j);
            }
        }
    }

    void ResetIcons()
    {
        ShipBoughtData shipBoughtData = m_PlayerInfoPanel.ShipBoughtData;
        int newGameIndex = GameDataMgr.S.GetAreaUnlockedData().m_NewGameIndex;
        // Only worlds up to m_NewGameIndex are refreshed, and icons of higher worlds keep their
        // earlier state. An icon is unlocked when its id is at or below the world's unlocked ship
        // id: unlocked id 102 opens 101 and 102 and locks 103 and 104. A missing bought record
        // shows as unlocked with 0.
        for (int areaIndex = 1; areaIndex <= newGameIndex; areaIndex++)
        {
            foreach (var ship in m_ShipBoughtDictionary[areaIndex])
            {
                if (ship.ShipId <= shipBoughtData.GetUnlockedShipIdInWorldByIndex(areaIndex))
                {
                    ShipBoughtData.ShipBoughtDataItem shipBoughtItem = shipBoughtData.GetTotalShipBoughtData(areaIndex, ship.ShipId);
                    if (shipBoughtItem == null)
                    {
                        Log.w("shipboughtitem is null");
                        ship.ShowUnlocked(0);
                        continue;
                    }
                    ship.ShowUnlocked((int)shipBoughtItem.shipBoughtCount);
                }
                else
                {
                    ship.ShowLocked();
                }
            }
        }
    }
}
