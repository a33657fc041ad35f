/*
 * Shows the tooltip for one selected talent button: its position, the talent's name, level, effect
 * and cost, and whether it can be upgraded. Show must run first, because the level checks read
 * m_TalentBtn. An upgrade sends a negative TP change and a level-up event, then redraws from
 * current data. Clicking the background mask deselects the button and hides the tooltip after a
 * delay.
 */
using UnityEngine;
using UnityEngine.UI;
using Ixberex;

namespace SydaTia.Game
{
	public class TalentTipPanel : EventObj
	{
		#region UI Widgets Define Region
		public Image m_BigBg;
		public Text m_TalentName;
		public Text m_Desc;
		public Text m_TPCount;
		public Text m_Property;
		public Text m_UnlockPrerequisite;

		public Button m_BtnUpgrade;
		public Image buttonDisable;

		[SerializeField] private Image m_Arrow;
		[SerializeField] private Button m_BgMask;
		#endregion

		#region Private Fields
		private TalentData.TalentType m_TalentType;
		private TalentBtn m_TalentBtn;
		#endregion

		#region Public Function(s)
		public void Init ()
		{
			m_BtnUpgrade.onClick.AddListener (() => {

                TMonoSingleton<AudioMgr>.S.PlaySoundShoot(TDConstTable.QueryString(ConstType.SOUND_BUTTONCLICK));

                HandleUpgrade ();
			});

			m_BgMask.onClick.AddListener (() => {
				OnBtnMaskClick ();
			});

			// The tooltip starts hidden until Show is called for a button.
			Hide ();
		}

		public void OnBtnMaskClick ()
		{
            if (!gameObject.activeSelf)
                return;
            
			//圆圈的点击事件比Mask 要优先，所以当先Hide Mask 后，在执行BtnClick事件
			this.CallWithDelay (() => {
				Hide ();
			});
			// Deselection happens at once; only the hide waits.
			m_TalentBtn.SetSelected (false);
		}

		public void Show (TalentData.TalentType talentType, TalentBtn talentBtn)
		{
			gameObject.SetActive (true);
			SetPosWithBtn (talentBtn.GetComponent<RectTransform> ());
			m_TalentBtn = talentBtn;
			m_TalentType = talentType;

			SetWidget ();
			SetWidgetContent ();
		}
		#endregion

		#region Private Function(s)

		private void SetWidget ()
		{
			bool isMaxLevel = IsMaxLevel ();
			bool talentLevelEnough = IsDependedTalentLevelEnough ();
			// Upgrade is offered only when the dependency check passes, the talent is below max
			// level and enough TP is held. Otherwise the disabled image is shown instead.
			if (talentLevelEnough && (!isMaxLevel && IsTpCountEnough ())) {
				//TpCount足够并且，被依赖天赋等级足够不需要开启还未解锁的条件
				m_BtnUpgrade.gameObject.SetActive (true);
				buttonDisable.enabled = false;

			} else {
				m_BtnUpgrade.gameObject.SetActive (false);
				buttonDisable.enabled = true;
			}
		}

		private void Hide ()
		{
			if (m_BigBg != null) {
				m_BigBg.gameObject.SetActive (false);
			}
			gameObject.SetActive (false);
		}

		private void SetWidgetContent ()
		{
			TDTalentTable.Data talentData = TDTalentTable.GetTalentData (m_TalentType);

			// The level here comes from TalentBtnMgr, while CostTpCount and TalentLevel read it
			// from GameDataMgr.
			int talentLevel = TMonoSingleton<TalentBtnMgr>.S.GetTalentLevel ((int)m_TalentType);

			m_TalentName.GetComponent<AutoTranslation> ().SetKey (talentData.talentName);
			m_Desc.GetComponent<AutoTranslation> ().SetKey (talentData.talentDes);

			m_TPCount.text = talentLevel + "/" + talentData.talentMaxLv;
			if (IsMaxLevel ()) {
				// At max level the index steps back by one. For example, with talentMaxLv 5 and
				// level 5, the effect and cost lookups read index 4 instead of 5.
				talentLevel--;
			}
			if (m_TalentType != TalentData.TalentType.OfflineProfit) {
				m_Property.text = talentData.talentEffect [talentLevel].ToString ();
			} else {
				// Offline profit shows the normal and video effects as a pair, for example
				// "10/20".
				m_Property.text = talentData.normalOfflineEffect [talentLevel].ToString () + "/" + talentData.videoOfflineEffect [talentLevel].ToString ();
			}

			m_UnlockPrerequisite.text = "T.P\r\n" + talentData.talentCost [talentLevel].ToString ();
		}

