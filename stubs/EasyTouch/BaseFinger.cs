// Stand-in for EasyTouch (HedgehogTeam.EasyTouch): the finger data a gesture carries.
using UnityEngine;

namespace HedgehogTeam.EasyTouch
{
    public class BaseFinger
    {
        /// <summary>Screen position of the finger, in pixels.</summary>
        public Vector2 position;
        /// <summary>Movement since the last frame, in pixels.</summary>
        public Vector2 deltaPosition;
        /// <summary>Seconds since the last frame of this touch.</summary>
        public float deltaTime;
    }
}
