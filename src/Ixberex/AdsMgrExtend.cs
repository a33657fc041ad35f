namespace Ixberex
{
    /// <summary>
    /// The game's questions to the ad manager about its rewarded-video placement.
    /// </summary>
    public class AdsMgrExtend : TSingleton<AdsMgrExtend>
    {
        private const string REWARD_PLACEMENT = "ShopReward";

        public bool AdsIsReadyByName()
        {
            return AdsMgr.S.IsPlacementReady(REWARD_PLACEMENT);
        }

        public bool CheckAdsIsReady()
        {
            return AdsIsReadyByName();
        }
    }
}
