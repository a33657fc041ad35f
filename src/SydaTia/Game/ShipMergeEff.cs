/*
 * Plays the short animation shown when a ship is bought or two ships merge, then hands on the
 * result and recycles itself. SetShipMerge places the object under ShipMergeBtnContainerMgr and
 * branches on ShipMergeType. A purchase goes straight to the build skeleton. A merge first shows
 * two copies of the ship image that slide apart and back together. PlayBuildShipSkeleton shows the
 * skeleton, PlayEff runs 0.4 s later and triggers the per-type outcome, and CloseThisUI follows
 * 0.02 s after that. CloseThisUI fires m_delegate with shipId+1 and returns the object to
 * UILoader. These steps are chained with Invoke by method name, so the names PlayEff, CloseThisUI
 * and PlayBuildShipSkeleton must not change.
 */
namespace SydaTia.Game
{
    using DG.Tweening;
    using Ixberex;
    using Spine.Unity;
    using System.Collections;
    using UnityEngine;
    using UnityEngine.UI;

    public class ShipMergeEff : MonoBehaviour
    {
        private Transform m_TrsSelf;
        private RectTransform m_RectTrsSelf;
        /// <summary>
        /// m_MovePosX and m_MoveTime are parallel. Step 0 places the two ships at ±0 at once. Step
        /// 1 slides them apart to ±50 over 0.15 s. Step 2 brings them back to 0 over 0.2 s.
        /// </summary>
        private static readonly int[] m_MovePosX = new int[] { 0, 50, 0 };
        private static readonly float[] m_MoveTime = new float[] { 0f, 0.15f, 0.2f };
        /// <summary>
        /// Starting at -1 makes the first SetShipMoveImg load sprites whatever ship id arrives.
        /// </summary>
        private int m_CurShipId = -1;
        private int m_LastShipId = -1;
        private int m_MoveIndex;
        private ShipMergeType m_ShipMergeType;
        [SerializeField]
        public UnityEngine.UI.Text[] m_ArrShipLevel;
        public RectTransform[] m_ArrShip;
        private Image[] m_ArrShipImg;
        [SerializeField]
        private SkeletonGraphic m_SkeletonGraphic;
        [SerializeField]
        private Transform m_TrsShipParent;

        public event ShipMergeEff.m_Delegate m_delegate;

        /// <summary>
        /// Awake and SetShipMerge both run Init when m_RectTrsSelf is null. The cached references
        /// exist whichever of them runs first.
        /// </summary>
        protected void Awake()
        {
            if (this.m_RectTrsSelf == null)
            {
                this.Init();
            }
        }

        private void Init()
        {
            this.m_TrsSelf = base.transform;
            this.m_RectTrsSelf = this.m_TrsSelf.GetComponent<RectTransform>();
            // m_ArrShipImg is parallel to m_ArrShip. m_ArrShipLevel is read with the same index,
            // so it needs at least as many entries.
            this.m_ArrShipImg = new Image[this.m_ArrShip.Length];
            for (int i = 0; i < this.m_ArrShip.Length; i++)
            {
                this.m_ArrShipImg[i] = this.m_ArrShip[i].transform.GetComponent<Image>();
            }
        }

        private void CloseThisUI()
        {
            if (this.m_delegate != null)
            {
                // The delegate is cleared after it fires, so a pooled instance reused later does
                // not call the previous caller's handler.
                this.m_delegate(this.m_CurShipId + 1);
                this.m_delegate = null;
            }
            TSingleton<UILoader>.S.RecycleObj(base.gameObject);
        }

