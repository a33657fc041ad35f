using System;

namespace Ixberex
{
    /// <summary>
    /// Shows a rewarded ad: AdDisplayer.Builder().SetOnAdShowResultCallback(cb)...Show(placement).
    /// The callback gets (isShowSuccess, isRewardSuccess, rewardID).
    /// </summary>
    public class AdDisplayer
    {
        private Action<bool, bool, string> m_OnAdShowResult;
        private bool m_ForceShow;
        private string m_PlacementID;

        public static AdDisplayer Builder()
        {
            return new AdDisplayer();
        }

        public AdDisplayer SetOnAdShowResultCallback(Action<bool, bool, string> callback)
        {
            m_OnAdShowResult = callback;
            return this;
        }

        public AdDisplayer SetForceShow(bool forceShow)
        {
            m_ForceShow = forceShow;
            return this;
        }

        public AdDisplayer SetPlacementID(string placementID)
        {
            m_PlacementID = placementID;
            return this;
        }

        /// <summary>
        /// An ad that is not loaded reports (false, false) at once.
        /// </summary>
        public void Show(string placementID)
        {
            m_PlacementID = placementID;
            AdsMgr.S.ShowPlacement(m_PlacementID, m_OnAdShowResult ?? ((show, reward, id) => { }));
        }
    }
}
