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

        public static AdDisplayer Builder()
        {
            return new AdDisplayer();
        }

        public AdDisplayer SetOnAdShowResultCallback(Action<bool, bool, string> callback)
        {
            m_OnAdShowResult = callback;
            return this;
        }

        /// <summary>
        /// Every show here is forced: no rule holds an ad back.
        /// </summary>
        public AdDisplayer SetForceShow(bool forceShow)
        {
            return this;
        }

        /// <summary>
        /// Show names the placement again, so this keeps nothing.
        /// </summary>
        public AdDisplayer SetPlacementID(string placementID)
        {
            return this;
        }

        /// <summary>
        /// An ad that is not loaded reports (false, false) at once.
        /// </summary>
        public void Show(string placementID)
        {
            AdsMgr.S.ShowPlacement(placementID, m_OnAdShowResult);
        }
    }
}
