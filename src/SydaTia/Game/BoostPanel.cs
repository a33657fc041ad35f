/*
 * Runs a panel where the player adds boost seconds, either by paying diamonds or by watching a
 * rewarded ad, and shows the stored boost as a row of fill images. OnUIInit subscribes to
 * diamond-count events, starts a repeating timer that redraws progress, loads cost and duration
 * from the config table, and wires the button listeners. OnClose cancels that timer and strips the
 * listeners. Both purchase paths add boostTime to BoostSeconds, send OnSpeedX2TimeAdd and redraw
 * at once.
 */
using System.Collections.Generic;
using DG.Tweening;
using Ixberex;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace SydaTia.Game
{
	public class BoostPanel : AbstractPanel
	{
		[SerializeField]
		Button m_CloseButton;

		[SerializeField]
		Button m_AdButton;

		[SerializeField]
		Button m_DiamondButton;

		[SerializeField]
		Text m_FreeText;


		[SerializeField]
		Text m_FreeDiamondCost;

		[SerializeField]
		Text m_SpeedText;
		[SerializeField]
		Text m_DiscText;

		[SerializeField]
		Text m_TitleText;
		[SerializeField]
		Text m_CloseText;

		[SerializeField]
		Image m_BtnDisImage;

		[SerializeField]
		PopButton m_DiamondPopButton;



		[SerializeField]
		List<Image> m_ImageList;



		private int updateProgressTimerId = -1;

		private int boostDiamondCost = -1;

		private int boostTime = -1;


		public BoostPanel () { }

		protected override void OnUIInit()
		{
			RegisterEvent<EventID> (EventID.OnAddDiamondCount, HandleEvent);
			// The returned id is kept so OnClose can cancel this timer. Without that, the redraw
			// callback would keep firing after the panel closes.
			updateProgressTimerId = TMonoSingleton<Timer>.S.Post2Really (UpdateBoostProgress, 1.0f, -1);

			// Cost and time must be loaded before HandleBtn compares against the cost; both stay
			// -1 until then.
			boostDiamondCost = TDGlobalConfigTable.GetBoostDiamondCost ();
			boostTime = TDGlobalConfigTable.GetBoostTime ();
			HandleBtn ();
			InitWidget ();

		}

		void InitWidget ()
		{
			m_CloseText.GetComponent<AutoTranslation> ().SetKey ("Panel_TapClose");
			m_SpeedText.GetComponent<AutoTranslation> ().SetKey ("BoostPanel_SpeedText");
			m_TitleText.GetComponent<AutoTranslation> ().SetKey ("BoostPanel_Title");

			m_FreeText.GetComponent<AutoTranslation> ().SetKey ("BoostPanel_FreeButton");




			m_DiscText.GetComponent<AutoTranslation> ().SetKeyValue ("BoostPanel_TimeText", 100);

			m_FreeDiamondCost.text = TDGlobalConfigTable.GetBoostDiamondCost ().ToString ();

			m_CloseButton.onClick.AddListener (delegate ()
			{
				TMonoSingleton<AudioMgr>.S.PlaySoundShoot (TDConstTable.QueryString<ConstType> (ConstType.SOUND_BUTTONCLICK, string.Empty));

				CloseSelfPanel ();
			});

			m_AdButton.onClick.AddListener (delegate ()
			{

				Log.w ("Reward0 点击进入广告  ：");
				// When no ad is ready, the click only logs and nothing is shown or granted. When
				// an ad does show, its outcome arrives in OnAdFinishedEvent.
				bool isReady = TSingleton<AdsMgrExtend> .S.AdsIsReadyByName ();
				if (isReady) {
					AdDisplayer.Builder ().SetOnAdShowResultCallback (this.OnAdFinishedEvent).SetForceShow (true).SetPlacementID ("ShopReward").Show ("ShopReward");

					Log.w ("Reward0 广告是否准备好  =" + isReady);

				} else {
					Log.w ("Reward0 广告是否准备好  =" + isReady);
				}

			});


			m_DiamondButton.onClick.AddListener (delegate ()
			{
				TMonoSingleton<AudioMgr>.S.PlaySoundShoot (TDConstTable.QueryString<ConstType> (ConstType.SOUND_BUTTONCLICK, string.Empty));

				if (GameDataMgr.S.GetPlayerInfoData ().m_DiamondCount >= boostDiamondCost) {
					// Diamonds are deducted by broadcasting a negative OnAddDiamondCount. This
					// panel also listens for that event, so HandleBtn re-checks affordability
					// shortly afterwards.
					SendEvent<EventID> (EventID.OnAddDiamondCount, -boostDiamondCost);

					GameDataMgr.S.GetPlayerInfoData ().BoostSeconds += boostTime;
					Log.w ("++++++++++++boost+++++++++++++");
					SendEvent<EventID> (EventID.OnSpeedX2TimeAdd);
					SetBoostProgress ();
				} else {
					// Once disabled here, the button becomes interactable again only when
					// HandleBtn finds the diamond count at or above the cost.
					m_DiamondButton.interactable = false;
					m_DiamondButton.GetComponent<PopButton> ().enabled = false;

				}

			});

		}

		void HandleEvent (int eventId, params object[] param)
		{
			EventID eventID = (EventID)eventId;
			if (eventID == EventID.OnAddDiamondCount) {
				// Invoke calls the method by name, so renaming HandleBtn silently stops this
				// refresh.
				Invoke ("HandleBtn", 0.025f);
			}
		}

		void HandleBtn ()
		{
			// This method can switch the button back on but never switches it off. Disabling
			// happens only in the diamond click handler.
			bool isOK = GameDataMgr.S.GetPlayerInfoData ().m_DiamondCount >= boostDiamondCost;
			m_BtnDisImage.enabled = !isOK;
			m_DiamondPopButton.enabled = isOK;
			if (isOK) {
				m_DiamondButton.interactable = true;
			}
		}



		//广告结束方法
		void OnAdFinishedEvent (bool isShowSuccess, bool isRewardSuccess, string rewardID)
		{

			Log.w ("光告结束的回掉  isShowSuccess=" + isShowSuccess + " isRewardSuccess = " + isRewardSuccess + "   rewardID= " + rewardID);

			// The boost is granted only when the ad both showed and rewarded. Unlike the diamond
			// path, no diamonds are deducted, and the event goes through the EventSystem
			// singleton.
			if (isShowSuccess && isRewardSuccess) {
				TMonoSingleton<AudioMgr>.S.PlaySoundShoot (TDConstTable.QueryString<ConstType> (ConstType.SOUND_BUTTONCLICK, string.Empty));
				GameDataMgr.S.GetPlayerInfoData ().BoostSeconds += boostTime;
				TSingleton<EventSystem>.S.Send<EventID> (EventID.OnSpeedX2TimeAdd);
				SetBoostProgress ();
			} else {
				Log.i ("isShowSuccess = " + isShowSuccess + "  isRewardSuccess= " + isRewardSuccess
				+ "  rewardID=" + rewardID);
			}

		}

		protected override void OnPanelOpen(params object[] args)
		{
			base.OnPanelOpen(args);
			// Redraws as soon as the panel opens, instead of waiting for the first timer tick.
			SetBoostProgress ();
		}

		protected override void OnClose()
		{
			base.OnClose();
			TMonoSingleton<Timer>.S.Cancel (updateProgressTimerId);
			m_CloseButton.onClick.RemoveAllListeners();
			m_AdButton.onClick.RemoveAllListeners();
			m_DiamondButton.onClick.RemoveAllListeners();
		}

		void SetBoostProgress ()
		{
			int boostSeconds = GameDataMgr.S.GetPlayerInfoData ().BoostSeconds;
			// For example, with boostTime 600 and 1500 stored seconds, pressCount is 2 and the
			// fill is 0.5. Images 0 and 1 are full, image 2 is half filled and the rest are empty.
			// At 8 or more full segments, images other than index pressCount are filled
			// completely.
			int pressCount = boostSeconds / boostTime;
			float pressFillAmount = (float)(boostSeconds % boostTime) / boostTime;

			for (int i = 0; i < m_ImageList.Count; ++i)
			{
				if (pressCount < 8 && i < pressCount) {
					m_ImageList [i].fillAmount = 1;
				} else if (i == pressCount) {
					m_ImageList [pressCount].fillAmount = pressFillAmount;
				} else if (pressCount >= 8) {
					m_ImageList [i].fillAmount = 1;
				} else {
					m_ImageList [i].fillAmount = 0;
				}
			}
		}

		/// <summary>
		/// Matches the timer's callback signature; the int argument is ignored.
		/// </summary>
		void UpdateBoostProgress (int i)
		{
			SetBoostProgress ();
		}
	}
}
