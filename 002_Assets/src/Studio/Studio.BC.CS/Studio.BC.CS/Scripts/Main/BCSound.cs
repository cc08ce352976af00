using System;
using UnityEngine;

namespace Studio.BC
{
    public partial class BCSound
    {
        static BCSound _api;

        public static BCSound Api
        {
            get { return _api ?? (_api = new BCSound()); }
        }

        public BCSound Init()
        {
            throw new NotImplementedException();
        }

        public void AddAudioClip(AudioClip clip)
        {
            throw new NotImplementedException();
        }

        public void SetKey(string key)
        {
            throw new NotImplementedException();
        }

        public void PlayMusic(string musicName)
        {
            throw new NotImplementedException();
        }

        public void PlaySound(string soundName)
        {
            throw new NotImplementedException();
        }
    }
}