        public void SetShipMerge(int shipId, Vector3 shipPos, ShipMergeType shipMergeType)
        {
            if (this.m_RectTrsSelf == null)
            {
                this.Init();
            }
            this.m_TrsSelf.SetParent(TMonoSingleton<ShipMergeBtnContainerMgr>.S.transform);
            this.m_TrsSelf.position = shipPos;
            this.m_TrsSelf.localEulerAngles = Vector3.zero;
            this.m_TrsSelf.localScale = Vector3.one;
            // Placed last among its siblings so it draws above the other children of the
            // container.
            this.m_TrsSelf.SetAsLastSibling();
            this.m_CurShipId = shipId;
            this.m_ShipMergeType = shipMergeType;
            switch (this.m_ShipMergeType)
            {
                case ShipMergeType.BuyNewShip:
                    this.SetShipParentActive(false);
                    this.PlayBuildShipSkeleton();
                    break;

                case ShipMergeType.MergeNewShip:
                case ShipMergeType.FirstMergeNewShip:
                    this.SetShipParentActive(true);
                    this.SetSkeletonGraphicActive(false);
                    this.SetShipMoveImg();
                    break;

                default:
                    break;
            }
        }

        private void SetSkeletonGraphicActive(bool isActive)
        {
            if (this.m_SkeletonGraphic.gameObject.activeSelf != isActive)
            {
                this.m_SkeletonGraphic.gameObject.SetActive(isActive);
            }
        }

        private void SetShipParentActive(bool isActive)
        {
            if (this.m_TrsShipParent.gameObject.activeSelf != isActive)
            {
                this.m_TrsShipParent.gameObject.SetActive(isActive);
            }
        }

        private void SetShipMoveImg()
        {
            // Sprites are reloaded only when the ship id differs from the last one this instance
            // showed. SetNativeSize runs before the 0.3 scale, so repeated loads do not shrink the
            // image further.
            if (this.m_CurShipId != this.m_LastShipId)
            {
                this.m_LastShipId = this.m_CurShipId;
                for (int i = 0; i < this.m_ArrShip.Length; i++)
                {
                    this.m_ArrShipImg[i].sprite = TMonoSingleton<SpriteLoader>.S.GetSpriteByName(TDShipTable.GetShipImgNameById(this.m_CurShipId));
                    this.m_ArrShipImg[i].SetNativeSize();
                    this.m_ArrShip[i].sizeDelta = this.m_ArrShip[i].sizeDelta * 0.3f;
                    // The level is the id modulo 1000: ship 2005 shows "Lv: 5".
                    this.m_ArrShipLevel[i].text = "Lv: " +this.m_CurShipId%1000;
                }
            }
            this.SetShipMove();
        }

        /// <summary>
        /// A coroutine form of the same step sequence. It waits out each step's duration and then
        /// shows the skeleton after the last step.
        /// </summary>
        private IEnumerator IEShipMove()
        {
            int moveIndex = 0;
            this.m_ArrShip[0].localPosition = new Vector3(-m_MovePosX[moveIndex], 0f, 0f);
            this.m_ArrShip[1].localPosition = new Vector3(m_MovePosX[moveIndex], 0f, 0f);
            moveIndex++;
            while (moveIndex < m_MovePosX.Length)
            {
                this.m_ArrShip[0].DOKill(false);
                this.m_ArrShip[1].DOKill(false);
                this.m_ArrShip[0].DOLocalMove(new Vector3(-m_MovePosX[moveIndex], 0f, 0f), m_MoveTime[moveIndex], false);
                this.m_ArrShip[1].DOLocalMove(new Vector3(m_MovePosX[moveIndex], 0f, 0f), m_MoveTime[moveIndex], false);
                yield return new WaitForSeconds(m_MoveTime[moveIndex]);
                moveIndex++;
            }
            this.PlayBuildShipSkeleton();
        }

