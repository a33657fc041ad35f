/*
 * Fills the player statistics tab of the player info panel. Init writes each stat row's title key
 * and value once, then refreshes every monster kill icon. A row's position in m_InfoItems selects
 * its stat, so rows 0 to 7 map to fixed stats, and any further row repeats the key and text of the
 * row before it. Opening the tab asks the owning panel to show title 0.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Ixberex;
using SydaTia.Game;

[System.Serializable]
public class PlayerInfoTab : TabBase
{
    [SerializeField]
    private PlayerInfoPanel m_PlayerInfoPanel;
    [SerializeField]
    private Text m_PlayerEarningNumText;
    [SerializeField]
    private List<KillMonsterInfoIcon> m_MonsterItems;


    [SerializeField]
    private List<InfoItem> m_InfoItems;



    /// <summary>
    /// Values are read only here, so they show the state at init, not at each tab open.
    /// </summary>
    public override void Init()
    {
        base.Init();
        InitWidget();
    }

    public override void OnTabOpen()
    {
        base.OnTabOpen();
        m_PlayerInfoPanel.ShowTitle(0);
    }

    private void InitWidget()
    {
        // Declared outside the loop, so an index with no matching case keeps the previous row's
        // key and text.
        string tKey=string.Empty;
        string itemText = string.Empty;
        for (int i = 0; i < m_InfoItems.Count; i++)
        {
            switch (i)
            {
                case 0:
                    tKey = "PlayerinfoPanel_PlayTIme";
                    long playTime = TMonoSingleton<TimeRecordMgr>.S.GameTotalTime;
                    itemText = TSingleton<DigitMgr>.S.GetGameTimeByS(playTime);
                    break;
                case 1:
                    tKey = "PlayerInfoPanel_PlayerLv";
                    itemText = GameDataMgr.S.GetPlayerInfoData().m_Level.ToString();
                    break;
                case 2:
                    tKey = "PlayerInfoPanel_TotalIncome";
                    itemText = TSingleton<DigitMgr>.S.GetShowDigitSumSign(GameDataMgr.S.GetPlayerInfoData().GetTotalGoldCount());
                    break;
                case 3:
                    tKey = "PlayerInfoPanel_IncomeRate";
                    // Income per second is shown with plain ToString, unlike total income, which
                    // goes through the digit formatter.
                    itemText = TMonoSingleton<ShipsMgr>.S.GetTotalIncomePerSec().ToString();
                    break;
                case 4:
                    tKey = "PlayerInfoPanel_BoatCount";
                    itemText = GameDataMgr.S.GetShipBoughtData().GetTotalShipCount().ToString();
                    break;
                case 5:
                    tKey = "PlayerInfoPanel_HarborCount";
                    itemText = GameDataMgr.S.GetAreaUnlockedData().GetUnlockTotalSum().ToString();
                    break;
                case 6:
                    tKey = "PlayerInfoPanel_TechPoint";
                    itemText = GameDataMgr.S.GetTalentData().m_TPAddTotalCount.ToString();
                    break;
                case 7:
                    tKey = "PlayerInfoPanel_Treasure";
                    itemText = GameDataMgr.S.GetPlayerInfoData().m_TreasureBoxCollectedCount.ToString();
                    break;
            }
            // Each title text is expected to carry an AutoTranslation component.
            m_InfoItems[i].itemTitleText.GetComponent<AutoTranslation>().SetKey(tKey);
            m_InfoItems[i].itemValueText.text = itemText;
        }

        // Each icon reads its own kill count and sets its locked or unlocked state.
        foreach (var item in m_MonsterItems)
        {
            item.SetUIInfo();
        }
    }

    public override void OnTabClose()
    {
        base.OnTabClose();
    }


    /// <summary>
    /// One stat row: the title is set through a translation key and the value as raw text.
    /// </summary>
    [System.Serializable]
    public struct InfoItem
    {
        public Text itemTitleText;
        public Text itemValueText;
    }
}
