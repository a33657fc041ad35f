/*
 * The singleton entry point for ship tips. The first call opens the panel through UIMgr. Once the
 * panel has set m_ShipTipsPanel, later calls go straight to ShowShipTip. Two static lookups map
 * TipsType to a sprite name and a display text, returning an empty string with an error log for
 * any other type.
 */
namespace SydaTia.Game
{
    using Ixberex;
    using UnityEngine;
    using UnityEngine.UI;

    public class ShipTipsPanelMgr : TSingleton<ShipTipsPanelMgr>
    {
        public ShipTipsPanel m_ShipTipsPanel;

        public override void OnSingletonInit()
        {
        }

        /// <summary>
        /// The panel multiplies the time by 0.01, so 150 shows the tip for 1.5 seconds.
        /// </summary>
        public void ShowShipTipsPanel(int _ShowMSTimes, Vector3 pos, byte tipsType = (byte)TipsType.ShipFullContain)
        {
            // The field stays null until ShipTipsPanel.OnPanelOpen assigns it.
            if (this.m_ShipTipsPanel == null)
            {
                TMonoSingleton<UIMgr>.S.OpenTopPanel(UIID.ShipTipsPanel, null, new object[] { _ShowMSTimes, pos, tipsType });
            }
            else
            {
                this.m_ShipTipsPanel.ShowShipTip(_ShowMSTimes, pos, tipsType);
            }
        }



        public static string GetShipIconNameByTipsType(TipsType tipsType)
        {
            // Starts empty, so a type with no case returns an empty string.
            string str = string.Empty;
            switch (tipsType)
            {
                case TipsType.ShipFullContain:
                    str = "Shop_hammer";
                    break;

                case TipsType.ShipFullScroll:
                    str = "ShipFullScroll";
                    break;

                default:
                    Log.e("tipsType  =" + tipsType);
                    break;
            }
            return str;
        }


        public static string GetTipsContentByTipsType(TipsType tipsType)
        {
            // Same fallback as the icon lookup: a type with no case gives an empty string and an
            // error log.
            string str = string.Empty;
            switch (tipsType)
            {
                case TipsType.ShipFullContain:
                    str = "The Checker is full";
                    break;

                case TipsType.ShipFullScroll:
                    str = "The Ship is full";
                    break;

                default:
                    Log.e("tipsType  =" + tipsType);
                    break;
            }
            return str;
        }
    }
}