        protected override void SetInterestEvent ()
        {
            // OnBtnMaskClick is the only event id this object lists in m_InterestEvents.
            m_InterestEvents = new int[] { (int)EventID.OnBtnMaskClick };
        }
        #endregion

        #region Private Event(s)
        private void HandleUpgrade ()
        {
            // TP is checked against game data, not the panel's displayed count. CostTpCount is
            // read before the level event is sent, so the deduction uses the cost for the level
            // held before upgrading.
            if (IsTpCountEnough ())
            {
                //扣除Tp
                SendEvent (EventID.OnAddTPCount, -1 * CostTpCount);
                //升级天赋
                SendEvent (EventID.OnAddTalentLevel, (int)m_TalentType,TalentLevel);
            }

            // The tooltip redraws even when nothing was bought, so reaching max level or running
            // short turns the button off.
            SetWidget ();
            SetWidgetContent ();
        }
        #endregion

        #region Private Function(s) For Constraint
        private bool IsDependedTalentLevelEnough ()
		{
			return TMonoSingleton<TalentBtnMgr>.S.IsDependedTalentLevelEnough (m_TalentType);

		}

		private bool IsMaxLevel ()
		{
			bool isMaxLevel = m_TalentBtn.BtnCurState == TalentBtn.BtnState.MaxLevel;

			return isMaxLevel;
		}

		private bool IsTpCountEnough ()
		{
			TalentData talentData = GameDataMgr.S.GetTalentData ();
			int tpCount = talentData.m_TPCount;

			return tpCount >= CostTpCount;
		}
		#endregion

		#region Private Properties
		int CostTpCount {
			get {
				// The cost is indexed by the talent's current level in game data.
				return TDTalentTable.GetTalentData (m_TalentType).talentCost [TalentLevel];
			}
		}

        int TalentLevel
        {
            get
            {
                return GameDataMgr.S.GetTalentData().GetTalentLevel((int)m_TalentType);
            }
        }
        #endregion

        private void SetPosWithBtn (RectTransform btn)
		{
			this.GetComponent<RectTransform> ().localPosition = btn.localPosition;
			// The tooltip sits 150 units above the button and shifts 66 units toward the centre.
			// The arrow takes the opposite offset so it points back at the button: a button at x
			// -200 puts the panel at -134 and its arrow at local -66.
			if (btn.localPosition.x < 0) {
				var localPosition = this.GetComponent<RectTransform> ().localPosition;
				localPosition += new Vector3 (66f, 150f, 0);
				this.GetComponent<RectTransform> ().localPosition = localPosition;
				m_Arrow.GetComponent<RectTransform> ().localPosition = new Vector3 (-66f, -76f, 0);
			} else if (btn.localPosition.x > 0) {
				var localPosition = this.GetComponent<RectTransform> ().localPosition;
				localPosition += new Vector3 (-66f, 150f, 0);
				this.GetComponent<RectTransform> ().localPosition = localPosition;
				m_Arrow.GetComponent<RectTransform> ().localPosition = new Vector3 (66f, -76f, 0);
			} else {
				var localPosition = this.GetComponent<RectTransform> ().localPosition;
				localPosition += new Vector3 (0f, 150f, 0);
				this.GetComponent<RectTransform> ().localPosition = localPosition;
				m_Arrow.GetComponent<RectTransform> ().localPosition = new Vector3 (0, -76f, 0);
			}
		}
	}
}
