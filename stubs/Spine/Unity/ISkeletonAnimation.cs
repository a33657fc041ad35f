// Stand-in for the Spine Unity runtime (Spine.Unity): a component that animates a skeleton.
namespace Spine.Unity
{
    public interface ISkeletonAnimation
    {
    }
}
