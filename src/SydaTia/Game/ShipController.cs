/*
 * Controls one ship that travels the paths through its GravityBody and earns gold at harbors. Once
 * ShipIndex is known, Init builds ShipData and copies its speed, its waypoint distance and the
 * world radius into the body. Reaching a harbor pays the income earned since the last payout,
 * shows coin effects and freezes the body for a short stay. A monster attack also freezes it until
 * a finish or disappear event arrives, and the end of a harbor stay leaves the body frozen while
 * an attack is still running. Boost events add or recycle a pooled wind effect, which hides while
 * the ship is frozen.
 */
using Ixberex;
using System.Collections;
using UnityEngine;

namespace SydaTia.Game
{
    public class ShipController : EntityController
    {
        /// <summary>
        /// -1 means unset; Init does nothing until ShipIndex gets a non-negative value.
        /// </summary>
        private int m_ShipIndex = -1;
        private int m_Uid = -1;

        public int Uid
        {
            get
            {
                return m_Uid;
            }

            set
            {
                m_Uid = value;
            }
        }

        public int ShipIndex
        {
            get
            {
                return m_ShipIndex;
            }

            set
            {
                m_ShipIndex = value;
                // The pool wakes a new ship before SpawnShip sets its index, so Init runs again here.
                Init();
            }
        }

        public bool IsJustSpawned
        {
            get
            {
                return m_IsJustSpawned;
            }

            set
            {
                m_IsJustSpawned = value;
            }
        }

        private ShipData m_ShipData;
        private ShipView m_ShipView;
        private GravityBody m_GravityBody;
        private Path m_InitPath;
        private WayPoint m_InitWayPoint;
        private bool m_IsForwardPath;
        private bool m_IsAttacked;
        private bool m_IsInHarbor;

        /// <summary>
        /// Starts true, so the first harbor contact after spawn or Reset pays nothing and only
        /// clears the flag.
        /// </summary>
        private bool m_IsJustSpawned = true;

        private GameObject m_BoostWindEffect;
        private Vector3 m_LastDir;
        private Vector3 m_LastPos;
        
        /// <summary>
        /// Seconds the body stays frozen after paying at a harbor.
        /// </summary>
        private float m_StayInHarborMaxTime = 2f;

        protected override void Init()
        {
            // The ship data is read by ShipIndex, unknown until SpawnShip sets it.
            if (m_ShipIndex < 0)
                return;
            m_ShipData = new ShipData(this);
            m_ShipView = GetComponent<ShipView>();
            
            m_ShipData.InitData();
            // Init runs again on each ShipIndex change, so the body component is looked up only
            // the first time.
            if (m_GravityBody == null)
                m_GravityBody = GetComponent<GravityBody>();
            var data = new GravityBody.GravityData();
            data.moveSpd = m_ShipData.MoveSpeed;
            data.toWayPointMinDistance = m_ShipData.ToWayPointMinDistance;
            data.worldRadius = WorldController.S.GetWorldRadius();
            m_GravityBody.SetGravityData(data);

            // A ship spawned while boost time remains gets the wind effect without waiting for the
            // activation event.
            if (GameDataMgr.S.GetPlayerInfoData().BoostSeconds > 0)
                SetBoostEffect();
        }

        protected override void SetInterestEvent()
        {
            m_InterestEvents = new int[]
            {
                (int)EventID.OnMonsterAttackFinish,
                (int)EventID.OnMonsterDisappear,
                (int)EventID.OnSuperBoostActived,
                (int)EventID.OnSuperBoostDeactived,
            };
        }

        public override void HandleEvent(int eventId, params object[] param)
        {
            base.HandleEvent(eventId, param);

            // Any attack-finish or disappear event ends the attack state of every ship currently
            // marked attacked.
            if (eventId == (int)EventID.OnMonsterAttackFinish || eventId == (int)EventID.OnMonsterDisappear)
            {
                if (m_IsAttacked)
                {
                    AttackFinish();
                }
            }

            if (eventId == (int)EventID.OnSuperBoostActived)
            {
                SetBoostEffect();
            }

            if (eventId == (int)EventID.OnSuperBoostDeactived)
            {
                // Recycled by pool name; clearing the field lets SetBoostEffect allocate a fresh
                // effect on the next activation.
                GameObjectPoolMgr.S.Recycle(nameof(WindEffect), m_BoostWindEffect);
                m_BoostWindEffect = null;
            }
        }

        /// <summary>
        /// Prepares a reused ship: the harbor grace flag returns, ShipData recomputes speed, income
        /// rate and payout time, and any freeze is lifted.
        /// </summary>
        public void Reset()
        {
            IsJustSpawned = true;
            if (m_ShipData != null)
            {
                m_ShipData.Reset();
            }
            if (m_GravityBody != null)
            {
                m_GravityBody.IsFreezed = false;
            }
        }

        /// <summary>
        /// Freezes movement until AttackFinish and broadcasts this ship's Uid.
        /// </summary>
        public void Attacked()
        {
            m_IsAttacked = true;
            SetGravityBodyFreezed(true);
            SendEvent(EventID.OnShipAttackedByMonster, Uid);
        }

        private void AttackFinish()
        {
            m_IsAttacked = false;
            SetGravityBodyFreezed(false);
        }

        public GravityBody GetGravityBody()
        {
            if (m_GravityBody == null)
                m_GravityBody = GetComponent<GravityBody>();
            return m_GravityBody;
        }

