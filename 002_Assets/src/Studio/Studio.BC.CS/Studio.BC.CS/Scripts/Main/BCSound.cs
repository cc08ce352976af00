/*
 * A lazily created singleton plays sounds. Clips must be registered with AddAudioClip before
 * PlayMusic or PlaySound can find them by name. Both play methods call Init first, so the
 * AudioSource exists before it is used. Music and one-shot sounds share that one source: new music
 * replaces the looping clip, while one-shots play over it.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Studio.BC
{
    /// <summary>The game's sounds: clips kept by name, played on one hidden AudioSource that lives across scene loads.</summary>
    public class BCSound
    {
        static BCSound _api;

        public static BCSound Api
        {
            get { return _api ?? (_api = new BCSound()); }
        }

        readonly Dictionary<string, AudioClip> _clips = new Dictionary<string, AudioClip>();
        AudioSource _source;

        public string Key { get; private set; }

        /// <summary>Makes the hidden GameObject with the AudioSource (once) and returns this.</summary>
        public BCSound Init()
        {
            // Unity's null check is also true after the object was destroyed, so a new source
            // would be made in that case.
            if (_source == null)
            {
                var go = new GameObject("_BCSound");
                go.hideFlags = HideFlags.HideAndDontSave;
                Object.DontDestroyOnLoad(go);
                _source = go.AddComponent<AudioSource>();
                _source.playOnAwake = false;
            }
            return this;
        }

        public void AddAudioClip(AudioClip clip)
        {
            if (clip == null)
            {
                DebugX.LogWarning("BCSound: no clip to add");
                return;
            }
            // Clips are keyed by asset name; a later clip with the same name replaces the earlier
            // one.
            _clips[clip.name] = clip;
        }

        public void SetKey(string key)
        {
            Key = key;
        }

        /// <summary>Sets the named clip as the looping music and plays it.</summary>
        public void PlayMusic(string musicName)
        {
            var clip = GetClip(musicName);
            if (clip == null)
                return;
            Init();
            _source.clip = clip;
            _source.loop = true;
            _source.Play();
        }

        public void PlaySound(string soundName)
        {
            var clip = GetClip(soundName);
            if (clip == null)
                return;
            Init();
            _source.PlayOneShot(clip);
        }

        AudioClip GetClip(string clipName)
        {
            AudioClip clip;
            // A null name, an unknown name or a stored clip that has since been destroyed all lead
            // to the warning and a null result.
            if (clipName != null && _clips.TryGetValue(clipName, out clip) && clip != null)
                return clip;
            DebugX.LogWarning("BCSound: no clip " + clipName);
            return null;
        }
    }
}
