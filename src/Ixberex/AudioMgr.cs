using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Ixberex
{
    /// <summary>
    /// Plays sounds and background music by clip name. Each sound or music gets an id that Stop
    /// takes. The music and sound switches are kept in PlayerPrefs; a switched-off kind still
    /// plays, muted, so switching it back on is heard at once.
    /// </summary>
    public class AudioMgr : TMonoSingleton<AudioMgr>
    {
        private const string MUSIC_ENABLE_KEY = "AudioMgr_MusicEnable";
        private const string SOUND_ENABLE_KEY = "AudioMgr_SoundEnable";

        private class AudioUnit
        {
            public int id;
            public bool isMusic;
            public AudioSource source;
        }

        private int m_NextId = 1;
        private bool m_IsMusicEnable = true;
        private bool m_IsSoundEnable = true;
        private AudioSource m_ShootSource;
        private Dictionary<int, AudioUnit> m_UnitMap = new Dictionary<int, AudioUnit>();

        #region Public
        public bool isMusicEnable
        {
            get { return m_IsMusicEnable; }
            set
            {
                m_IsMusicEnable = value;
                PlayerPrefs.SetInt(MUSIC_ENABLE_KEY, value ? 1 : 0);
                RefreshMute();
            }
        }

        public bool isSoundEnable
        {
            get { return m_IsSoundEnable; }
            set
            {
                m_IsSoundEnable = value;
                PlayerPrefs.SetInt(SOUND_ENABLE_KEY, value ? 1 : 0);
                RefreshMute();
            }
        }

        /// <summary>
        /// Plays a sound and returns its id. A sound that does not loop ends with its clip, and
        /// then onFinished gets its id.
        /// </summary>
        public int PlaySound(string soundName, bool loop = false, Action<int> onFinished = null)
        {
            return Play(soundName, loop, false, onFinished);
        }

        /// <summary>
        /// Fire-and-forget sound: no id, cannot be stopped.
        /// </summary>
        public void PlaySoundShoot(string soundName)
        {
            if (m_IsSoundEnable)
            {
                m_ShootSource.PlayOneShot(LoadClip(soundName));
            }
        }

        /// <summary>
        /// Plays background music and returns its id for Stop.
        /// </summary>
        public int PlayBg(string musicName, bool loop)
        {
            return Play(musicName, loop, true, null);
        }

        /// <summary>
        /// Stops the sound or music with this id; an unknown or finished id is ignored.
        /// </summary>
        public void Stop(int audioId)
        {
            AudioUnit unit;
            if (m_UnitMap.TryGetValue(audioId, out unit))
            {
                m_UnitMap.Remove(audioId);
                unit.source.Stop();
                Destroy(unit.source.gameObject);
            }
        }
        #endregion

        #region Private
        private void Awake()
        {
            m_IsMusicEnable = PlayerPrefs.GetInt(MUSIC_ENABLE_KEY, 1) == 1;
            m_IsSoundEnable = PlayerPrefs.GetInt(SOUND_ENABLE_KEY, 1) == 1;
            m_ShootSource = gameObject.AddComponent<AudioSource>();
        }

        private int Play(string clipName, bool loop, bool isMusic, Action<int> onFinished)
        {
            AudioUnit unit = new AudioUnit();
            unit.id = m_NextId++;
            unit.isMusic = isMusic;

            GameObject go = new GameObject(clipName);
            go.transform.SetParent(transform);
            unit.source = go.AddComponent<AudioSource>();
            unit.source.clip = LoadClip(clipName);
            unit.source.loop = loop;
            unit.source.mute = IsMuted(isMusic);
            unit.source.Play();
            m_UnitMap.Add(unit.id, unit);

            if (!loop)
            {
                StartCoroutine(WaitForEnd(unit, onFinished));
            }
            return unit.id;
        }

        private IEnumerator WaitForEnd(AudioUnit unit, Action<int> onFinished)
        {
            yield return new WaitForSeconds(unit.source.clip.length);

            // A sound stopped before its end reports nothing.
            if (!m_UnitMap.ContainsKey(unit.id))
            {
                yield break;
            }

            Stop(unit.id);
            if (onFinished != null)
            {
                onFinished(unit.id);
            }
        }

        private AudioClip LoadClip(string clipName)
        {
            return Resources.Load(clipName, typeof(AudioClip)) as AudioClip;
        }

        private void RefreshMute()
        {
            foreach (AudioUnit unit in m_UnitMap.Values)
            {
                unit.source.mute = IsMuted(unit.isMusic);
            }
        }

        private bool IsMuted(bool isMusic)
        {
            return isMusic ? !m_IsMusicEnable : !m_IsSoundEnable;
        }
        #endregion
    }
}
