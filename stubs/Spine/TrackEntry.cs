// Stand-in for the Spine runtime (Spine): one animation playing on a track.
namespace Spine
{
    /// <summary>
    /// An animation set on a track: plays for AnimationEnd seconds, then reports its end (IsComplete);
    /// a looping one starts over.
    /// </summary>
    public class TrackEntry
    {
        /// <summary>Length of an animation: the stand-in has no skeleton data, so every animation lasts 1 s.</summary>
        public const float DefaultDuration = 1f;

        public int TrackIndex { get; internal set; }
        public string AnimationName { get; internal set; }
        public bool Loop { get; internal set; }
        /// <summary>Seconds played since it was set.</summary>
        public float TrackTime { get; internal set; }
        public float AnimationEnd { get; internal set; }

        /// <summary>True once one play-through is over (for a looping animation: at least one).</summary>
        public bool IsComplete
        {
            get { return TrackTime >= AnimationEnd; }
        }
    }
}
