// Stand-in for the Spine runtime (Spine): the animation player of a skeleton.
namespace Spine
{
    /// <summary>
    /// Nothing plays here: what is set on a track is never read back.
    /// </summary>
    public class AnimationState
    {
        /// <summary>Sets the named animation on the track (nothing to draw: an empty entry).</summary>
        public TrackEntry SetAnimation(int trackIndex, string animationName, bool loop)
        {
            return new TrackEntry();
        }
    }
}
