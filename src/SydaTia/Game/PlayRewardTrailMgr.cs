/*
 * Spawns a coin reward trail, parents it under the top UI panel, and passes the reward sum and a
 * position to its PlayerCoinRewardTrail. One method takes an anchor position with a reward type,
 * the other a world position.
 */
using Ixberex;
using UnityEngine;

namespace SydaTia.Game
{
    public class PlayRewardTrailMgr : TSingleton<PlayRewardTrailMgr>
    {
        public void PlayCoinRewardSumTrail(long sum, Vector3 anchorViewPos, PlayerCoinRewardTrail.RewardType type)
        {
            GameObject go = TSingleton<UILoader>.S.SpawnCoinRewardTrail();
            go.transform.SetParent(TSingleton<TopUIPanelMgr>.S.GetTopUIPanel().transform);

            // The spawned object must carry PlayerCoinRewardTrail, or GetComponent yields null and
            // the next call throws.
            PlayerCoinRewardTrail trail = go.GetComponent<PlayerCoinRewardTrail>();
            trail.SetAcPos(sum, anchorViewPos, type);
        }

        public void PlayCoinRewardSumTrailByV3Pos(long sum, Vector3 v3WorldPos)
        {
            GameObject go = TSingleton<UILoader>.S.SpawnCoinRewardTrail();
            go.transform.SetParent(TSingleton<TopUIPanelMgr>.S.GetTopUIPanel().transform);

            PlayerCoinRewardTrail trail = go.GetComponent<PlayerCoinRewardTrail>();
            trail.SetPro(sum, v3WorldPos);
        }
    }
}
