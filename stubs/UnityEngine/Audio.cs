// Stand-in for UnityEngine audio: AudioClip, AudioListener, and AudioSource, which records what it plays (nothing is heard).
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class AudioClip : Object
    {
        public float length { get; internal set; }
        public int samples { get; internal set; }
        public int channels { get; internal set; } = 2;
        public int frequency { get; internal set; } = 44100;
    }

    public sealed class AudioListener : Behaviour
    {
        public static float volume { get; set; } = 1f;
        public static bool pause { get; set; }
    }

    public sealed class AudioSource : Behaviour
    {
        float volumeValue = 1f;

        public AudioClip clip { get; set; }
        public float volume { get { return volumeValue; } set { volumeValue = Mathf.Clamp01(value); } }
        public float pitch { get; set; } = 1f;
        public bool loop { get; set; }
        public bool mute { get; set; }
        public bool playOnAwake { get; set; } = true;
        /// <summary>True from Play until Stop (the stand-in does not end a clip by itself).</summary>
        public bool isPlaying { get; private set; }
        /// <summary>Every clip started, by Play or PlayOneShot, in order.</summary>
        public readonly List<AudioClip> Played = new List<AudioClip>();

        public void Play()
        {
            if (clip == null) return;
            isPlaying = true;
            Played.Add(clip);
        }
        public void Stop() { isPlaying = false; }
        public void Pause() { isPlaying = false; }
        public void PlayOneShot(AudioClip clip) { PlayOneShot(clip, 1f); }
        public void PlayOneShot(AudioClip clip, float volumeScale) { if (clip != null) Played.Add(clip); }
    }
}
