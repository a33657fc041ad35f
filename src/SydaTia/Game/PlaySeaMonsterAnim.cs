/*
 * Extends PlaySkeletonAnim for a sea monster with seven more Spine animation names and maps each
 * extra AnimType to its name. The base Awake calls the virtual PlayAnimByType, so this override
 * also plays the start type set in the Inspector, including the sub-types.
 */
using Spine.Unity;

namespace SydaTia.Game
{
    /// <summary>
    /// 海怪的动画播放
    /// </summary>
    public class PlaySeaMonsterAnim : PlaySkeletonAnim
    {
        #region Inspector Variable

        /// <summary>
        /// Names for Anim3 and the six numbered sub-types; Anim1 and Anim2 use the base class's
        /// names.
        /// </summary>
        [SpineAnimation]
        public string Animation3Name;
        [SpineAnimation]
        public string Animation1_1Name;
        [SpineAnimation]
        public string Animation1_2Name;
        [SpineAnimation]
        public string Animation1_3Name;
        [SpineAnimation]
        public string Animation2_1Name;
        [SpineAnimation]
        public string Animation2_2Name;
        [SpineAnimation]
        public string Animation2_3Name;

        #endregion

        #region Public Method

        /// <summary>
        /// 播放spine动画
        /// </summary>
        /// <param name="animType"></param>
        /// <param name="loop"></param> 
        public override void PlayAnimByType(AnimType animType, bool loop = true)
        {
            // Same guard as the base: asking for the current type does nothing, so a non-looping
            // animation is not restarted by requesting its type again.
            if (animType != CurAnimType)
            {
                CurAnimType = animType;
                // Every case sets track 0 and replaces whatever plays there. A type with no case
                // is still stored in CurAnimType but leaves the old animation running.
                switch (animType)
                {
                    case AnimType.Anim1:
                        state.SetAnimation(0, Animation1Name, loop);
                        break;
                    case AnimType.Anim2:
                        state.SetAnimation(0, Animation2Name, loop);
                        break;
                    case AnimType.Anim3:
                        state.SetAnimation(0, Animation3Name, loop);
                        break;
                    case AnimType.Anim1_1:
                        state.SetAnimation(0, Animation1_1Name, loop);
                        break;
                    case AnimType.Anim1_2:
                        state.SetAnimation(0, Animation1_2Name, loop);
                        break;
                    case AnimType.Anim1_3:
                        state.SetAnimation(0, Animation1_3Name, loop);
                        break;
                    case AnimType.Anim2_1:
                        state.SetAnimation(0, Animation2_1Name, loop);
                        break;
                    case AnimType.Anim2_2:
                        state.SetAnimation(0, Animation2_2Name, loop);
                        break;
                    case AnimType.Anim2_3:
                        state.SetAnimation(0, Animation2_3Name, loop);
                        break;
                }



            }
        }
        #endregion Public Method
    }
}
