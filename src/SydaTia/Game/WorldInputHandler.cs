/*
 * Turns screen swipes into planet rotation. A touch start stops the current spin, drags call
 * WorldController.S.Rotate, and touch up starts the slowdown. The handler registers with InputMgr
 * in Start and removes itself in OnDestroy. While IsEnabled is false, all three handlers return at
 * once.
 */
using UnityEngine;
using Ixberex;

namespace SydaTia.Game
{
    public class WorldInputHandler : MonoBehaviour, IInputObserver
    {
        private bool m_IsEnabled = true;

        public bool IsEnabled
        {
            get { return m_IsEnabled; }

            set { m_IsEnabled = value; }
        }

        private void Start()
        {
            TMonoSingleton<InputMgr>.S.AddTouchObserver(this);
        }
        private void OnDestroy()
        {
            TMonoSingleton<InputMgr>.S.RemoveTouchObserver(this);
        }

        public void On_Drag(HedgehogTeam.EasyTouch.Gesture gesture, bool isTouchStartFromUI)
        {
            //划屏 旋转星球
            if (!m_IsEnabled || isTouchStartFromUI || !TMonoSingleton<UIMgr>.S.IsOnlyExistMainUI())
            {
                return;
            }
            var normalizedSwipeVector = gesture.swipeVector.normalized;
            var screenWidth = Screen.width;
            // A positive deltaTime keeps the speed division below from dividing by zero.
            if (gesture.deltaTime > 0&& !gesture.IsOverUIElement())
            {
                // Speed is in screen widths per second: 540 px in 0.1 s on a 1080 px wide screen
                // gives 5, which Rotate scales to 22.5.
                var swipeSpd = Vector2.Distance(gesture.deltaPosition, Vector2.zero) / screenWidth  / gesture.deltaTime;
                WorldController.S.Rotate(normalizedSwipeVector.x, normalizedSwipeVector.y, swipeSpd);   
            }
        }

        public void On_TouchDown(HedgehogTeam.EasyTouch.Gesture gesture)
        {
        }

        public void On_TouchStart(HedgehogTeam.EasyTouch.Gesture gesture)
        {
            if (!m_IsEnabled)
            {
                return;
            }

            WorldController.S.RotateSpeed = 0;
        }

        public void On_TouchUp(HedgehogTeam.EasyTouch.Gesture gesture)
        {
            if (!m_IsEnabled)
            {
                return;
            }

            WorldController.S.StartRotateDecrease();
        }

        public void On_LongTap(HedgehogTeam.EasyTouch.Gesture gesture)
        {
        }
    }
}
