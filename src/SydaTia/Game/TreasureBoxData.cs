/*
 * Holds the reward amounts of one treasure box, which InitData fills from TDTreasureBoxConfigTable
 * according to the owning controller's BoxType.
 */
using UnityEngine;

namespace SydaTia.Game
{
    public class TreasureBoxData : EntityData
    {
        private TreasureBoxController m_TreasureBoxController;

        //奖励的金币、钻石个数、转盘券
        private int m_RewardGold;
        private int m_RewardDiamond;
        private int m_RewardTP;

        public TreasureBoxData(EntityController controller) : base(controller)
        {
            // The cast requires the controller to be a TreasureBoxController; any other
            // EntityController throws InvalidCastException.
            m_TreasureBoxController = (TreasureBoxController)controller;
        }

        public int RewardGold
        {
            get
            {
                return m_RewardGold;
            }
        }

        public int RewardDiamond
        {
            get
            {
                return m_RewardDiamond;
            }
        }

        public int RewardTP
        {
            get
            {
                return m_RewardTP;
            }
        }

        public void InitData()
        {
            // Small boxes get gold and diamonds, and any other type gets diamonds and TP with gold
            // left at its default of 0.
            if (m_TreasureBoxController.m_BoxType == TreasureBoxController.BoxType.Small)
            {
                m_RewardGold = TDTreasureBoxConfigTable.GetNormalBoxGold();
                m_RewardDiamond = TDTreasureBoxConfigTable.GetNormalBoxDiamond();
            }
            else
            {
                m_RewardDiamond = TDTreasureBoxConfigTable.GetRareBoxDiamond();
                m_RewardTP = TDTreasureBoxConfigTable.GetRareBoxTP();
            }
        }
    }

}
