/*
 * Asks the player to rate the game. Opening records the prompt with SocialMgr and brings up the
 * shared mask panel; OK opens the store rating page and closes, while Cancel and the back key just
 * close.
 */
using UnityEngine;
using UnityEngine.UI;
using Ixberex;

namespace SydaTia.Game
{
	public class RatePanel : AbstractPanel
	{
        #region UI Attribute

        [SerializeField]
        private Button m_OKButton;

        [SerializeField]
        private Button m_CancelButton;

        [SerializeField] private Image m_OkIcon;
        #endregion

        #region Public Method

        protected override void OnUIInit()
        {
            m_OKButton.onClick.AddListener(OnClickOKButton);
            m_CancelButton.onClick.AddListener(OnClickCancelButton);
        }

        protected override void OnPanelOpen(params object[] args)
        {
            SocialMgr.S.RecordOpenRatePanel();
            
            OpenDependPanel<EngineUI>(EngineUI.MaskPanel);
            
        }

        public override BackKeyCodeResult OnBackKeyDown()
        {
            CloseSelfPanel();

            // After closing, stops the back key from reaching other handlers.
            return BackKeyCodeResult.PROCESS_AND_BLOCK;
        }

        private void OnClickOKButton()
        {
            SocialMgr.S.OpenMarketRatePage();
            
            CloseSelfPanel();
        }

        private void OnClickCancelButton()
        {
            CloseSelfPanel();
        }
        #endregion

    }
	
}
