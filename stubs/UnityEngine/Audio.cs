// Stand-in for UnityEngine audio: AudioClip, and AudioSource, which records what it plays (nothing is heard).
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class AudioClip : Object { }

    public sealed class AudioSource : Behaviour
    {
        public AudioClip clip { get; set; }
        public bool loop { get; set; }
        public bool playOnAwake { get; set; } = true;
        /// <summary>Every clip started, by Play or PlayOneShot, in order.</summary>
        public readonly List<AudioClip> Played = new List<AudioClip>();

        public void Play() { if (clip != null) Played.Add(clip); }
        public void PlayOneShot(AudioClip clip) { if (clip != null) Played.Add(clip); }
    }
}
