/*
 * Shows one ship's image and level label as a UI element under ShipMergeBtnContainerMgr.
 * SetContent parents and positions it, then SetShipImg fills it in. The label reads "MAX" for the
 * last ship of the current world and "Lv: " plus the id modulo 1000 otherwise. The in-use
 * background appears only when the ship cannot be merged.
 */
namespace SydaTia.Game
{
    using Ixberex;
    using System;
    using UnityEngine;
    using UnityEngine.UI;

    public class ShipShdowInUI : MonoBehaviour
    {
        private Transform m_TrsSelf;
        private RectTransform m_RectTrsSelf;
        [SerializeField]
        private Image m_ShipImg;
        [SerializeField]
        private Image m_ShipBgInuse;
        [SerializeField]
        private UnityEngine.UI.Text m_txtShipLevel;
        private int m_ShipId;

        private bool m_IsCanMerge;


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
        }

        /// <summary>
        /// SetContent may run on a freshly spawned object before Awake, so it runs Init itself when
        /// the references are missing.
        /// </summary>
        public void SetContent(int shipID,bool isCanMerge, Vector3 anchorPos)
        {
            if (this.m_RectTrsSelf == null)
            {
                this.Init();
            }
            this.m_TrsSelf.SetParent(TMonoSingleton<ShipMergeBtnContainerMgr>.S.transform);
            this.m_RectTrsSelf.SetSiblingIndex(TMonoSingleton<ShipMergeBtnContainerMgr>.S.m_ShipMergeBtnContainerDic.Count);
            this.m_TrsSelf.localEulerAngles = Vector3.zero;
            this.m_RectTrsSelf.localScale = Vector3.one;
            this.m_ShipId = shipID;
            this.m_IsCanMerge = isCanMerge;
            this.m_RectTrsSelf.position = anchorPos;
            this.SetShipImg();
        }

        private void SetShipImg()
        {
            int worldToIndex = GameDataMgr.S.GetAreaUnlockedData().m_NewGameIndex;
            int Lastid = TDShipTable.GetLastShipIdInWorld(worldToIndex);
            // The world comes from the area-unlock data's m_NewGameIndex. A ship whose id equals
            // that world's last ship id shows "MAX"; id 3012 otherwise shows "Lv: 12".
            if (Lastid == this.m_ShipId)
            {
                this.m_txtShipLevel.text = "MAX";
            }
            else
            {
                this.m_txtShipLevel.text = "Lv: " + this.m_ShipId % 1000;
            }
            this.m_ShipImg.sprite = TMonoSingleton<SpriteLoader>.S.GetSpriteByName(TDShipTable.GetShipImgNameById(this.m_ShipId));
            this.m_ShipImg.SetNativeSize();
            // The size is reset to the sprite's native size, then scaled to 0.3, so reusing the
            // object does not compound the shrink.
            this.m_ShipImg.rectTransform.sizeDelta = this.m_ShipImg.rectTransform.sizeDelta * 0.3f;
            // When the ship cannot merge, the in-use background is enabled; when it can, the
            // background is disabled.
            this.m_ShipBgInuse.enabled = !this.m_IsCanMerge;
        }
    }
}
