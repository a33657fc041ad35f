/*
 * Records whether the opening video has played by the presence of a PlayerPrefs key, and plays
 * that video full screen.
 */
using Ixberex;
using UnityEngine;

namespace SydaTia.Game
{
    public class PlayVideoMgr : TSingleton<PlayVideoMgr>
    {
        private bool m_IsHasPlayGameBeginVideo;
        public string m_StrPlayName = "PlayGameBeginVideo";

        public override void OnSingletonInit()
        {
            // Read only once at init, so the key written by PlayVideo does not change
            // IsHasPlayGameBeginVideo until the next initialization.
            m_IsHasPlayGameBeginVideo = PlayerPrefs.HasKey(m_StrPlayName);
        }

        public bool IsHasPlayGameBeginVideo()
        {
            return m_IsHasPlayGameBeginVideo;
        }

        public void PlayVideo()
        {
            PlayerPrefs.SetInt(m_StrPlayName,0);
            PlayVideoInMove();
        }

        private void PlayVideoInMove()
        {
            Handheld.PlayFullScreenMovie("GameStartVideo.mp4", Color.black, FullScreenMovieControlMode.Hidden);
        }
    }
}
