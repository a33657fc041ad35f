/*
 * Singleton that refreshes the icons in its public list for one world. Each icon whose ShipId is
 * at or below that world's unlocked ship id shows its bought count, or 0 when no record exists.
 * The remaining icons show as locked.
 */
using Ixberex;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace SydaTia.Game
{
    public class ShipBoughtInfoIconMgr : TMonoSingleton<ShipBoughtInfoIconMgr>
    {
        public List<ShipBoughtInfoIcon> m_ShipBoughtInfoIconList = new List<ShipBoughtInfoIcon>();

        public void ResetIcons(int newGameIndex, ShipBoughtData shipBoughtData)
        {
            // An empty list changes nothing, and the same world index is used for the unlock limit
            // and for every record lookup.
            foreach (var ship in m_ShipBoughtInfoIconList)
            {
                if (ship.ShipId <= shipBoughtData.GetUnlockedShipIdInWorldByIndex(newGameIndex))
                {
                    ShipBoughtData.ShipBoughtDataItem shipBoughtItem = shipBoughtData.GetTotalShipBoughtData(newGameIndex, ship.ShipId);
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
