/*
 * Holds the world radius for WorldController, 300 units by default; GetWorldRadius reads it, for
 * example for treasure-box target points.
 */
using UnityEngine;


namespace SydaTia.Game
{
    public class WorldData : EntityData
    {
        //星球半径
        private float m_WorldRadius = 300f;

        public WorldData(WorldController controller) : base(controller)
        {
        }

        public float WorldRadius
        {
            get
            {
                return m_WorldRadius;
            }
            set
            {
                m_WorldRadius = value;
            }
        }
    }

}
