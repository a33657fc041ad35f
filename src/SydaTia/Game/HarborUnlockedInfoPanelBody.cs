/*
 * Body of the harbor unlock info panel. Init wires the unlock button, the mask button and the list
 * cell renderer. OnShow sets the button state and sprite, the "unlocked/total" text and the button
 * label. It then gives the list one row per harbor, and each row is drawn through OnCellRender
 * into a HarborUnlockedInfoListItem. While enabled, the body is registered with InputMgr as a
 * touch observer, but its gesture handlers take no action.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using HedgehogTeam.EasyTouch;
using Ixberex;

namespace SydaTia.Game
{
	public class HarborUnlockedInfoPanelBody : EventObj, IInputObserver
	{
		[SerializeField]
		private Button m_BtnOpenUnlockPanel;

		[SerializeField]
		private Button m_BtnMask;

		[SerializeField]
		private USimpleListView m_ListView;

		[SerializeField]
		private Text m_UnlockCount;

		private List<HarborUnlockedInfoListItem> m_ItemList = new List<HarborUnlockedInfoListItem> ();

		private bool m_IsAllHarborUnlocked;

		public void Init ()
		{
			// The click re-checks the world bound. Below the maximum world it opens the completion
			// panel, then closes this one; at the maximum it only logs.
			m_BtnOpenUnlockPanel.onClick.AddListener (delegate() {
				if (GameDataMgr.S.GetAreaUnlockedData ().m_NewGameIndex < GameDataMgr.S.GetAreaUnlockedData ().MaxWorldIndex) {
					TMonoSingleton<UIMgr>.S.OpenPanel (UIID.HarborUnlockedCompletePanel);
					TMonoSingleton<UIMgr>.S.ClosePanelAsUIID (UIID.HarborUnlockedInfoPanel);
				} else {
					Log.w ("GameDataMgr.S.GetAreaUnlockedData().m_NewGameIndex<    " + GameDataMgr.S.GetAreaUnlockedData ().m_NewGameIndex);
				}

			});
			m_BtnMask.onClick.AddListener (delegate() {
				// Closing the panel and sending OnUnlockWorldBtnPop go through CallWithDelay
				// rather than running inside the click handler.
				this.CallWithDelay (() => {
					TMonoSingleton<UIMgr>.S.ClosePanelAsUIID (UIID.HarborUnlockedInfoPanel);
					TSingleton<EventSystem>.S.Send (EventID.OnUnlockWorldBtnPop);
				});
			});
			// AddListener does not replace earlier listeners, so running Init again would make
			// each click fire twice.
			m_ItemList.Clear ();
			m_ListView.SetCellRenderer (OnCellRender);
		}

		protected void OnCellRender (Transform root, int index)
		{
			// Rows are renamed by index. A reused root's component is recorded in m_ItemList only
			// once.
			root.name = "item" + index;
			HarborUnlockedInfoListItem item = root.GetComponent<HarborUnlockedInfoListItem> ();
			if (!m_ItemList.Contains (item)) {
				m_ItemList.Add (item);
			}
			item.Refresh (index);
		}

		public void OnShow ()
		{
			InitWidgets ();
			int allHarborCount = TMonoSingleton<HarborMgr>.S.GetAllHarborCount ();
			int unlockedHarborCount = TMonoSingleton<HarborMgr>.S.GetHarborUnlockedCount ();
			m_UnlockCount.text = unlockedHarborCount + "/" + allHarborCount;
			string unlockstring = string.Empty;
			// The max-island label appears only when every harbor is unlocked and the current
			// world is the last one. For example, 5/5 in an earlier world shows the default label
			// with an enabled button.
			if (unlockedHarborCount == allHarborCount && GameDataMgr.S.GetAreaUnlockedData ().m_NewGameIndex == GameDataMgr.S.GetAreaUnlockedData ().MaxWorldIndex) {
				unlockstring = TDLanguageTable.Get ("GoalListPanel_BtnmMaxIsland");
			} else {
				unlockstring = TDLanguageTable.Get ("GoalListPanel_BtnText");
			}
			m_BtnOpenUnlockPanel.GetComponentInChildren<Text> ().text = unlockstring; 
			// Row indices 0..count-1 match HarborMgr.GetHarborByIndex, which each row uses in
			// Refresh.
			m_ListView.SetDataCount (allHarborCount);
		}

		private void InitWidgets ()
		{
			// The button is usable only when all harbors are unlocked and a further world exists.
			// Unlocking everything in the final world therefore leaves it disabled.
			m_IsAllHarborUnlocked = TMonoSingleton<HarborMgr>.S.IsAllHarborUnlocked () && GameDataMgr.S.GetAreaUnlockedData ().m_NewGameIndex < GameDataMgr.S.GetAreaUnlockedData ().MaxWorldIndex;
			m_BtnOpenUnlockPanel.interactable = m_IsAllHarborUnlocked;
			// PopButton, when present, is toggled together with interactable, so a disabled button
			// is not animated.
			PopButton cPopButton = m_BtnOpenUnlockPanel.GetComponent<PopButton> ();
			if (cPopButton != null) {
				cPopButton.enabled = m_IsAllHarborUnlocked;
			}
			if (m_IsAllHarborUnlocked) {
				m_BtnOpenUnlockPanel.GetComponent<Image> ().sprite = LoadImageSprite ("Main_btn1");
			} else {
				m_BtnOpenUnlockPanel.GetComponent<Image> ().sprite = LoadImageSprite ("Main_btn_disabled");
			}
		}


		private void OnEnable ()
		{
			TMonoSingleton<InputMgr>.S.AddTouchObserver (this);
		}

		private void OnDisable ()
		{
			// Removal is skipped when the InputMgr singleton reference is already null.
			if (TMonoSingleton<InputMgr>.S != null) {
				TMonoSingleton<InputMgr>.S.RemoveTouchObserver (this);
			}
		}


		public void On_Drag (HedgehogTeam.EasyTouch.Gesture gesture, bool isTouchStartFromUI)
		{
		}

		public void On_LongTap (HedgehogTeam.EasyTouch.Gesture gesture)
		{
		}

		public void On_TouchDown (HedgehogTeam.EasyTouch.Gesture gesture)
		{
		}

		public void On_TouchStart (HedgehogTeam.EasyTouch.Gesture gesture)
		{
			if (!gameObject.activeSelf) {
				return;
			}
		}

		public void On_TouchUp (HedgehogTeam.EasyTouch.Gesture gesture)
		{
		}


		protected override void SetInterestEvent ()
		{
		}


		private Sprite LoadImageSprite (string name)
		{
			// Each call allocates a new loader and builds a fresh sprite covering the whole
			// texture, with a centred pivot.
			ResLoader loader = ResLoader.Allocate ("HarborUnlockedInfoPanelLoader");

			Texture2D texture2D = loader.LoadSync (name) as Texture2D;
			Sprite sprite = Sprite.Create (texture2D, new Rect (0, 0, texture2D.width, texture2D.height), new Vector2 (0.5f, 0.5f)); 
			return sprite;
		}

	}
}
