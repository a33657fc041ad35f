/*
 * Plays Spine animations on a SkeletonGraphic by name rather than by AnimType, starting in Awake
 * with a default name and loop flag set in the Inspector. It keeps the last requested name in
 * m_StrCurAnimName and skips any request for that same name.
 */
using Spine.Unity;
using UnityEngine;

namespace SydaTia.Game
{
    /// <summary>
    /// 播放序列动画
    /// </summary>
    public class PlaySkeletonAnimBase : MonoBehaviour
    {
        #region Inspector Variable
        /// <summary>
        /// 默认动画名字
        /// </summary>
        [SpineAnimation]
        public string AnimDefultName;

        /// <summary>
        /// 默认动画是否循环
        /// </summary>
        [SerializeField]
        private bool AnimDefultIsLoop;

        private SkeletonGraphic skeletonGraphic;
        protected Spine.AnimationState state;
        private string m_StrCurAnimName = string.Empty;
        #endregion Inspector Variable


        #region Unity lifecycle

        /// <summary>
        /// Awake this instance.
        /// </summary>
        public virtual void Awake()
        {
            skeletonGraphic = GetComponent<SkeletonGraphic>();
            // The state must be cached before the default plays, because PlayAnimByName calls
            // SetAnimation on it.
            state = skeletonGraphic.AnimationState;

            PlayAnimByName(AnimDefultName, AnimDefultIsLoop);
        }
        #endregion Unity lifecycle

        #region Public Method

        /// <summary>
        /// 播放spine动画
        /// </summary>
        /// <param name="strName"></param>
        /// <param name="loop"></param>
        public virtual void PlayAnimByName(string strName, bool loop = true)
        {
            // 当前要播放的动画名字 不等于 上次播放的动画名字的时候 才播放新的动画
            if (m_StrCurAnimName != strName)
            {
                // Names are compared instead of the playing state, so requesting the same name
                // does not restart a finished non-looping animation; for example, replaying
                // AnimDefultName right after Awake does nothing.
                m_StrCurAnimName = strName;
                state.SetAnimation(0, strName, loop);
            }
        }

        /// <summary>
        /// 播放动画通过byteType
        /// </summary>
        /// <param name="byteAnimType"></param>
        /// <param name="isLoop"></param>
        public virtual void PlayAnimByByte(byte byteAnimType, bool isLoop)
        {

        }

        #endregion Public Method
    }
}
