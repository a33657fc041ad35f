/*
 * Converts a world position into UI coordinates measured from the screen centre, using the main
 * camera.
 */
using Ixberex;
using UnityEngine;

namespace SydaTia.Game
{
    public class PosTools : TSingleton<PosTools>
    {
        public Vector3 GetUIPosBy3DPosInWorldCam(Vector3 pos)
        {
            Vector3 newPos = Camera.main.WorldToScreenPoint(pos);
            // Example: on a 1920x1080 screen, pixel (960, 540) maps to (0, 0); depth is dropped.
            newPos = new Vector3(newPos.x - Screen.width / 2, newPos.y - Screen.height / 2, 0);
            return newPos;
        }
    }
}
