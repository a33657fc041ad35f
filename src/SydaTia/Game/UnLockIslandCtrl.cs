/*
 * HUD control that shows harbor unlock progress, total income per second, and an image for the
 * current world. Its button opens VacantIslandPanel and sends OnUnlockWorldBtnPop with false.
 * Awake registers HandleEvent for eight events, and OnDestroy unregisters the same eight. Start
 * fills all three displays once. After that, events refresh them through coroutines that wait for
 * end of frame, so each refresh reads the data after the rest of that frame has run.
 */
using UnityEngine;
using UnityEngine.UI;
using Ixberex;
using SydaTia.Game;

namespace SydaTia.Game
{
	public class UnLockIslandCtrl : MonoBehaviour
	{
		[SerializeField]
		private Text m_IslandText;
		[SerializeField]
		private Text m_SecText;
		[SerializeField]
		private Image m_IslandProgress;
		[SerializeField]
		private Button m_ShowUnlockInfoPanelBtn;
		[SerializeField]
		private Image m_ShowUnlockInfoPanelImg;
		[SerializeField]
		private NewGameBtnPop m_cNewGameBtnPop;

		/// <summary>
		/// Caches the last income read from ShipsMgr. It is widened to long when passed to
		/// SetSecShow.
		/// </summary>
		private int TotalIncome;

		public void Awake ()
		{
			TSingleton<EventSystem>.S.Register<EventID> (EventID.OnHarborUnlocked, HandleEvent);
			TSingleton<EventSystem>.S.Register<EventID> (EventID.OnAllHarborInThisWorldUnlocked, HandleEvent);
			TSingleton<EventSystem>.S.Register<EventID> (EventID.OnNewWorldUnlocked, HandleEvent);
			TSingleton<EventSystem>.S.Register<EventID> (EventID.OnSpawnShipInWorld, HandleEvent);
			TSingleton<EventSystem>.S.Register<EventID> (EventID.OnRemoveShipFromWorld, HandleEvent);
			TSingleton<EventSystem>.S.Register<EventID> (EventID.OnDragShipFromWorldToMergeContainer, HandleEvent);
			TSingleton<EventSystem>.S.Register<EventID> (EventID.OnWorldInstantiated, HandleEvent);
			TSingleton<EventSystem>.S.Register<EventID> (EventID.OnBuyIncomeTimeUpdate, HandleEvent);

			// The false argument travels with OnUnlockWorldBtnPop to its listeners, unlike the
			// mask button in the info panel, which sends no parameter.
			m_ShowUnlockInfoPanelBtn.onClick.AddListener (delegate {
				TMonoSingleton<UIMgr>.S.OpenPanel (UIID.VacantIslandPanel);
				TSingleton<EventSystem>.S.Send (EventID.OnUnlockWorldBtnPop, new object[] { false });
			});
		}

		private void Start ()
		{
			SetIslandUnLockRatio ();
			TotalIncome = TMonoSingleton<ShipsMgr>.S.GetTotalIncomePerSec ();
			SetSecShow (TotalIncome);
			LoadShowHarborInfoPanelBtnImage ();
		}

		private System.Collections.IEnumerator IESetSecShow ()
		{
			yield return new WaitForEndOfFrame ();
			// Both ship-data notifications are called before the total is read, so the displayed
			// income follows the updated ship placement.
			GameDataMgr.S.GetShipInUseData ().OnShipInWorldChange ();
			GameDataMgr.S.GetShipInUseData ().OnShipInUseChanged ();
			TotalIncome = TMonoSingleton<ShipsMgr>.S.GetTotalIncomePerSec ();
			SetSecShow (TotalIncome);
		}

		void SetSecShow (long speed)
		{
			// The shortened number and the unit symbol are looked up separately. The symbol is
			// chosen by the digit count of the full value, and N0 adds group separators, giving
			// "{number}{unit}/{income unit}".
			int showIncome = TSingleton<DigitMgr>.S.GetShowDigitSum (speed);
			string unitSymbol = TSingleton<DigitMgr>.S.GetShowDigitSignByLength (speed.ToString ().Length);
			m_SecText.text = string.Format ("{0:N0}{1}{2}{3}", showIncome, unitSymbol, "/", TDLanguageTable.Get ("MainGamePanel_IncomeUnit"));
		}

		private System.Collections.IEnumerator IESetIslandUnLockRatio ()
		{
			yield return new WaitForEndOfFrame ();
			SetIslandUnLockRatio ();
		}

