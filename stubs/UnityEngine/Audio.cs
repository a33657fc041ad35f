// Stand-in for part of Unity (UnityEngine): audio holders. AudioSource records what plays; nothing is heard.
namespace UnityEngine
{
    public sealed class AudioClip : Object
    {
        /// <summary>Seconds (0 for the blank clips missing art loads as).</summary>
        public float length { get; set; }
    }

    /// <summary>Keeps its settings; isPlaying is true from Play until Stop.</summary>
    public sealed class AudioSource : Behaviour
    {
        public AudioClip clip { get; set; }
        public bool loop { get; set; }
        public bool mute { get; set; }
        public bool isPlaying { get; private set; }

        public void Play() { isPlaying = true; }
        public void PlayOneShot(AudioClip clip) { }
        public void Stop() { isPlaying = false; }
    }
}
