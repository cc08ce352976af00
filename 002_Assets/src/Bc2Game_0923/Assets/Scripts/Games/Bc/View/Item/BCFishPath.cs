using System;
using System.Collections.Generic;
using UnityEngine;

namespace Studio.BC
{
    /// <summary>A fish path: its fish swim along its local x axis (towards -x on a path that starts on the left), one behind the other,
    /// Speed path units a second times the fish's own speed, from BirthTime seconds in. The path goes once its fish are gone or past the far edge.</summary>
    public partial class BCFishPath : MonoBehaviour
    {
        public PATH_KIND PathKind;
        /// <summary>Path units a second (the path is scaled to the screen).</summary>
        public float Speed = 1.5f;
        /// <summary>Path units between the fish of a parade.</summary>
        public float Spacing = 1f;
        /// <summary>How far past the screen's edge a fish swims before it is gone (screen units).</summary>
        public float Margin = 200f;

        private readonly List<BCFish> _fish = new List<BCFish>();
        private float _direction;
        private bool _isPause;

        public void InitFish(string pathKind, FishInfo fishInfo, FishPathChild pathChild, bool hasFlipView, bool isFlipFish, int leftSign)
        {
            Begin(PATH_KIND.NORMAL, leftSign);
            AddFish(fishInfo, isFlipFish, fishInfo.BirthTime, 0);
        }

        public void InitParadeFish(string pathKind, ParadeFishRealTimeInfo paradeInfo, FishPathChild pathChild, bool hasFlipView, bool isFlipFish)
        {
            Begin(PATH_KIND.PARADE_FISH, pathChild.IsLeft ? -1 : 1);
            for (int i = 0; i < paradeInfo.ListFish.Count; i++)
            {
                AddFish(paradeInfo.ListFish[i], isFlipFish, paradeInfo.BirthTime, i);
            }
        }

        public void InitBossFish(string pathKind, BossFishInfo bossFishInfo, FishPathChild pathChild, bool hasFlipView, bool isFlipFish)
        {
            throw new NotImplementedException();
        }

        private void Begin(PATH_KIND pathKind, int direction)
        {
            PathKind = pathKind;
            _direction = direction;
            _isPause = false;
            BCBattleController.Api.AddPathFish(this);
        }

        /// <summary>The fish of its kind, the index-th in the row, birthTime seconds along.</summary>
        private void AddFish(FishInfo fishInfo, bool isFlipFish, float birthTime, int index)
        {
            FishWikiData wiki = BCCache.Api.DataConfig.FishWiki[fishInfo.FishKind];
            BCCache.Api.GetFishPrefabAsync(wiki.Asset3D, prefab =>
            {
                if (prefab == null || this == null)
                {
                    return;
                }
                BCFish fish = Instantiate(prefab, transform).GetComponent<BCFish>();
                fish.transform.localPosition = new Vector3(_direction * (Speed * wiki.Speed * birthTime - index * Spacing), 0f);
                fish.FishId = fishInfo.FishId;
                fish.Init(fishInfo.FishKind, wiki.Speed, isFlipFish);
                _fish.Add(fish);
            });
        }

        private void Update()
        {
            if (_isPause)
            {
                return;
            }
            _fish.RemoveAll(x => x == null || x.CurrentState == FISH_STATE.DISAPEAR);
            if (_fish.Count == 0)
            {
                Destroy();
                return;
            }
            float edge = BCViewHelper.Api.GetMainSize().x / 2f + Margin;
            float worldDirection = transform.TransformPoint(new Vector3(_direction, 0f)).x - transform.position.x;
            bool isPast = true;
            foreach (BCFish fish in _fish)
            {
                if (fish.CurrentState == FISH_STATE.SWIM && !fish.IsPause)
                {
                    fish.transform.localPosition += new Vector3(_direction * Speed * fish.Speed * Time.deltaTime, 0f);
                }
                isPast &= fish.transform.position.x * Math.Sign(worldDirection) > edge;
            }
            if (isPast)
            {
                Destroy();
            }
        }

        public void Pause()
        {
            _isPause = true;
        }

        public void Resume()
        {
            _isPause = false;
        }

        /// <summary>Goes with its fish at the end of the frame; it leaves the battle's paths then (OnDestroy).</summary>
        public void Destroy()
        {
            UnityEngine.Object.Destroy(gameObject);
        }

        private void OnDestroy()
        {
            if (BCBattleController.Api != null)
            {
                BCBattleController.Api.RemovePathFish(this);
            }
        }
    }
}
