/*
 * Panel that offers to unlock the next world. On open it reads the current new-game index, plays
 * the matching unlock animation and sets the description. The unlock button awards travel points
 * scaled by talent, sends OnNewWorldUnlocked with the index and closes the panel. The close button
 * closes it and sends OnUnlockWorldBtnPop with true.
 */
using UnityEngine;
using SydaTia.Game;
using Ixberex;
using UnityEngine.UI;
using DG.Tweening;

   namespace SydaTia.Game
   {
	public class WorldUnlockedPanel : AbstractPanel
       {
           [SerializeField]
           private WorldUnlockPanelBody m_WorldUnlockPanelBody;
           [SerializeField]
           private Button m_BtnClose;
           [SerializeField]
           private Button m_BtnUnlock;
           [SerializeField]
           private Text m_TextDesc;
           private bool m_IsSelected;
           private int m_NewGameIndex;
           [SerializeField] private PlayWorldUnlockAnim m_PlayWorldUnlockAnim;

           protected override void OnUIInit()
           {
               base.OnUIInit();
               InitWidgets();

           }

           protected override void OnPanelOpen(params object[] args)
           {
               base.OnPanelOpen(args);
               m_NewGameIndex = GameDataMgr.S.GetAreaUnlockedData().m_NewGameIndex;
               // The animation array is zero-based, so index 1 plays slot 0. An index of 0 wraps
               // to byte 255 under default unchecked arithmetic, and PlayAnimByByte then plays its
               // default slot.
               m_PlayWorldUnlockAnim.PlayAnimByByte((byte)(m_NewGameIndex-1), false);

               SetText();
           }

         

           void InitWidgets()
           {
               m_BtnClose.onClick.AddListener(()=> {
                   TMonoSingleton<UIMgr>.S.ClosePanelAsUIID(UIID.WorldUnlockPanel);
                   TSingleton<EventSystem>.S.Send(EventID.OnUnlockWorldBtnPop, true);
               });
               m_BtnUnlock.onClick.AddListener(() => {
                   int pTp = 100;
                   float tpScale = GameDataMgr.S.GetTalentData().GetNewGameTPScale();
                   // The base award of 100 is boosted by the talent scale. A scale of 0.5 gives
                   // 150, and the cast truncates any fraction.
                   pTp =(int) (pTp*(1+ tpScale));
                   TSingleton<EventSystem>.S.Send(EventID.OnAddTPCount, pTp);
                   // The index is read again at click time rather than taken from m_NewGameIndex.
                   int lNewGameIndex = GameDataMgr.S.GetAreaUnlockedData().m_NewGameIndex;
                   TSingleton<EventSystem>.S.Send(EventID.OnNewWorldUnlocked, lNewGameIndex);

                   // Unlike the close button, this path sends no OnUnlockWorldBtnPop event.
                   TMonoSingleton<UIMgr>.S.ClosePanelAsUIID(UIID.WorldUnlockPanel);

                 

               });
           }

           void SetText()
           {
               switch (m_NewGameIndex)
               {
                   // Only index 1 gets the stone-to-bronze text, and every other index shows
                   // bronze-to-viking.
                   case 1:
                       m_TextDesc.text = TDLanguageTable.Get( "Evolve_StoneToBronze");
                       break;
                   default:
                       m_TextDesc.text = TDLanguageTable.Get( "Evolve_BronzeToViking");
                       break;
               }
           }
       }
   }
