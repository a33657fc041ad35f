/*
 * Relays EasyTouch gestures to registered IInputObserver objects. Awake subscribes five EasyTouch
 * events and OnDestroy unsubscribes the same handlers, so a destroyed manager leaves nothing
 * attached to the static events. Every handler walks a copy of the observer list. OnTouchStart
 * also records whether the touch began over a UI element, a flag that OnDrag passes to each
 * observer with the drag.
 */
using System.Collections.Generic;
using HedgehogTeam.EasyTouch;

namespace Ixberex
{
    /// <summary>
    /// Hands EasyTouch's touches to every registered observer. Drags are held back while
    /// IsDragEnabled is false.
    /// </summary>
    public class InputMgr : TMonoSingleton<InputMgr>
    {
        private List<IInputObserver> m_ObserverList = new List<IInputObserver>();
        private bool m_IsDragEnabled = true;
        private bool m_IsTouchStartFromUI;

        #region Public
        public bool IsDragEnabled
        {
            get { return m_IsDragEnabled; }
            set { m_IsDragEnabled = value; }
        }

        public void AddTouchObserver(IInputObserver observer)
        {
            // Registering an observer twice is ignored, so each observer gets one call per event.
            if (!m_ObserverList.Contains(observer))
            {
                m_ObserverList.Add(observer);
            }
        }

        public void RemoveTouchObserver(IInputObserver observer)
        {
            // Removing an observer that is not registered does nothing.
            m_ObserverList.Remove(observer);
        }
        #endregion

        #region Unity
        private void Awake()
        {
            EasyTouch.On_TouchStart += OnTouchStart;
            EasyTouch.On_TouchDown += OnTouchDown;
            EasyTouch.On_TouchUp += OnTouchUp;
            EasyTouch.On_Drag += OnDrag;
            EasyTouch.On_LongTap += OnLongTap;
        }

        private void OnDestroy()
        {
            EasyTouch.On_TouchStart -= OnTouchStart;
            EasyTouch.On_TouchDown -= OnTouchDown;
            EasyTouch.On_TouchUp -= OnTouchUp;
            EasyTouch.On_Drag -= OnDrag;
            EasyTouch.On_LongTap -= OnLongTap;
        }
        #endregion

        #region EasyTouch
        // Observers may add or remove observers while handling a touch, so each touch goes to the
        // observers registered when it arrived.
        private void OnTouchStart(Gesture gesture)
        {
            // The flag stays until the next touch start, so every drag reports where its own touch
            // began rather than where the finger is now.
            m_IsTouchStartFromUI = gesture.IsOverUIElement();
            foreach (IInputObserver observer in m_ObserverList.ToArray())
            {
                observer.On_TouchStart(gesture);
            }
        }

        private void OnTouchDown(Gesture gesture)
        {
            foreach (IInputObserver observer in m_ObserverList.ToArray())
            {
                observer.On_TouchDown(gesture);
            }
        }

        private void OnTouchUp(Gesture gesture)
        {
            foreach (IInputObserver observer in m_ObserverList.ToArray())
            {
                observer.On_TouchUp(gesture);
            }
        }

        private void OnDrag(Gesture gesture)
        {
            // Disabled drags are dropped, not queued, so turning IsDragEnabled back on takes
            // effect only from the next drag event.
            if (!m_IsDragEnabled)
            {
                return;
            }
            foreach (IInputObserver observer in m_ObserverList.ToArray())
            {
                observer.On_Drag(gesture, m_IsTouchStartFromUI);
            }
        }

        private void OnLongTap(Gesture gesture)
        {
            foreach (IInputObserver observer in m_ObserverList.ToArray())
            {
                observer.On_LongTap(gesture);
            }
        }
        #endregion
    }
}
