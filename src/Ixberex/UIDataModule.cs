using System.Collections.Generic;
using SydaTia.Game;

namespace Ixberex
{
    /// <summary>
    /// Which view each panel id opens and whether that panel covers the whole screen. Names are
    /// the view files in Resources; the full-screen flag comes from the UIStyle table (UIType 1).
    /// Ids opened under two names share one value, so one entry serves both.
    /// </summary>
    public class UIDataModule : AbstractModule
    {
        private class UIData
        {
            public string viewName;
            public bool isFullScreen;
        }

        private static Dictionary<int, UIData> s_UIDataMap = new Dictionary<int, UIData>();

        /// <summary>
        /// Panels that make up the main screen: with only these open, nothing covers it.
        /// </summary>
        private static readonly int[] s_MainUIArray = { (int)UIID.MainPanel, (int)UIID.TopPanal };

        /// <summary>
        /// Dependencies that mean "shown over the main screen while it stays in play".
        /// </summary>
        private static readonly int[] s_MainTopDependArray = { (int)UIID.MainTopPanel, (int)UIID.MainTopState };

        protected override void OnComAwake()
        {
            s_UIDataMap.Clear();
            AddUIData(UIID.MainPanel, "MainGamePanel");
            AddUIData(UIID.TopPanal, "TopUIPanel");
            AddUIData(UIID.ShopPanel, "ShopPanel");
            AddUIData(UIID.TalentPanel, "TalentPanel");
            AddUIData(UIID.ShipListPanel, "BuyShipPanel");
            AddUIData(UIID.QuickOperationPanel, "BoostPanel");
            AddUIData(UIID.PlayerUpLvPanel, "PlayerUpLvPanel");
            AddUIData(UIID.ShipFirstMergePanel, "ShipFirstMerge");
            AddUIData(UIID.ShipTipsPanel, "ShipTipsPanel");
            AddUIData(UIID.PopEarnPanel, "PopEarnPanel");
            AddUIData(UIID.PlaySeaMonsterPanel, "FightSeaMonsterPanel");
            AddUIData(UIID.ADUIPanel, "OctopusPanel");
            AddUIData(UIID.TreasureBoxRewardPanel, "ChestPanel");
            AddUIData(UIID.RandomUpPanel, "RandomUpPanel");
            AddUIData(UIID.WorldUnlockPanel, "WorldUnlockedPanel");
            AddUIData(UIID.UnlockHarborPanel, "UnlockHarborPanel");
            AddUIData(UIID.HarborUnlockedInfoPanel, "HarborUnlockedInfoPanel");
            AddUIData(UIID.UIClipPanel, "UIClipPanel");
            AddUIData(UIID.GuideSpineHandPanel, "GuideSpineHandPanel");
            AddUIData(UIID.PlayerInfoPanel, "PlayerInfoPanel");
            AddUIData(UIID.RatePanel, "RatePanel");
        }

        private static void AddUIData(UIID uiID, string viewName)
        {
            UIData data = new UIData();
            data.viewName = viewName;
            data.isFullScreen = TDUIStyleTable.GetScreenIsFullByUIId((int)uiID);
            s_UIDataMap[(int)uiID] = data;
        }

        /// <summary>
        /// The view name of a panel id, or null when the id has no view (a layer or mask id).
        /// </summary>
        public static string GetViewName(int uiID)
        {
            UIData data;
            return s_UIDataMap.TryGetValue(uiID, out data) ? data.viewName : null;
        }

        public static bool IsFullScreen(int uiID)
        {
            UIData data;
            return s_UIDataMap.TryGetValue(uiID, out data) && data.isFullScreen;
        }

        public static bool IsMainUI(int uiID)
        {
            return System.Array.IndexOf(s_MainUIArray, uiID) >= 0;
        }

        public static bool IsMainTopDepend(int uiID)
        {
            return System.Array.IndexOf(s_MainTopDependArray, uiID) >= 0;
        }
    }
}