		void SetIslandUnLockRatio ()
		{
			int allHarborCount = TMonoSingleton<HarborMgr>.S.GetAllHarborCount ();
			int unlockedHarborCount = TMonoSingleton<HarborMgr>.S.GetHarborUnlockedCount ();
			// For example, 3 of 8 harbors gives a fill of 0.375 and the text "3 / 8". Clamp01
			// keeps the fill within 0..1.
			m_IslandProgress.fillAmount = Mathf.Clamp01 ((float)unlockedHarborCount / (float)allHarborCount);
			m_IslandText.text = unlockedHarborCount + " / " + allHarborCount;
			// The pop indicator receives the same two counts so it can decide on its own state.
			m_cNewGameBtnPop.SetPop (allHarborCount, unlockedHarborCount);
		}

		public void HandleEvent (int eventId, params object[] param)
		{
			// OnAllHarborInThisWorldUnlocked is received but takes no action. Any id outside the
			// listed cases is logged as an error.
			switch ((EventID)eventId) {
			case EventID.OnHarborUnlocked:
			case EventID.OnWorldInstantiated:
				StartCoroutine (IESetIslandUnLockRatio ());
				break;
			case EventID.OnAllHarborInThisWorldUnlocked:
				break;
			// A new world changes both the world image and the income, so both refreshes are
			// queued.
			case EventID.OnNewWorldUnlocked:
				StartCoroutine (LoadShowHarborInfoPanelBtnImageCor ());
				StartCoroutine (IESetSecShow ());
				break;
			case EventID.OnSpawnShipInWorld:
			case EventID.OnRemoveShipFromWorld:
			case EventID.OnDragShipFromWorldToMergeContainer:
				StartCoroutine (IESetSecShow ());
				break;
			case EventID.OnBuyIncomeTimeUpdate:
				Log.w ("=========handle buyincome tool=========");
				StartCoroutine (IESetSecShow ());
				break;

			default:
				Log.e ("(EventID)eventId = " + (EventID)eventId);
				break;
			}
		}

		private System.Collections.IEnumerator LoadShowHarborInfoPanelBtnImageCor ()
		{
			yield return new WaitForEndOfFrame ();
			LoadShowHarborInfoPanelBtnImage ();
		
		}

		private void LoadShowHarborInfoPanelBtnImage ()
		{
			int newGameIndex = GameDataMgr.S.GetAreaUnlockedData ().m_NewGameIndex;
			string imageName = "PlayerLevel_world" + newGameIndex;
			// The sprite name is built from the world index, for example index 2 gives
			// "PlayerLevel_world2".
			m_ShowUnlockInfoPanelImg.sprite = LoadImageSprite (imageName);
		}

		private void OnDestroy ()
		{
			// This list must mirror the registrations in Awake, or the destroyed control would
			// keep receiving events.
			TSingleton<EventSystem>.S.UnRegister<EventID> (EventID.OnHarborUnlocked, HandleEvent);
			TSingleton<EventSystem>.S.UnRegister<EventID> (EventID.OnAllHarborInThisWorldUnlocked, HandleEvent);
			TSingleton<EventSystem>.S.UnRegister<EventID> (EventID.OnNewWorldUnlocked, HandleEvent);
			TSingleton<EventSystem>.S.UnRegister<EventID> (EventID.OnSpawnShipInWorld, HandleEvent);
			TSingleton<EventSystem>.S.UnRegister<EventID> (EventID.OnRemoveShipFromWorld, HandleEvent);
			TSingleton<EventSystem>.S.UnRegister<EventID> (EventID.OnDragShipFromWorldToMergeContainer, HandleEvent);
			TSingleton<EventSystem>.S.UnRegister<EventID> (EventID.OnWorldInstantiated, HandleEvent);
			TSingleton<EventSystem>.S.UnRegister<EventID> (EventID.OnBuyIncomeTimeUpdate, HandleEvent);
		}

		private Sprite LoadImageSprite (string name)
		{
			// A new loader is allocated for every load, and each call creates a new sprite.
			ResLoader loader = ResLoader.Allocate ("UnlockIslandCtrlLoader");

			Texture2D texture2D = loader.LoadSync (name) as Texture2D;
			Sprite sprite = Sprite.Create (texture2D, new Rect (0, 0, texture2D.width, texture2D.height), new Vector2 (0.5f, 0.5f)); 
			return sprite;
		}

	}

}
