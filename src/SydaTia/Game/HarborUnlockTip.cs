/*
 * Shows a world-space marker at a harbor that can be unlocked, and reacts when the player taps it
 * or when that harbor becomes unlocked. Show activates the object, moves it to the given point and
 * remembers the harbor; from then on LateUpdate turns it toward the main camera every frame. A
 * touch release whose raycast hits this object rotates the view to the marker and opens the harbor
 * intro panel for that harbor id. An OnHarborUnlocked event carrying the same id marks the harbor
 * unlocked and hides the marker. Touch and event listening exist only while the object is active.
 */
using DG.Tweening;
using HedgehogTeam.EasyTouch;
using Ixberex;
using UnityEngine;

namespace SydaTia.Game
{
    public class HarborUnlockTip : TMonoSingleton<HarborUnlockTip>, IInputObserver
    {
        private Camera m_MainCamera;
        /// <summary>
        /// When true, which is the default, a touch release is ignored if it is over a UI element
        /// or if any panel besides the main top UI is open.
        /// </summary>
        private bool m_IgnoreTouchFromUI = true;
        private bool m_Show;
        private Harbor m_ToUnlockHarbor;

        public bool IgnoreTouchFromUI
        {
            set
            {
                m_IgnoreTouchFromUI = value;
            }
        }

        private void Start()
        {
            SetMainCamera();
            // Announces creation once the camera is cached, so listeners can find and drive this
            // singleton.
            TSingleton<EventSystem>.S.Send(EventID.OnHarborUnlockTipInstantiated);
        }

        private void OnEnable()
        {
            // Registration follows the active state, so Hide, by deactivating the object, also
            // stops touch handling and the unlock event via OnDisable.
            TMonoSingleton<InputMgr>.S.AddTouchObserver(this);
            RegisterEvent();
        }

        private void OnDisable()
        {
            TMonoSingleton<InputMgr>.S.RemoveTouchObserver(this);
            UnregisterEvent();
        }

        private void RegisterEvent()
        {
            TSingleton<EventSystem>.S.Register(EventID.OnHarborUnlocked, HandleEvent);
        }

        private void UnregisterEvent()
        {
            TSingleton<EventSystem>.S.UnRegister(EventID.OnHarborUnlocked, HandleEvent);
        }

        private void HandleEvent(int eventId, params object[] param)
        {
            if (eventId.Equals((int)EventID.OnHarborUnlocked))
            {
                // The event must carry exactly one argument, the unlocked harbor id; any other
                // shape is logged and dropped.
                if (param == null || param.Length != 1)
                {
                    Log.e("Handle msg OnHarborUnlocked, but param pattern wrong!");
                    return;
                }

                int unlockHarborId = (int)param[0];
                // Other harbors unlocking leave this marker alone; only the harbor passed to Show
                // counts.
                if (unlockHarborId == m_ToUnlockHarbor.m_HarborId)
                {
                    OnHarborUnlocked();
                }
            }
        }

        private void LateUpdate()
        {
            if (!m_Show) return;

            if (m_MainCamera == null)
            {
                SetMainCamera();
            }
            transform.LookAt(m_MainCamera.transform.position, Vector3.up);
        }

        public void Hide()
        {
            gameObject.SetActive(false);
        }

        private void SetMainCamera()
        {
            m_MainCamera = GameObject.FindObjectOfType<MainCamera>().GetComponent<Camera>();
        }

        public void Show(Vector3 pos, Harbor toUnlockHarbor)
        {
            // Activating first runs OnEnable, so the observer and event handler are registered
            // before the marker is placed.
            gameObject.SetActive(true);
            m_Show = true;
            this.transform.position = pos;
            m_ToUnlockHarbor = toUnlockHarbor;
        }

        private void OnHarborUnlocked()
        {
            m_ToUnlockHarbor.SetUnlocked();

            Hide();
        }

        private void OnTouched()
        {
            TSingleton<EventSystem>.S.Send(EventID.OnRotateToTargetPos, transform.position);
            UIMgr.S.OpenPanel(UIID.HarborIntro,m_ToUnlockHarbor.m_HarborId);
        }

        public void On_TouchStart(Gesture gesture)
        {

        }

        public void On_TouchDown(Gesture gesture)
        {
            
        }

        public void On_TouchUp(Gesture gesture)
        {
            if (m_IgnoreTouchFromUI)
            {
                if (UnityEngine.EventSystems.EventSystem.current.IsPointerOverGameObject()) return;
                if (!UIMgr.S.IsOnlyExistMainTopUI()) return;
            }

            Ray ray = m_MainCamera.ScreenPointToRay(gesture.position);

            RaycastHit hit;

            // Only the first collider hit along the ray counts, so another object in front of the
            // marker blocks the tap.
            if (Physics.Raycast(ray, out hit) && hit.transform == transform)
            {
                OnTouched();
            }
        }

        public void On_Drag(Gesture gesture, bool isTouchStartFromUI)
        {

        }

        public void On_LongTap(Gesture gesture)
        {

        }
    }
}
