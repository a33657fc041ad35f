/*
 * Resets the monster controller on the same object when the pool takes the object back, so the
 * next spawn starts with full HP and default flags.
 */
using Ixberex;
using UnityEngine;

namespace SydaTia.Game
{
    /// <summary>
    /// 垃圾回收池复用时挂载的组件
    /// </summary>
    public class MonsterPoolComponent : PoolObjectComponent
    {
        private MonsterController m_MonsterController;

        private void Start()
        {
            m_MonsterController = GetComponent<MonsterController>();
        }

        public override void OnReset2Cache()
        {
            base.OnReset2Cache();

            // The controller may not be cached yet if the object is returned before Start runs.
            if (m_MonsterController == null)
            {
                m_MonsterController = GetComponent<MonsterController>();
            }

            m_MonsterController.Reset();
        }
    }
}
