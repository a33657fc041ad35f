using Ixberex;

namespace SydaTia.Game
{
    /// <summary>
    /// The background music and the sea-wave loop, played through AudioMgr. Pausing stops the
    /// music, and resuming starts it again only if it was paused.
    /// </summary>
    public class MusicMgr : TSingleton<MusicMgr>
    {
        private const string BG_MUSIC_NAME = "music_background";
        private const string WAVE_SOUND_NAME = "sound_sea_wave";

        private bool m_IsBgMusicPlaying = false;
        private bool m_IsBgMusicPaused = false;

        /// <summary>
        /// Does nothing while the music is already playing. The music's id is kept in
        /// AudioUnitID.MUSIC_BGID.
        /// </summary>
        public void PlayBgMusic()
        {
            if (m_IsBgMusicPlaying)
            {
                return;
            }
            m_IsBgMusicPlaying = true;
            m_IsBgMusicPaused = false;
            AudioUnitID.MUSIC_BGID = TMonoSingleton<AudioMgr>.S.PlayBg(BG_MUSIC_NAME, true);
        }

        public void StopBgMusic()
        {
            m_IsBgMusicPlaying = false;
            m_IsBgMusicPaused = false;
            TMonoSingleton<AudioMgr>.S.Stop(AudioUnitID.MUSIC_BGID);
        }

        public void PauseBgMusic()
        {
            if (!m_IsBgMusicPlaying)
            {
                return;
            }
            StopBgMusic();
            m_IsBgMusicPaused = true;
        }

        public void ResumeBgMusic()
        {
            if (m_IsBgMusicPaused)
            {
                PlayBgMusic();
            }
        }

        /// <summary>
        /// The waves loop as a sound for the rest of the session.
        /// </summary>
        public void StartPlayWaveSound()
        {
            TMonoSingleton<AudioMgr>.S.PlaySound(WAVE_SOUND_NAME, true);
        }
    }
}
