/*
 * A top panel that shows a short tip, with an icon and text chosen by TipsType, and hides itself
 * after a delay. UIMgr opens it with args (time, position, type). The panel then registers itself
 * with ShipTipsPanelMgr, so later tips arrive through ShowShipTip. Times are in hundredths of a
 * second: 100 gives one second.
 */
namespace SydaTia.Game
{
    using Ixberex;
    using UnityEngine;
    using UnityEngine.UI;

    public class ShipTipsPanel : AbstractPanel
    {
        private int m_TipsTime = 100;
        private bool m_IsOpenThisPanel;
        [SerializeField]
        private Image m_ImgShipIcon;
        private TipsType m_LastTipsType = TipsType.ShipFullContain;
        [SerializeField]
        private RectTransform m_TrsParent;
        [SerializeField]
        private Text m_TxtShowContent;

        protected override void BeforeDestroy()
        {
            base.BeforeDestroy();
        }
        private void CancleTipShow()
        {
            this.m_IsOpenThisPanel = false;
            base.CloseSelfPanel();
        }

        /// <summary>
        /// Any pending hide is cancelled first, so each shown tip restarts the countdown.
        /// </summary>
        private void HideSelf(float _Times)
        {
            this.m_IsOpenThisPanel = true;
            base.CancelInvoke("CancleTipShow");
            base.Invoke("CancleTipShow", _Times);
        }

        protected override void OnPanelOpen(params object[] args)
        {
            // The args order must match ShipTipsPanelMgr.ShowShipTipsPanel: the time as int, the
            // position as Vector3, then the tips type.
            this.m_TipsTime = (int)args[0];
            this.m_TrsParent.localPosition = (Vector3)args[1];
            this.m_LastTipsType = (TipsType)args[2];
            base.ShowSelfPanel();
            this.SetIconShow();
            this.HideSelf(this.m_TipsTime * 0.01f);
            // From now on, ShipTipsPanelMgr routes tips to this instance instead of opening a new
            // panel.
            TSingleton<ShipTipsPanelMgr>.S.m_ShipTipsPanel = this;
        }

        protected override void OnUIInit()
        {
            this.m_IsOpenThisPanel = false;
        }

        public void ShowShipTip(int _TipTime, Vector3 pos, byte tipsType)
        {
            // A tip is shown when the panel is hidden, or when it is visible with a different
            // type. A repeat of the visible type is ignored entirely: no move and no timer reset.
            if (!this.m_IsOpenThisPanel || (this.m_IsOpenThisPanel && (byte)this.m_LastTipsType != tipsType))
            {
                base.ShowSelfPanel();
                this.m_TrsParent.localPosition = pos;
                // Text and icon are rebuilt only when the type changes. A hidden panel reopened
                // with the same type keeps its previous content.
                if ((byte)this.m_LastTipsType != tipsType)
                {
                    this.m_LastTipsType =(TipsType)tipsType;
                    this.SetIconShow();
                }
                this.HideSelf(_TipTime * 0.01f);
            }
        }


        private void SetIconShow()
        {
            this.m_TxtShowContent.text = ShipTipsPanelMgr.GetTipsContentByTipsType(this.m_LastTipsType);
            this.m_ImgShipIcon.sprite = TMonoSingleton<SpriteLoader>.S.GetSpriteByName(ShipTipsPanelMgr.GetShipIconNameByTipsType(this.m_LastTipsType));
            this.m_ImgShipIcon.SetNativeSize();
            switch (this.m_LastTipsType)
            {
                case TipsType.ShipFullContain:
                    this.m_TxtShowContent.color = new Color(0.243f, 0.663f, 0.96f, 1f);
                    // The ShipFullContain icon is drawn at 0.6 of native size. SetNativeSize runs
                    // first, so the scaling does not compound.
                    this.m_ImgShipIcon.rectTransform.sizeDelta = this.m_ImgShipIcon.rectTransform.sizeDelta * 0.6f;
                    break;

                case TipsType.ShipFullScroll:
                    this.m_TxtShowContent.color = new Color(1f, 0f, 0f, 1f);
                    break;

                default:
                    // For any other type, the text and sprite name from ShipTipsPanelMgr are empty
                    // strings, and only an error is logged.
                    Log.e("m_LastTipsType = " + this.m_LastTipsType);
                    break;
            }
        }
    }
}
