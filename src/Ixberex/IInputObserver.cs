using HedgehogTeam.EasyTouch;

namespace Ixberex
{
    /// <summary>
    /// Gets every touch that InputMgr forwards; each observer picks out the ones meant for it.
    /// </summary>
    public interface IInputObserver
    {
        void On_TouchStart(Gesture gesture);

        /// <summary>
        /// Called every frame while the finger stays down.
        /// </summary>
        void On_TouchDown(Gesture gesture);

        void On_TouchUp(Gesture gesture);

        /// <summary>
        /// isTouchStartFromUI tells whether the touch that turned into this drag began over UI.
        /// </summary>
        void On_Drag(Gesture gesture, bool isTouchStartFromUI);

        void On_LongTap(Gesture gesture);
    }
}
