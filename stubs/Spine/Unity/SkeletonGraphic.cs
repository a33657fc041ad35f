// Stand-in for the Spine Unity runtime (Spine.Unity): a skeleton animated on a UI canvas.
using UnityEngine.UI;

namespace Spine.Unity
{
    /// <summary>
    /// Its AnimationState exists from construction (ready in Awake).
    /// </summary>
    public class SkeletonGraphic : MaskableGraphic, ISkeletonAnimation
    {
        private readonly Spine.AnimationState m_State = new Spine.AnimationState();

        public Spine.AnimationState AnimationState
        {
            get { return m_State; }
        }
    }
}