        /// <summary>
        /// Pays the income earned since the last payout, e.g. a rate of 20 over 3.5 seconds gives
        /// 70 gold, then shows it as rewards and effects.
        /// </summary>
        public void OnReachHarbor()
        {
            if (m_IsJustSpawned)
            {
                m_IsJustSpawned = false;
                return;
            }
            long income = m_ShipData.GetIncome();

            // Use uicamera to Draw on world position.
            if (UIMgr.S.IsExistFullScreenUI())
            {
                // With a full-screen UI open, the gold is added through an event one frame later
                // instead of showing coin trails.
                StartCoroutine(SendAddGoldEvent(income));
            }
            else
            {
                var menuTempPos = PosTools.S.GetUIPosBy3DPosInWorldCam(transform.position);
                PlayCoinRewardSumJump(income, menuTempPos);
                PlayRewardTrailMgr.S.PlayCoinRewardSumTrail(income, menuTempPos, PlayerCoinRewardTrail.RewardType.Gold);
            }

            SendEvent(EventID.OnShipReachHarbor);

            AudioMgr.S.PlaySound(TDConstTable.QueryString<ConstType>(ConstType.SOUND_EARNGOLDSINGLE, string.Empty));

            PlayEffect(this);

            // A stay already in progress is not restarted, so repeated contacts within the stay do
            // not extend the freeze.
            if (!m_IsInHarbor)
            {
                m_IsInHarbor = true;
                SetGravityBodyFreezed(true);
                // After the stay the body unfreezes only if no attack is running; otherwise
                // AttackFinish unfreezes it later.
                this.CallWithDelay(() => {
                    m_IsInHarbor = false;
                    if (!m_IsAttacked)
                    {
                        SetGravityBodyFreezed(false);
                    }
                }, m_StayInHarborMaxTime);
            }
        }

        /// <summary>
        /// Hides the wind effect at once on freezing and shows it again one second after
        /// unfreezing; the delayed call checks that the effect still exists, since boost may have
        /// ended.
        /// </summary>
        private void SetGravityBodyFreezed(bool freezed)
        {
            m_GravityBody.IsFreezed = freezed;
            if (m_BoostWindEffect != null)
            {
                if (freezed)
                    m_BoostWindEffect.SetActive(false);
                else
                {
                    this.CallWithDelay(() => {
                        if (m_BoostWindEffect)
                        {
                            m_BoostWindEffect.SetActive(true);
                        }
                    }, 1f);
                }
            }
        }

        private void PlayEffect(ShipController ship)
        {
            // The effect spawns 10 units outward from the ship along the world radius and is
            // recycled after 5 seconds.
            Vector3 genPos = ship.transform.position + (ship.transform.position - WorldController.S.transform.position).normalized * 10;
            Quaternion rot = GetEffectRotation();
            GameObject coinEffectObj = WorldLoader.S.SpawnCoinEffect(genPos, rot);
            CoinEffect coinEffect = coinEffectObj.GetComponent<CoinEffect>();

            coinEffect.Enter();

            this.CallWithDelay(() =>
            {
                GameObjectPoolMgr.S.Recycle(coinEffectObj);
            }, 5f);
        }

        private void PlayCoinRewardSumJump(long sum, Vector3 tempPos)
        {
            GameObject go = UILoader.S.SpawnShipDigitInWorldReward();
            go.transform.SetParent(TopUIPanelMgr.S.GetTopUIPanel().transform);
            CoinReward cr = go.GetComponent<CoinReward>();
            cr.SetCoinRewardSum(tempPos, sum);
        }

        /// <summary>
        /// Same upright rotation as the attractor computes, so the coin effect stands along the
        /// outward radius at the ship.
        /// </summary>
        private Quaternion GetEffectRotation()
        {
            Transform curBodyTrans = transform;
            Vector3 normalDir = (curBodyTrans.position - WorldController.S.transform.position).normalized;
            Vector3 upDir = curBodyTrans.up;
            var normalRot = Quaternion.FromToRotation(upDir, normalDir) * curBodyTrans.rotation;
            return normalRot;
        }

        IEnumerator SendAddGoldEvent(long income)
        {
            // Waits one frame before sending the gold event.
            yield return null;
            SendEvent(EventID.OnAddGoldCount, income);
        }

        public void SpawnTrail()
        {
            StartCoroutine(SpawnTrailCor());
        }

        /// <summary>
        /// Loops for as long as the coroutine runs, dropping a pooled trail dot every 0.7 seconds
        /// under the world object, so the dots do not follow the ship.
        /// </summary>
        IEnumerator SpawnTrailCor()
        {
            while (true)
            {
                yield return new WaitForSeconds(0.7f);
                var trail = GameObjectPoolMgr.S.Allocate(nameof(ShipDotTrail));
                trail.GetComponent<ShipDotTrail>().Init(this);
                trail.transform.parent = WorldController.S.transform;
            }
        }

        /// <summary>
        /// Allocates at most one wind effect per ship, parented so it moves with the ship.
        /// </summary>
        private void SetBoostEffect()
        {
            if (m_BoostWindEffect != null)
                return;

            m_BoostWindEffect = GameObjectPoolMgr.S.Allocate(nameof(WindEffect));
            m_BoostWindEffect.transform.SetParent(transform);
            m_BoostWindEffect.GetComponent<WindEffect>().SetBoostRate(-0.6f);
            m_BoostWindEffect.GetComponent<WindEffect>().Init();
        }
    }
}
