/*
 * When the pool takes a ship back, it also resets the ShipController on the same GameObject so a
 * reused ship starts fresh.
 */
using UnityEngine;
using Ixberex;

namespace SydaTia.Game
{
    public class ShipPoolComponent : PoolObjectComponent
    {
        public override void OnReset2Cache()
        {
            base.OnReset2Cache();
            GetComponent<ShipController>().Reset();
        }
    }
}
