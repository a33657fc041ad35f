// Stand-in for the Spine Unity runtime (Spine.Unity): a skeleton animated in the world.
using UnityEngine;

namespace Spine.Unity
{
    /// <summary>
    /// Its AnimationState exists from construction (ready in Awake) and advances by Time.deltaTime each frame.
    /// </summary>
    public class SkeletonAnimation : SkeletonRenderer, ISkeletonAnimation
    {
        private readonly Spine.AnimationState m_State = new Spine.AnimationState();

        public Spine.AnimationState AnimationState
        {
            get { return m_State; }
        }

        private void Update()
        {
            m_State.Update(Time.deltaTime);
        }
    }
}
