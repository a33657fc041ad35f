/*
 * Shows the player's talent points and hosts the talent buttons, bars and tip panel. Listeners are
 * wired once in OnUIInit, and the count and child widgets are reset on each OnOpen. While the
 * panel is enabled, it keeps its displayed point count in step with OnAddTPCount events.
 */
using UnityEngine;
using Ixberex;
using System;
using UnityEngine.UI;

namespace SydaTia.Game
{
	public class TalentPanel : AbstractPanel
	{
		#region UI Widgets Define Region
		public Button m_BtnClose;
		public Text m_TPCountText;

		public TalentBarMgr m_TalentBarMgr;
		public TalentBtnMgr m_TalentBtnMgr;
		public TalentTipPanel m_TalentTipPanel;
		public Text titleText;
		#endregion

        #region Private Fields
        private TalentData m_TalentData;

        /// <summary>
        /// This is a display copy of the point count. Events change it here without writing back to
        /// m_TalentData.
        /// </summary>
        private int m_TPCount;
        #endregion

        #region Frame Callbacks Or Inherited Functions
        protected override void OnUIInit ()
		{
			base.OnUIInit ();
			InitData ();
			InitWidgets ();

		}

		protected override void OnOpen ()
		{
			ResetData ();
			ResetWidgets ();
		}

        private void OnEnable ()
        {
            RegisterEvent ();
        }

        private void OnDisable ()
        {
            UnregisterEvent ();
        }

        #endregion

        #region Event Region

        private void RegisterEvent ()
        {
            TSingleton<EventSystem>.S.Register <EventID> (EventID.OnAddTPCount, HandleEvent);
        }

        private void UnregisterEvent ()
        {
            TSingleton<EventSystem>.S.UnRegister <EventID> (EventID.OnAddTPCount, HandleEvent);
        }

        private void InitData ()
        {
            m_TalentData = GameDataMgr.S.GetTalentData ();

            titleText.GetComponent<AutoTranslation> ().SetKey ("TalentPanel_Title");
        }

		private void InitWidgets ()
		{
			m_BtnClose.onClick.AddListener (() => {
                TMonoSingleton<AudioMgr>.S.PlaySoundShoot(TDConstTable.QueryString(ConstType.SOUND_BUTTONCLICK));
                UIMgr.S.OpenPanel (UIID.MainPanel);
                UIMgr.S.ClosePanelAsUIID (UIID.TalentPanel);
			});
		}

		private void ResetWidgets ()
		{
			m_TPCountText.text = m_TPCount.ToString ();

			m_TalentBtnMgr.Init (m_TalentData);
			m_TalentBarMgr.Init ();

			m_TalentTipPanel.Init ();
		}

		private void ResetData ()
		{
			// The count is copied fresh on each open, because OnAddTPCount events are only
			// received while the panel is enabled.
			m_TPCount = m_TalentData.m_TPCount;
		}

		#region Private Function(s) On Handle Events
		private void HandleEvent (int eventId, params object [] param)
		{
			if (eventId.Equals ((int)EventID.OnAddTPCount)) {
				if (param == null || param.Length != 1) {
					Log.e ("Handle msg OnAddTPCount, but param pattern wrong!");
					return;
				}

				// The tip panel sends spending as a negative amount. For example, 5 points with a
				// cost of 3 arrive as -3 and leave 2, and any result below 0 is clamped to 0.
				int addCount = (int)param [0];
				m_TPCount += addCount;
				if (m_TPCount < 0)
					m_TPCount = 0;

				m_TPCountText.text = m_TPCount.ToString ();
			}
		}
		#endregion
		
		#endregion
	}
    

}
