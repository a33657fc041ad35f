/*
 * Mask layer of the world unlock panel. While enabled, it registers as an InputMgr touch observer
 * and adds a mask click listener, and OnDisable removes both. A mask click on an active body
 * closes WorldUnlockPanel after a delay and sends OnUnlockWorldBtnPop with true. The touch
 * callbacks perform no action.
 */
using UnityEngine;
using UnityEngine.UI;
using HedgehogTeam.EasyTouch;
using Ixberex;
   using SydaTia.Game;
   namespace SydaTia.Game
   {
	public class WorldUnlockPanelBody : EventObj, IInputObserver
       {

           [SerializeField]
           private Button m_BtnMask;

           void Hide()
           {
               TMonoSingleton<UIMgr>.S.ClosePanelAsUIID(UIID.WorldUnlockPanel);
               TSingleton<EventSystem>.S.Send(EventID.OnUnlockWorldBtnPop, true);
           }

           void OnEnable()
           {
               TMonoSingleton<InputMgr>.S.AddTouchObserver(this);
               // The listener is added on each enable. OnDisable's RemoveAllListeners keeps
               // repeated enables from stacking duplicate handlers.
               m_BtnMask.onClick.AddListener(() =>
               {
                   if (!gameObject.activeSelf)
                   {
                       return;
                   }

                   this.CallWithDelay(() =>
                   {
                       Hide();
                   });
               });
           }

           void OnDisable()
           {
               // The InputMgr singleton is null-checked before the observer is removed.
               if (TMonoSingleton<InputMgr>.S != null)
               {
                   TMonoSingleton<InputMgr>.S.RemoveTouchObserver(this);
               }

               m_BtnMask.onClick.RemoveAllListeners();
           }


           public void On_Drag(Gesture gesture, bool isTouchStartFromUI)
           {
            
        }

        public void On_LongTap(Gesture gesture) { }

        public void On_TouchDown(Gesture gesture) { }

        public void On_TouchStart(Gesture gesture) {
               if (!gameObject.activeSelf)
               {
                   return;
               }
               
           }

        public void On_TouchUp(Gesture gesture){}

        protected override void SetInterestEvent(){}
       }
   }
