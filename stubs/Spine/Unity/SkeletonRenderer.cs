// Stand-in for the Spine Unity runtime (Spine.Unity): the component that draws a skeleton.
using UnityEngine;

namespace Spine.Unity
{
    public class SkeletonRenderer : MonoBehaviour
    {
        private readonly Skeleton m_Skeleton = new Skeleton();

        public Skeleton Skeleton
        {
            get { return m_Skeleton; }
        }
    }
}
