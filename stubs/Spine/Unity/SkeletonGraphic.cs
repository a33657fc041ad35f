// Stand-in for the Spine Unity runtime (Spine.Unity): a skeleton animated on a UI canvas.
using UnityEngine;
using UnityEngine.UI;

namespace Spine.Unity
{
    /// <summary>
    /// Its AnimationState exists from construction (ready in Awake) and advances by Time.deltaTime each frame.
    /// </summary>
    public class SkeletonGraphic : MaskableGraphic, ISkeletonAnimation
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
