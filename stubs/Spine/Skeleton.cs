// Stand-in for the Spine runtime (Spine): the posed skeleton. Nothing of it is read, so it is empty.
namespace Spine
{
    public class Skeleton
    {
    }
}
