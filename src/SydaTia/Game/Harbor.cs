/*
 * Represents one harbor identified by m_HarborId. Unlocking tints it green and tells PathMgr.
 * ShowHarbor reveals its map and either fades its cloud and pays a delayed reward, or hides the
 * cloud at once. While the harbor is unlocked, Update checks every ship in ShipsMgr each frame and
 * calls OnReachHarbor once per visit, using a 3 unit radius to enter and a 4 unit radius to leave.
 */
using Ixberex;
using System.Collections.Generic;
using UnityEngine;

namespace SydaTia.Game
{
    public class Harbor : MonoBehaviour
    {
        #region Public Variables
        /// <summary>
        /// Stays -1 until set. It is the key for TDHarborTable lookups and is matched against saved
        /// unlocked ids.
        /// </summary>
        public int m_HarborId = -1;
        #endregion

        #region Private Variables

        private bool m_IsUnlocked;

        [SerializeField]
        private GameObject m_RelatedMap;

        [SerializeField]
        private GameObject m_RelatedCloud;

        [SerializeField]
        private GameObject m_UnlockBtnPos;
        #endregion

        #region Properties
        public bool IsUnlocked
        {
            get
            {
                return m_IsUnlocked;
            }
        }
        #endregion

        Vector3 m_HarborMapStartPos;
        Vector3 m_HarborMapEndPos;

        /// <summary>
        /// Ships already counted as arrived. A ship stays here until it moves beyond m_NearbyRange
        /// + 1.
        /// </summary>
        List<ShipController> m_NearbyShip = new List<ShipController>();
        float m_NearbyRange = 3f;

        #region Public Functions

        public void SetMapToStartPos()
        {
            m_HarborMapStartPos = TDHarborTable.GetHarborStartPos(m_HarborId);
            m_HarborMapEndPos = TDHarborTable.GetHarborEndPos(m_HarborId);
            m_RelatedMap.transform.localPosition = m_HarborMapStartPos;
        }

        public void SetUnlocked()
        {
            m_IsUnlocked = true;
            SetRelatePathUnlocked();
            this.GetComponent<Renderer>().material.SetColor("_Color", Color.green);
        }

        public void SetLocked()
        {
            // Only clears the flag; the green color and the path state set by SetUnlocked are left
            // as they are.
            m_IsUnlocked = false;
        }

        public WayPoint GetWayPoint()
        {
            WayPoint point = GetComponent<WayPoint>();
            return point;
        }

        public void ShowHarbor(bool showAnim = false)
        {
            m_RelatedMap.SetActive(true);

            if (showAnim == true)
            {
                if (m_RelatedCloud != null &&
                               m_RelatedMap != null)
                {
                    TMonoSingleton<InputMgr>.S.IsDragEnabled = false;

                    // The same duration drives the cloud fade and the delay, so dragging is
                    // re-enabled and earnings are paid as the cloud finishes.
                    float dur = 1f;
                    Cloud_Mat cloud = m_RelatedCloud.GetComponent<Cloud_Mat>();
                    cloud.Unlocked(dur);

                    this.CallWithDelay(() =>
                    {
                        TMonoSingleton<InputMgr>.S.IsDragEnabled = true;
                        CalculateEarning();
                    }, dur);

                    TMonoSingleton<AudioMgr>.S.PlaySound(TDConstTable.QueryString<ConstType>(ConstType.SOUND_UNLOCKLAND));
                }
            }
            else
            {
                // Without animation the cloud is hidden at once, and there are no earnings, no
                // sound and no drag lock.
                if (m_RelatedCloud != null)
                {
                    m_RelatedCloud.SetActive(false);
                }
            }
        }
        #endregion

        #region Private Functions
        private void CalculateEarning()
        {
            int TPEarning = TDHarborTable.GetHarborUnlockTPEarning(this.m_HarborId);
            int ExpEarning = TDHarborTable.GetHarborUnlockExpEarning(this.m_HarborId);
            float scaleTP = GameDataMgr.S.GetTalentData().GetIslandTPScale();
            // The talent scale adds a fraction and the product is truncated: 100 with 0.25 gives
            // 125, and 99 with 0.1 gives 108.
            TPEarning = (int)(TPEarning * (1 + scaleTP));

            TSingleton<EventSystem>.S.Send(EventID.OnAddTPCount, TPEarning);
            if (ExpEarning > 0)
            {
                var item = TSingleton<UILoader>.S.SpawnExpTrailEff();
                var trail = item.GetComponent<PlayerRewardTrail>();
                Vector3 UIpos = TSingleton<PosTools>.S.GetUIPosBy3DPosInWorldCam(this.transform.position);
                trail.SetAcPos(ExpEarning, UIpos);
            }
        }

        public Vector3 GetUnlockTipPos()
        {
            if (m_UnlockBtnPos != null)
            {
                return m_UnlockBtnPos.transform.position;
            }
            else
            {
                // With no marker, the tip sits 25 units farther out along the line from the world
                // center through the harbor. A harbor at the center gets its own position, since a
                // zero vector normalizes to zero.
                return this.transform.position + (transform.position - WorldController.S.GetWorldCenterPos()).normalized * 25;
            }
        }

        private void SetRelatePathUnlocked()
        {
            TMonoSingleton<PathMgr>.S.OnHarborUnlocked(this);
        }
        #endregion

        void Update()
        {
            if (!m_IsUnlocked)
            {
                return;
            }

            var ships = TMonoSingleton<ShipsMgr>.S.ShipList;

            foreach (var ship in ships)
            {
                var distance = Vector3.Distance(ship.transform.position, this.transform.position);
                // Between 3 and 4 units nothing changes, so a ship hovering at the edge does not
                // trigger again. A ship that arrives at 2.9 is still counted at 3.8, is removed at
                // 4.1, and triggers again when it comes back within 3.
                if (distance <= m_NearbyRange)
                {
                    if (!m_NearbyShip.Contains(ship))
                    {
                        ShipReachHarbor(ship);
                    }
                }
                else if (distance > m_NearbyRange + 1)
                {
                    if (m_NearbyShip.Contains(ship))
                    {
                        m_NearbyShip.Remove(ship);
                    }
                }
            }
        }

        void ShipReachHarbor(ShipController ship)
        {
            ship.OnReachHarbor();
            m_NearbyShip.Add(ship);
        }
    }
}
