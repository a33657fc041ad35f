/*
 * A singleton that spawns ship shadow UI objects through UILoader, tracks them in a list, and
 * recycles them when they are closed. CloseShipShdowInUse recycles only objects in that list and
 * logs an error for any other.
 */
namespace SydaTia.Game
{
    using Ixberex;
    using System;
    using System.Collections.Generic;
    using UnityEngine;
    using UnityEngine.UI;

    public class ShipShdowInUIMgr : TSingleton<ShipShdowInUIMgr>
    {
        // Fields
        private List<ShipShdowInUI> m_ArrShipShdowInUI;
        private GameObject m_Obj;
        private ShipShdowInUI m_ShipShdowInUI;

        // Methods
        public ShipShdowInUI OpenShipShdowPanel()
        {
            this.m_Obj = null;
            this.m_Obj = TSingleton<UILoader>.S.SpawnShipShadow();
            if (this.m_Obj == null)
            {
                Debug.LogError(" m_Obj = null");
            }
            this.m_ShipShdowInUI = this.m_Obj.GetComponent<ShipShdowInUI>();
            // Tracking the instance lets CloseShipShdowInUse check that a shadow came from here
            // before recycling it.
            this.m_ArrShipShdowInUI.Add(this.m_ShipShdowInUI);
            return this.m_ShipShdowInUI;
        }

        public override void OnSingletonInit()
        {
            // The list is created at singleton init. OpenShipShdowPanel and CloseShipShdowInUse
            // both rely on it being non-null.
            this.m_ArrShipShdowInUI = new List<ShipShdowInUI>();
            this.m_ArrShipShdowInUI.Clear();
        }

        public void CloseShipShdowInUse(ShipShdowInUI shipShdowInUI)
        {
            // An instance that is not tracked, including one already closed, is only logged. A
            // second close therefore does not recycle the same object twice.
            if (this.m_ArrShipShdowInUI.Contains(shipShdowInUI))
            {
                this.m_ArrShipShdowInUI.Remove(shipShdowInUI);
                TSingleton<UILoader>.S.RecycleObj(shipShdowInUI.gameObject);
            }
            else
            {
                Debug.LogError("m_ArrShipShdowInUI  中 并不包含这样的  Key ");
            }
        }
    }
}
