/*
 * Body of the harbor unlock popup. Init wires the upgrade and mask buttons and starts hidden, so
 * it must run before Show. Show stores the harbor id and then fills the popup: SetWidget computes
 * the discounted cost into m_Cost, which CheckGoldEnough then reads to enable or grey out the
 * upgrade button, and the map icon and ratio labels come from area-unlock data. Upgrading sends a
 * negative gold event, then OnHarborUnlocked with the id, then hides and closes the panel. Either
 * close path goes through Hide and ClosePanelAsUIID.
 */
using UnityEngine;
using UnityEngine.UI;
using Ixberex;
   using SydaTia.Game;
   namespace SydaTia.Game
   {
	public class UnlockHarborPanelBody : EventObj
       {
           [SerializeField]
           private GameObject m_ObjGoldEnable;
           [SerializeField]
           private GameObject m_ObjGoldDisEnable;
           [SerializeField]
           private Image m_BigBg;
           [SerializeField]
           private Image m_ImgMapIcon;
           [SerializeField]
           private Image m_imgUpgradeBtn;
           [SerializeField]
           private Text m_HarborName;
           [SerializeField]
           private Text m_Desc;
           [SerializeField]
           private Text m_TxtCost;
           [SerializeField]
           private Button m_BtnUpgrade;
           [SerializeField]
           private Button m_BtnMask;
           [SerializeField]
           private Text m_TxtLeftRatio;
           [SerializeField]
           private Text m_TxtRightRatio;
           [SerializeField]
           private PopButton m_PopButton;

           private int m_HarborId;
           private bool m_IsSelected;
           private long m_Cost;

           public void Init()
           {
               m_BtnUpgrade.onClick.AddListener(() => HandleUnlock());
               m_BtnMask.onClick.AddListener(() => OnBtnMaskClick());
               Hide();
           }

           public void OnBtnMaskClick()
           {
               // Clicks on an already hidden body are ignored. Otherwise hiding and closing are
               // deferred through CallWithDelay.
               if (!gameObject.activeSelf)
               {
                   return;
               }

               this.CallWithDelay(() =>
               {
                   Hide();
                   TMonoSingleton<UIMgr>.S.ClosePanelAsUIID(UIID.UnlockHarborPanel);
               });
           }

           public void Show(int harborId)
           {
               gameObject.SetActive(true);
               m_HarborId = harborId;
               // SetWidget has to run before CheckGoldEnough, because it sets the m_Cost value
               // that the check compares against.
               SetWidget();
               var goldIsEnough = CheckGoldEnough();
               SetUpgradeBtn(goldIsEnough);
               SetMapIcon();
           }

           void SetMapIcon()
           {            
               var pAreaIndex = GameDataMgr.S.GetAreaUnlockedData().m_NewGameIndex;
               // The last three digits of the id give a one-based island number. For example, 1003
               // % 1000 - 1 = 2, and with area index 1 the sprite name is "Map1Icon02".
               var pIslandIndex = m_HarborId % 1000 - 1;
               var pMapIconName = "Map" + pAreaIndex+"Icon"+string.Format("{0:D2}",pIslandIndex);
               m_ImgMapIcon.sprite = TMonoSingleton<SpriteLoader>.S.GetSpriteByName(pMapIconName);
               SetLeftRightRatio();

           }
           void SetLeftRightRatio()
           {
               int pRatio = GameDataMgr.S.GetAreaUnlockedData().m_UnlockAddRatio;
               m_TxtLeftRatio.text = pRatio+"%";
               // Evaluation runs left to right, so the integer sum is taken before concatenation.
               // A ratio of 20 gives "30%".
               m_TxtRightRatio.text = pRatio + 10+"%";
           }
           void SetWidget()
           {
               var cost = TDHarborTable.GetHarborUnlockCost(m_HarborId);
               float scale = GameDataMgr.S.GetTalentData().GetIslandUnlockDiscountScale();
             
               // The talent discount is a fraction taken off the table cost. For example, a cost
               // of 1000 with a scale of 0.2 gives 800, and the cast truncates any fraction.
               m_Cost =(long) ((float)cost * (1 - scale));
               m_HarborName.text = TDLanguageTable.Get(TDHarborTable.GetHarborUnlockName(m_HarborId));
               m_TxtCost.text = TSingleton<DigitMgr>.S.GetShowFormatDigitSumSign(m_Cost);
               m_Desc.text = TDLanguageTable.Get(TDHarborTable.GetHarborUnlockDesc(m_HarborId));
           }

           void Hide()
           {
               // The background is optional and is only deactivated when it is assigned.
               if (m_BigBg != null)
               {
                   m_BigBg.gameObject.SetActive(false);
               }
               gameObject.SetActive(false);
           }

           void HandleUnlock()
           {
               // Gold is spent before the unlock event is sent, using the m_Cost computed in the
               // last Show.
               CalculateCostAndEarning();
               SendEvent(EventID.OnHarborUnlocked, m_HarborId);
               Hide();

               TMonoSingleton<UIMgr>.S.ClosePanelAsUIID(UIID.UnlockHarborPanel);
           }

           void SetUpgradeBtn(bool goldIsEnough)
           {
               m_ObjGoldEnable.SetActive(goldIsEnough);
               m_ObjGoldDisEnable.SetActive(!goldIsEnough);
               m_imgUpgradeBtn.sprite = TMonoSingleton<SpriteLoader>.S.GetSpriteByName(goldIsEnough ? "ShipBuy_btn4" : "Shop_tpbgGray");
               // Both the Button and the PopButton are disabled when gold is short, so the greyed
               // button neither fires nor animates.
               m_BtnUpgrade.enabled = goldIsEnough;
               m_PopButton.enabled = goldIsEnough;
           }

           void CalculateCostAndEarning()
           {
               // Spending is sent as a negative OnAddGoldCount amount instead of editing player
               // data directly.
               SendEvent(EventID.OnAddGoldCount, -m_Cost);
           }

           bool CheckGoldEnough()
           {
               var pGoldCount = GameDataMgr.S.GetPlayerInfoData().GetGoldCount();
               // Having exactly the cost counts as enough.
               return pGoldCount >= m_Cost;
           }

           /// <summary>
           /// This body subscribes to no events.
           /// </summary>
           protected override void SetInterestEvent() { }
       }
   }
