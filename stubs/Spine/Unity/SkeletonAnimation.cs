// Stand-in for the Spine Unity runtime (Spine.Unity): a skeleton animated in the world.
namespace Spine.Unity
{
    /// <summary>
    /// Its AnimationState exists from construction (ready in Awake).
    /// </summary>
    public class SkeletonAnimation : SkeletonRenderer, ISkeletonAnimation
    {
        private readonly Spine.AnimationState m_State = new Spine.AnimationState();

        public Spine.AnimationState AnimationState
        {
            get { return m_State; }
        }
    }
}
