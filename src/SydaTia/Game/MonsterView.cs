/*
 * Plays a monster's animations. PlayDeadAnim fires the Animator trigger and slides the body toward
 * the world center; PlayMoveAnim makes the same kind of move over a shorter distance. Each move
 * lasts one second and runs the caller's callback when the tween finishes.
 */
using UnityEngine;
using DG.Tweening;
using Ixberex;

namespace SydaTia.Game
{
    public class MonsterView : EntityView
    {
        private Animator m_Animator;

        public void Init()
        {
            // Init must run before PlayDeadAnim, which uses this Animator.
            m_Animator = GetComponentInChildren<Animator>();
        }

        public void PlayIdleAnim()
        {

        }

        public void PlayDeadAnim(System.Action callback)
        {
            m_Animator.SetTrigger("IsDead");

            Vector3 center = WorldController.S.transform.position;
            Vector3 dis = center - transform.position;
            // Relative move of 3 units toward the world center from the current spot; the callback
            // runs when the tween completes.
            transform.DOMove(dis.normalized * 3, 1f).SetRelative().OnComplete(() => {
                callback();
            });
        }

        public void PlayMoveAnim(System.Action callback)
        {
            Vector3 center = WorldController.S.transform.position;
            Vector3 dis = center - transform.position;
            // Moves 2 units toward the world center over one second before calling back.
            transform.DOMove(dis.normalized * 2, 1f).SetRelative().OnComplete(() => {
                callback();
            });
        }
    }
}
