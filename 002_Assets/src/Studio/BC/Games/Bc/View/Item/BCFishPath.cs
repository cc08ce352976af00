using System;
using System.Collections.Generic;
using UnityEngine;

namespace Studio.BC
{
    /// <summary>A fish path: its fish swim along its local x axis (towards -x on a path that starts on the left), one behind the other,
    /// Speed path units a second times the fish's own speed, from BirthTime seconds in. The path goes once its fish are gone or past the far edge.</summary>
    public class BCFishPath : MonoBehaviour
    {
        public PATH_KIND PathKind;
        /// <summary>Path units a second (the path is scaled to the screen).</summary>
        public float Speed = 1.5f;
        /// <summary>Path units between the fish of a parade.</summary>
        public float Spacing = 1f;
        /// <summary>How far past the screen's edge a fish swims before it is gone (screen units).</summary>
        public float Margin = 200f;

        /// <summary>
        /// Fish still on the path. Each frame, entries that are destroyed or have reached DISAPEAR
        /// are dropped.
        /// </summary>
        private readonly List<BCFish> _fish = new List<BCFish>();
        /// <summary>
        /// Either +1 or -1: the sign of local x that the fish move along.
        /// </summary>
        private float _direction;
        private bool _isPause;
        /// <summary>
        /// Prefab loads still pending. The path is not removed while any are outstanding, even if
        /// it has no fish yet.
        /// </summary>
        private int _loading;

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

        /// <summary>The boss swims in from the side of the screen its path starts on.</summary>
        public void InitBossFish(string pathKind, BossFishInfo bossFishInfo, FishPathChild pathChild, bool hasFlipView, bool isFlipFish)
        {
            // A boss on the left half of the world (x below 0) swims towards +x, and one on the
            // right swims towards -x.
            Begin(PATH_KIND.BOSS, transform.position.x < 0f ? 1 : -1);
            AddFish(bossFishInfo.FishKind, bossFishInfo.BirthTime, 0, (fish, wiki) => ((BCBFish)fish).Init(bossFishInfo, wiki.Speed, false));
        }

        private void Begin(PATH_KIND pathKind, int direction)
        {
            PathKind = pathKind;
            _direction = direction;
            _isPause = false;
            BCBattleController.Api.AddPathFish(this);
        }

        private void AddFish(FishInfo fishInfo, bool isFlipFish, float birthTime, int index)
        {
            AddFish(fishInfo.FishKind, birthTime, index, (fish, wiki) =>
            {
                fish.FishId = fishInfo.FishId;
                fish.Init(fishInfo.FishKind, wiki.Speed, isFlipFish);
                CarryItem(fish, fishInfo);
            });
        }

        /// <summary>A fish of the kind, the index-th in the row, birthTime seconds along, started by init.</summary>
        private void AddFish(int fishKind, float birthTime, int index, Action<BCFish, FishWikiData> init)
        {
            FishWikiData wiki = BCCache.Api.DataConfig.FishWiki[fishKind];
            // Counted before the async call, so Update does not remove a still-empty path while
            // its fish are loading.
            _loading++;
            BCCache.Api.GetFishPrefabAsync(wiki.Asset3D, prefab =>
            {
                // Decremented before the checks, so a failed load, or a path destroyed meanwhile,
                // still settles the count.
                _loading--;
                if (prefab == null || this == null)
                {
                    return;
                }
                BCFish fish = Instantiate(prefab, transform).GetComponent<BCFish>();
                // The fish starts as far along as it would have swum since birth, index * Spacing
                // behind the first. For example, Speed 1.5, fish speed 2, birthTime 3, index 1,
                // Spacing 1 and direction -1 give x = -(9 - 1) = -8.
                fish.transform.localPosition = new Vector3(_direction * (Speed * wiki.Speed * birthTime - index * Spacing), 0f);
                init(fish, wiki);
                _fish.Add(fish);
            });
        }

        /// <summary>A fish that carries an item (ItemId: a consumable's shop id) or a fish game (SpecialKind: the game's id + 1) shows it.</summary>
        private static void CarryItem(BCFish fish, FishInfo fishInfo)
        {
            fish.HasItem = fishInfo.ItemId > 0;
            fish.HasFishGame = fishInfo.SpecialKind > 0;
            if (fish.HasItem || fish.HasFishGame)
            {
                BCSpecialFishItemView item = new GameObject("Item").AddComponent<BCSpecialFishItemView>();
                item.transform.SetParent(fish.transform, false);
                item.FishGameId = (FishGameType)(fishInfo.SpecialKind - 1);
                item.itemData = fish.HasItem ? BCCache.Api.DataConfig.ListConsumable[fishInfo.ItemId] : null;
            }
        }

        private void Update()
        {
            if (_isPause)
            {
                return;
            }
            _fish.RemoveAll(x => x == null || x.CurrentState == FISH_STATE.DISAPEAR);
            if (_fish.Count == 0 && _loading == 0)
            {
                Destroy();
                return;
            }
            // Edge in world x: half the screen width plus Margin.
            float edge = BCViewHelper.Api.GetMainSize().x / 2f + Margin;
            // The world-x sign of the path's local direction, so that a rotated or mirrored path
            // is judged the right way.
            float worldDirection = transform.TransformPoint(new Vector3(_direction, 0f)).x - transform.position.x;
            bool isPast = true;
            foreach (BCFish fish in _fish)
            {
                if (fish.CurrentState == FISH_STATE.SWIM && !fish.IsPause)
                {
                    fish.transform.localPosition += new Vector3(_direction * Speed * fish.Speed * Time.deltaTime, 0f);
                }
                // The path is past only when every fish is beyond the edge on the side it heads
                // to. Fish that are paused or dying count by their position too.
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
            // The controller may already be gone when the path is destroyed.
            if (BCBattleController.Api != null)
            {
                BCBattleController.Api.RemovePathFish(this);
            }
        }
    }
}
