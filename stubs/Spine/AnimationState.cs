// Stand-in for the Spine runtime (Spine): the animation player of a skeleton.
using System.Collections.Generic;

namespace Spine
{
    /// <summary>
    /// Keeps what plays on each track; the skeleton component advances it each frame.
    /// </summary>
    public class AnimationState
    {
        #region Fields
        private readonly List<TrackEntry> m_Tracks = new List<TrackEntry>();
        #endregion

        /// <summary>Replaces what plays on the track with the named animation, from its start.</summary>
        public TrackEntry SetAnimation(int trackIndex, string animationName, bool loop)
        {
            while (m_Tracks.Count <= trackIndex)
            {
                m_Tracks.Add(null);
            }
            TrackEntry entry = new TrackEntry();
            entry.TrackIndex = trackIndex;
            entry.AnimationName = animationName;
            entry.Loop = loop;
            entry.AnimationEnd = TrackEntry.DefaultDuration;
            m_Tracks[trackIndex] = entry;
            return entry;
        }

        /// <summary>What plays on the track, or null.</summary>
        public TrackEntry GetCurrent(int trackIndex)
        {
            return trackIndex < m_Tracks.Count ? m_Tracks[trackIndex] : null;
        }

        /// <summary>Advances every track by delta seconds.</summary>
        public void Update(float delta)
        {
            for (int i = 0; i < m_Tracks.Count; i++)
            {
                if (m_Tracks[i] != null)
                {
                    m_Tracks[i].TrackTime += delta;
                }
            }
        }
    }
}
