// Stand-in for the Spine runtime (Spine): one animation playing on a track. Nothing of it is read, so it is empty.
namespace Spine
{
    public class TrackEntry
    {
    }
}
