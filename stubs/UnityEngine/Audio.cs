// Stand-in for part of Unity (UnityEngine): audio holders. AudioSource records what plays; nothing is heard.
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class AudioClip : Object
    {
        public float length { get; set; }
        public int samples { get; set; }
        public int channels { get; set; } = 1;
        public int frequency { get; set; } = 44100;
    }

    /// <summary>Keeps its settings; Play/PlayOneShot/Stop are recorded (isPlaying stays true until Stop/Pause).</summary>
    public sealed class AudioSource : Behaviour
    {
        public AudioClip clip { get; set; }
        public float volume { get; set; } = 1f;
        public float pitch { get; set; } = 1f;
        public bool loop { get; set; }
        public bool mute { get; set; }
        public bool playOnAwake { get; set; } = true;
        public float spatialBlend { get; set; }
        public int priority { get; set; } = 128;
        public float time { get; set; }
        public bool isPlaying { get; private set; }

        /// <summary>Every clip started on this source (Play and PlayOneShot), in order.</summary>
        public readonly List<AudioClip> playedClips = new List<AudioClip>();

        public void Play() { isPlaying = true; time = 0f; playedClips.Add(clip); }
        public void Play(ulong delay) { Play(); }
        public void PlayDelayed(float delay) { Play(); }
        public void PlayOneShot(AudioClip clip) { playedClips.Add(clip); }
        public void PlayOneShot(AudioClip clip, float volumeScale) { playedClips.Add(clip); }
        public void Stop() { isPlaying = false; }
        public void Pause() { isPlaying = false; }
        public void UnPause() { if (clip != null) isPlaying = true; }

        public static void PlayClipAtPoint(AudioClip clip, Vector3 position) { }
        public static void PlayClipAtPoint(AudioClip clip, Vector3 position, float volume) { }
    }

    public sealed class AudioListener : Behaviour
    {
        public static float volume { get; set; } = 1f;
        public static bool pause { get; set; }
    }
}
