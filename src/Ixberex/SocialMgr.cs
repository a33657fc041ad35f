using UnityEngine;

namespace Ixberex
{
    /// <summary>
    /// The rate prompt: records that it was shown, and opens the market page of the SocialAdapter table.
    /// </summary>
    public class SocialMgr : TSingleton<SocialMgr>
    {
        private const string RATE_PANEL_OPEN_COUNT = "RatePanelOpenCount";

        /// <summary>
        /// How many times the rate prompt has opened, in this and earlier sessions.
        /// </summary>
        public int ratePanelOpenCount
        {
            get { return PlayerPrefs.GetInt(RATE_PANEL_OPEN_COUNT, 0); }
        }

        public void RecordOpenRatePanel()
        {
            PlayerPrefs.SetInt(RATE_PANEL_OPEN_COUNT, PlayerPrefs.GetInt(RATE_PANEL_OPEN_COUNT, 0) + 1);
        }

        public void OpenMarketRatePage()
        {
            Application.OpenURL(TDSocialAdapterTable.GetData(1).marketUrl);
        }
    }
}
