// Stand-in for EasyTouch (HedgehogTeam.EasyTouch): a touch or gesture as the events report it.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;

namespace HedgehogTeam.EasyTouch
{
    public class Gesture : BaseFinger
    {
        /// <summary>Movement from where the touch started to where it is, in pixels.</summary>
        public Vector2 swipeVector;

        /// <summary>
        /// True when a UI element lies under the gesture's position (a raycast of the current EventSystem).
        /// </summary>
        public bool IsOverUIElement()
        {
            EventSystem eventSystem = EventSystem.current;
            if (eventSystem == null)
            {
                return false;
            }
            PointerEventData pointerData = new PointerEventData(eventSystem);
            pointerData.position = position;
            List<RaycastResult> results = new List<RaycastResult>();
            eventSystem.RaycastAll(pointerData, results);
            return results.Count > 0;
        }
    }
}
