/*
 * Derives a ship's speed and income rate from the ship tables, using its controller's ShipIndex
 * and the current area index, and records when income was last paid so GetIncome pays by elapsed
 * time.
 */
using System;
using UnityEngine;

namespace SydaTia.Game
{
    public class ShipData : EntityData
    {
        public float MoveSpeed
        {
            get
            {
                return m_MoveSpeed;
            }
        }

        public float ToWayPointMinDistance
        {
            get
            {
                return m_ToWayPointMinDistance;
            }
        }

        private float m_MoveSpeed = 10f;
        private float m_ToWayPointMinDistance = 0.5f;

        private long m_IncomeRate;
        private float m_LastGetIncomeTime;
        private ShipController m_ShipController;

        public ShipData(EntityController controller) : base(controller)
        {
            m_ShipController = (ShipController)controller;
        }

        public void InitData()
        {
            Reset();
        }

        public void Reset()
        {
            var areaIndex = GameDataMgr.S.GetAreaUnlockedData().m_NewGameIndex;
            m_IncomeRate = TDShipTable.GetShipIncomeInWorld(areaIndex, m_ShipController.ShipIndex);
            // Table speed times five plus random spread of up to one unit, e.g. table speed 4
            // gives between 19 and 21.
            m_MoveSpeed = TDShipTable.GetShipSpeed(m_ShipController.ShipIndex) * 5 + UnityEngine.Random.Range(-1f, 1f);
            m_LastGetIncomeTime = Time.time;
        }

        /// <summary>
        /// Pays rate times seconds since the last payout, truncated toward zero, and restarts the
        /// clock so each second is paid once.
        /// </summary>
        public long GetIncome()
        {
            long income = (long)((Time.time - m_LastGetIncomeTime) * m_IncomeRate);
            m_LastGetIncomeTime = Time.time;
            return income;
        }
    }
}
