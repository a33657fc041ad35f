/*
 * The view side of a treasure box: it caches the child Animator on Init and gives the controller a
 * hook for the collected animation.
 */
using UnityEngine;

namespace SydaTia.Game
{
    public class TreasureBoxView : EntityView
    {
        private Animator m_Animator;

        public void Init()
        {
            m_Animator = GetComponentInChildren<Animator>();
        }

        public void PlayCollectedAnim()
        {
        }
    }

}
