// Stand-in for EasyTouch (HedgehogTeam.EasyTouch): the touch events and gesture messages. There is no touch
// device here: the Fire* methods raise them as the device would (only tests call them), the engine's pointer
// (Input.mousePosition) following the finger.
using UnityEngine;

namespace HedgehogTeam.EasyTouch
{
    /// <summary>
    /// Static touch events, raised for every subscriber by the Fire* methods; the plugin also sends a
    /// gesture as a message (On_DoubleTap) to the receiver object an EasyTouch in the scene names.
    /// </summary>
    public class EasyTouch : MonoBehaviour
    {
        /// <summary>The plugin's "other receiver": the object its gesture messages go to.</summary>
        public GameObject receiverObject;

        #region Delegates
        public delegate void TouchStartHandler(Gesture gesture);
        public delegate void TouchDownHandler(Gesture gesture);
        public delegate void TouchUpHandler(Gesture gesture);
        public delegate void LongTapHandler(Gesture gesture);
        public delegate void DragHandler(Gesture gesture);
        #endregion

        #region Events
        /// <summary>A finger touches the screen.</summary>
        public static event TouchStartHandler On_TouchStart;
        /// <summary>Each frame while a finger stays on the screen.</summary>
        public static event TouchDownHandler On_TouchDown;
        /// <summary>The finger leaves the screen.</summary>
        public static event TouchUpHandler On_TouchUp;
        /// <summary>A finger stayed still on the screen long enough.</summary>
        public static event LongTapHandler On_LongTap;
        /// <summary>A finger moves on the screen.</summary>
        public static event DragHandler On_Drag;
        #endregion

        #region Device
        public static void FireTouchStart(Gesture gesture)
        {
            Input.mousePosition = gesture.position;
            if (On_TouchStart != null)
            {
                On_TouchStart(gesture);
            }
        }

        public static void FireTouchUp(Gesture gesture)
        {
            Input.mousePosition = gesture.position;
            if (On_TouchUp != null)
            {
                On_TouchUp(gesture);
            }
        }

        public static void FireDrag(Gesture gesture)
        {
            Input.mousePosition = gesture.position;
            if (On_Drag != null)
            {
                On_Drag(gesture);
            }
        }

        /// <summary>Two quick taps at one spot: the message On_DoubleTap(gesture) to each receiver.</summary>
        public static void FireDoubleTap(Gesture gesture)
        {
            Input.mousePosition = gesture.position;
            foreach (EasyTouch easyTouch in FindObjectsOfType<EasyTouch>())
            {
                if (easyTouch.receiverObject != null)
                {
                    easyTouch.receiverObject.SendMessage("On_DoubleTap", gesture, SendMessageOptions.DontRequireReceiver);
                }
            }
        }
        #endregion
    }
}
