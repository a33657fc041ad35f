using System;
using System.Collections.Generic;
using GoogleMobileAds.Api;

namespace Ixberex
{
    /// <summary>
    /// Rewarded video through AdMob. Created by name from AdmobAdsConfig.adapterClassName; one ad is
    /// kept loaded per unit id and loaded again after each show.
    /// </summary>
    public class AdmobAdsAdapter
    {
        private Dictionary<string, RewardedAd> m_Ads = new Dictionary<string, RewardedAd>();

        public void Init(string appID)
        {
            MobileAds.Initialize(appID);
        }

        public void LoadRewardVideo(string unitID)
        {
            RewardedAd ad = new RewardedAd();
            m_Ads[unitID] = ad;
            ad.OnAdFailedToLoad += (sender, args) => Log.w("Ad load failed: " + unitID + " " + args.Message);
            ad.Load(new AdRequest.Builder().Build(), unitID);
        }

        public bool IsReady(string unitID)
        {
            RewardedAd ad;
            return m_Ads.TryGetValue(unitID, out ad) && ad.IsLoaded();
        }

        /// <summary>
        /// Shows the unit's ad; the callback gets (isShowSuccess, isRewardSuccess, rewardID) when it
        /// closes, or (false, false) at once when no ad is loaded.
        /// </summary>
        public void ShowRewardVideo(string unitID, string rewardID, Action<bool, bool, string> onResult)
        {
            if (!IsReady(unitID))
            {
                onResult(false, false, rewardID);
                return;
            }
            RewardedAd ad = m_Ads[unitID];
            bool isRewarded = false;
            ad.OnAdRewarded += (sender, reward) => isRewarded = true;
            ad.OnAdClosed += (sender, args) =>
            {
                onResult(true, isRewarded, rewardID);
                LoadRewardVideo(unitID);
            };
            ad.Show();
        }
    }
}