        private void SetShipMove()
        {
            // Restarts the sequence: running tweens are killed and the ships are set to step 0
            // before ShipMove starts step 1.
            this.m_MoveIndex = 0;
            this.m_ArrShip[0].DOKill(false);
            this.m_ArrShip[1].DOKill(false);
            
            this.m_ArrShip[0].localPosition = new Vector3(-m_MovePosX[this.m_MoveIndex], 0f, 0f);
            this.m_ArrShip[1].localPosition = new Vector3(m_MovePosX[this.m_MoveIndex], 0f, 0f);
            this.m_MoveIndex++;
            this.ShipMove();
        }
        private void ShipMove()
        {
            // Each call runs one step. The second ship's OnComplete calls ShipMove again, and the
            // chain ends once m_MoveIndex reaches the array length.
            if (this.m_MoveIndex < m_MovePosX.Length)
            {
                
                this.m_ArrShip[0].DOKill(false);
                this.m_ArrShip[1].DOKill(false);
                this.m_ArrShip[0].DOLocalMove(new Vector3(-m_MovePosX[this.m_MoveIndex], 0f, 0f), m_MoveTime[this.m_MoveIndex], false);
                this.m_ArrShip[1].DOLocalMove(new Vector3(m_MovePosX[this.m_MoveIndex], 0f, 0f), m_MoveTime[this.m_MoveIndex], false).OnComplete(() => {
                    this.ShipMove();
                });
                // On the last step the skeleton is scheduled 60% of the way through the move, at
                // 0.2 × 0.6 = 0.12 s, before the ships finish closing.
                if (this.m_MoveIndex == m_MovePosX.Length - 1)
                {
                    base.Invoke("PlayBuildShipSkeleton", m_MoveTime[this.m_MoveIndex] * 0.6f);
                }
                this.m_MoveIndex++;
            }
        }

        private void PlayBuildShipSkeleton()
        {
            this.SetSkeletonGraphicActive(true);
            base.Invoke("PlayEff", 0.4f);
        }
        public void PlayEff()
        {
            // Both the skeleton and the ship images are hidden before the outcome effect plays,
            // whatever the merge type.
            this.SetSkeletonGraphicActive(false);
            this.SetShipParentActive(false);
            switch (this.m_ShipMergeType)
            {
                case ShipMergeType.BuyNewShip:
                    GameDataMgr.S.GetShipInUseData().OnShipInUseChanged();
                    EffectMgr.S.PlayEffByPro("Partical_ship-merge", this.m_TrsSelf.position, Quaternion.identity, true, 0f, ShipInUseMgr.S.m_cMainGamePanel.transform);
                    break;

                case ShipMergeType.FirstMergeNewShip:
                    // The first-merge panel gets the resulting ship id (current id + 1) and this
                    // object's world position.
                    UIMgr.S.OpenTopPanel(UIID.ShipFirstMergePanel, null, new object[] { this.m_CurShipId + 1, this.m_RectTrsSelf.position });
                    break;

                case ShipMergeType.MergeNewShip:
                    PlayerRewardTrail rewardTrail = TSingleton<UILoader>.S.SpawnExpTrailEff().GetComponent<PlayerRewardTrail>();
                    // The experience comes from the next ship's row: for current id 2005 it reads
                    // mergeExp of 2006.
                    int exp = TDShipTable.GetData(this.m_CurShipId + 1).mergeExp;
                    rewardTrail.SetPro(exp, this.m_RectTrsSelf.position);
                    EffectMgr.S.PlayEffByPro("Partical_ship-merge", this.m_TrsSelf.position, Quaternion.identity, true, 0f, ShipInUseMgr.S.m_cMainGamePanel.transform);
                    break;

                default:
                    break;
            }
            // Closing is delayed 0.02 s, so the outcome effects are started before the delegate
            // fires and the object is recycled.
            base.Invoke("CloseThisUI", 0.02f);
        }
        


        private void OnDestroy()
        {
            
        }

        private void UpdateComplete(ISkeletonAnimation anim)
        {
        }

        /// <summary>
        /// Handlers receive the resulting ship id, which is m_CurShipId + 1.
        /// </summary>
        public delegate void m_Delegate(int shipId);
    }
}
