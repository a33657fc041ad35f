/*
 * Plays one of two Spine animations on a SkeletonGraphic, chosen by AnimType, and stores the
 * current type in CurAnimType so repeat requests are ignored. Awake caches the AnimationState and
 * then plays the type set in the Inspector; subclasses override PlayAnimByType to add types.
 */
using Spine.Unity;
using UnityEngine;

namespace SydaTia.Game
{
    /// <summary>
    /// 播放骨骼动画  有seaMonster  还有garbage用到
    /// </summary>
    public class PlaySkeletonAnim : MonoBehaviour
    {
        #region Inspector Variable

        [SpineAnimation]
        public string Animation1Name;
        [SpineAnimation]
        public string Animation2Name;

        #endregion

        public AnimType CurAnimType;

        #region Private Variable

        private SkeletonGraphic skeletonGraphic;
        protected Spine.AnimationState state;
        #endregion Private Variable


        #region Unity lifecycle

        /// <summary>
        /// Awake this instance.
        /// </summary>
        public virtual void Awake()
        {
            skeletonGraphic = GetComponent<SkeletonGraphic>();
            state = skeletonGraphic.AnimationState;

            // The Inspector's type is played as the start: nothing counts as playing yet.
            AnimType startType = CurAnimType;
            // Resetting to 0 makes the start type differ from CurAnimType. If the Inspector type
            // is the enum's zero value itself, the guard skips it and no animation is set.
            CurAnimType = 0;
            PlayAnimByType(startType);
        }
        #endregion Unity lifecycle

        #region Public Method

        /// <summary>
        /// 播放spine动画
        /// </summary>
        /// <param name="animType"></param>
        /// <param name="loop"></param>
        public virtual void PlayAnimByType(AnimType animType, bool loop = true)
        {
            // Only Anim1 and Anim2 play here; any other type is stored but plays nothing.
            if (animType != CurAnimType)
            {
                CurAnimType = animType;

                switch (animType)
                {
                    case AnimType.Anim1:
                        state.SetAnimation(0, Animation1Name, loop);
                        break;
                    case AnimType.Anim2:
                        state.SetAnimation(0, Animation2Name, loop);
                        break;
                }
            }
        }
        #endregion Public Method
    }
}
