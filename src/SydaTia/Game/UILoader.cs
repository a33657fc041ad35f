using Ixberex;
using UnityEngine;

namespace SydaTia.Game
{
    /// <summary>
    /// Pooled UI pieces: merge buttons, merge effects, ship shadows, exp and coin trails and the
    /// floating digits. Each piece is a view named by its Define constant and pooled under that
    /// name in GameObjectPoolMgr. Callers parent what they spawn and hand it back through
    /// RecycleObj.
    /// </summary>
    public class UILoader : TSingleton<UILoader>
    {
        #region Private Variable
        /// <summary>
        /// Pool sizes as (maximum, made ahead). Nothing is made ahead: merge buttons and strip
        /// pieces look up the main screen when they wake, so they must not exist before it.
        /// </summary>
        private const int POOL_MAX_COUNT = 30;
        private const int POOL_INIT_COUNT = 0;

        private static readonly string[] m_PoolNames =
        {
            Define.SHIP_MERGE_BTN_NAME,
            Define.SHIP_MERGE_EFF,
            Define.SHIP_SHADOW_NAME,
            Define.SHIP_EXP_TRAILEFF,
            Define.SHIP_COINREWARD_TRAIL,
            Define.DIGIT_JUMP_ATK_MONSTER,
            Define.DIGIT_SHIP_COIN_REWARD,
        };

        private ResLoader m_ResLoader;
        #endregion

        #region Public
        /// <summary>
        /// Adds one pool per piece.
        /// </summary>
        public void Init()
        {
            m_ResLoader = ResLoader.Allocate("UILoaderResLoader");
            for (int i = 0; i < m_PoolNames.Length; i++)
            {
                GameObject prefab = m_ResLoader.LoadSync(m_PoolNames[i]) as GameObject;
                TMonoSingleton<GameObjectPoolMgr>.S.AddPool(m_PoolNames[i], prefab, POOL_MAX_COUNT, POOL_INIT_COUNT);
            }
        }

        /// <summary>
        /// A ShipMergeBtn.
        /// </summary>
        public GameObject SpawnMergeBtn()
        {
            return Spawn(Define.SHIP_MERGE_BTN_NAME);
        }

        /// <summary>
        /// A ShipMergeEff.
        /// </summary>
        public GameObject SpawnShipMergeEff()
        {
            return Spawn(Define.SHIP_MERGE_EFF);
        }

        /// <summary>
        /// A ShipShdowInUI.
        /// </summary>
        public GameObject SpawnShipShadow()
        {
            return Spawn(Define.SHIP_SHADOW_NAME);
        }

        /// <summary>
        /// A PlayerRewardTrail carrying exp to the level counter.
        /// </summary>
        public GameObject SpawnExpTrailEff()
        {
            return Spawn(Define.SHIP_EXP_TRAILEFF);
        }

        /// <summary>
        /// A PlayerCoinRewardTrail carrying gold or diamonds to the top bar.
        /// </summary>
        public GameObject SpawnCoinRewardTrail()
        {
            return Spawn(Define.SHIP_COINREWARD_TRAIL);
        }

        /// <summary>
        /// An AtkMonsterDigitJump damage number.
        /// </summary>
        public GameObject SpawnDigitJump()
        {
            return Spawn(Define.DIGIT_JUMP_ATK_MONSTER);
        }

        /// <summary>
        /// A CoinReward "+gold" label.
        /// </summary>
        public GameObject SpawnShipDigitInWorldReward()
        {
            return Spawn(Define.DIGIT_SHIP_COIN_REWARD);
        }

        public void RecycleObj(GameObject go)
        {
            TMonoSingleton<GameObjectPoolMgr>.S.Recycle(go);
        }
        #endregion

        #region Private
        private GameObject Spawn(string poolName)
        {
            return TMonoSingleton<GameObjectPoolMgr>.S.Allocate(poolName);
        }
        #endregion
    }
}
