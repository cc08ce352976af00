using System;
using UnityEngine;

namespace Studio.BC
{
    public partial class BCFishPath : MonoBehaviour
    {
        public PATH_KIND PathKind;

        public void InitFish(string pathKind, FishInfo fishInfo, FishPathChild pathChild, bool hasFlipView, bool isFlipFish, int leftSign)
        {
            throw new NotImplementedException();
        }

        public void InitParadeFish(string pathKind, ParadeFishRealTimeInfo paradeInfo, FishPathChild pathChild, bool hasFlipView, bool isFlipFish)
        {
            throw new NotImplementedException();
        }

        public void InitBossFish(string pathKind, BossFishInfo bossFishInfo, FishPathChild pathChild, bool hasFlipView, bool isFlipFish)
        {
            throw new NotImplementedException();
        }

        public void Pause()
        {
            throw new NotImplementedException();
        }

        public void Resume()
        {
            throw new NotImplementedException();
        }

        public void Destroy()
        {
            throw new NotImplementedException();
        }
    }
}
