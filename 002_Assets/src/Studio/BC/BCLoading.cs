/*
 * Runs a fixed sequence of config and asset loads through BCResource.Api. JSON text is parsed with
 * Utils.JsonToDictionary and stored in BCConfig.Api fields, BCCache.Api.DataConfig collections and
 * the BCCache.Api caches. LoadResources stores a progress callback and resets the counter, then
 * LoadResourceCache runs its steps in order, awaiting each before the next. The effect, sound,
 * fish and fish-path preloads run only when BCConfig.Api.IsPreloadPrefabs is set. The run ends by
 * clearing the asset bundle cache, unloading unused assets and forcing a garbage collection.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine;
using Newtonsoft.Json;
using Object = UnityEngine.Object;

namespace Studio.BC
{
    public class BCLoading : MonoBehaviour
    {
        /// <summary>
        /// Progress callback from LoadResources; it may be null, because every report checks it
        /// first.
        /// </summary>
        private Action<float> processing;
        /// <summary>
        /// Raised nine times against a maximum of 8. Reports are 1/8 after FishAnimationData, then
        /// 2/8 and 3/8 back to back after the global config, 4/8 after effects, 5/8 after
        /// station_data, 6/8 after localization, 7/8 after sound and 8/8 after fish, ahead of the
        /// fish-path preload. The ninth increment is not reported.
        /// </summary>
        private int curProcess = 0;
        private int maxProcess = 8;

        public IEnumerator LoadResources(Action<float> processing)
        {
            curProcess = 0;
            this.processing = processing;
            yield return StartCoroutine(LoadResourceCache());
        }

        private IEnumerator LoadResourceCache()
        {
            // Set before any load in this run and left true afterwards.
            BCResource.Api.IsCacheAsset = true;
            // The single-object configs here and below replace their BCConfig.Api field only when
            // text arrives. On empty text the previous value stays.
            yield return StartCoroutine(BCResource.Api.LoadConfig("FishAnimationData", delegate (string data)
            {
                if (!string.IsNullOrEmpty(data))
                {
                    BCConfig.Api.M_FishData = new FishData().Parse(Utils.JsonToDictionary(data));
                }
            }));

            curProcess++;
            if (processing != null)
                processing(curProcess / (float)maxProcess);


            yield return StartCoroutine(BCResource.Api.LoadConfig("FishPathAnimationData", delegate (string data)
            {
                if (!string.IsNullOrEmpty(data))
                {
                    BCConfig.Api.M_FishPathData = new FishPathData().Parse(Utils.JsonToDictionary(data));
                }
            }));

            curProcess++;
            // In local mode the step makes no yield of its own. In online mode it reads the
            // "_global" list and then waits for the per-file coroutine started from that callback.
            yield return StartCoroutine(LoadGlobalConfig());

            if (processing != null)
                processing(curProcess / (float)maxProcess);
            curProcess++;

            if (processing != null)
                processing(curProcess / (float)maxProcess);

            // Effects preload only under IsPreloadPrefabs, but the counter and the reports advance
            // either way.
            if (BCConfig.Api.IsPreloadPrefabs)
                yield return StartCoroutine(LoadEffect());

            curProcess++;
            if (processing != null)
                processing(curProcess / (float) maxProcess);

            yield return StartCoroutine(BCResource.Api.LoadConfig("SkinDemoData", delegate(string data)
            {
                if (!string.IsNullOrEmpty(data))
                {
                    BCConfig.Api.M_SkinDemoData = new SkinDemoData().Parse(Utils.JsonToDictionary(data));
                }
            }));

            curProcess++;

            yield return StartCoroutine(BCResource.Api.LoadConfig("UserGiftPosition", delegate (string data)
            {
                if (!string.IsNullOrEmpty(data))
                {
                    BCConfig.Api.M_UserGiftPosition = new UserGiftPosition().Parse(Utils.JsonToDictionary(data));
                }
            }));

            yield return StartCoroutine(BCResource.Api.LoadConfig("LanguageData", delegate (string data)
            {
                if (!string.IsNullOrEmpty(data))
                {
                    BCConfig.Api.M_LanguageData = new LanguageData().Parse(Utils.JsonToDictionary(data));
                }
            }));


            // Each button list is cleared and rebuilt only when its key is present, so a missing
            // key keeps the previous entries. The map keys come from the ID set by
            // BCCentralViewData.Parse.
            yield return StartCoroutine(BCResource.Api.LoadConfig("central_data", delegate (string data)
            {
                if (!string.IsNullOrEmpty(data))
                {
                    var dict = Utils.JsonToDictionary(data);
                    var dataBtnCenter = Utils.Get<List<object>>(dict, "center_buttons");
                    if (dataBtnCenter != null)
                    {
                        BCCache.Api.DataConfig.CenterButtonViewDatas.Clear();
                        foreach (var item in dataBtnCenter)
                        {
                            var btn = item as Dictionary<string, object>;
                            var btnData = new BCCentralViewData().Parse(btn);
                            BCCache.Api.DataConfig.CenterButtonViewDatas.Add(btnData.ID, btnData);
                        }
                    }

                    var dataBtnBottom = Utils.Get<List<object>>(dict, "bottom_buttons");
                    if (dataBtnBottom != null)
                    {
                        BCCache.Api.DataConfig.BottomButtonViewDatas.Clear();
                        foreach (var item in dataBtnBottom)
                        {
                            var btn = item as Dictionary<string, object>;
                            var btnData = new BCCentralViewData().Parse(btn);
                            BCCache.Api.DataConfig.BottomButtonViewDatas.Add(btnData.ID, btnData);
                        }
                    }
                }
            }));

            yield return StartCoroutine(BCResource.Api.LoadConfig("fish_animation_data", delegate (string data)
            {
                if (!string.IsNullOrEmpty(data))
                {
                    var dict = Utils.JsonToDictionary(data);
                    var dataFish = Utils.Get<List<object>>(dict, "data");
                    if (dataFish != null)
                    {
                        BCCache.Api.DataConfig.FishAnimations.Clear();
                        foreach (var item in dataFish)
                        {
                            var itemDict = item as Dictionary<string, object>;
                            var fish = new FishAnimationData(itemDict);
                            BCCache.Api.DataConfig.FishAnimations.Add(fish.FishAnimationId, fish);
                        }
                    }
                }
            }));

            // The items must hold one entry per fish_game_id and one for ONE_TWO_THREE.
            // Dictionary.Add throws on a repeated id, and the indexer throws KeyNotFoundException
            // when the ONE_TWO_THREE entry is absent.
            yield return StartCoroutine(BCResource.Api.LoadConfig("fish_game_config", delegate (string data)
            {
                if (!string.IsNullOrEmpty(data))
                {
                    var dict = Utils.JsonToDictionary(data);
                    var dataConfig = Utils.Get<List<object>>(dict, "items");
                    var gameData = new Dictionary<FishGameType, Dictionary<string, object>>();
                    if (dataConfig != null && dataConfig.Count > 0)
                    {
                        gameData.Clear();
                        foreach (var item in dataConfig)
                        {
                            var itemDict = item as Dictionary<string, object>;
                            var gameType = (FishGameType)Utils.Get<int>(itemDict, "fish_game_id");
                            gameData.Add(gameType, itemDict);
                        }

                        if (dataConfig != null && dataConfig.Count > 0)
                        {
                            var oneTwoThreeConfigData = gameData[FishGameType.ONE_TWO_THREE];
                            BCCache.Api.DataConfig.OneTwoThreeConfigData = new OneTwoThreeData().Parse(oneTwoThreeConfigData);
                        }
                    }
                }
            }));

            yield return StartCoroutine(BCResource.Api.LoadConfig("non_battle_resource", delegate (string data)
            {
                if (!string.IsNullOrEmpty(data))
                {
                    var dict = Utils.JsonToDictionary(data);
                    var dataResource = Utils.Get<List<object>>(dict, "data");
                    // Unlike the other lists, NonBattleDatas is cleared whenever text arrives,
                    // even when dataResource is null, which leaves it empty.
                    BCCache.Api.DataConfig.NonBattleDatas.Clear();

                    if (dataResource != null)
                    {
                        foreach (var item in dataResource)
                        {
                            var itemDict = item as Dictionary<string, object>;
                            var resource = new NonBattleData().Parse(itemDict);
                            BCCache.Api.DataConfig.NonBattleDatas.Add(resource);
                        }
                    }
                }
            }));
            
            yield return StartCoroutine(BCResource.Api.LoadConfig("station_data", delegate(string data)
            {
                if (!string.IsNullOrEmpty(data))
                {
                    var dict = Utils.JsonToDictionary(data);
                    var dataStation = Utils.Get<List<object>>(dict, "data");
                    if (dataStation != null)
                    {
                        BCCache.Api.DataConfig.StationData.Clear();
                        foreach (var item in dataStation)
                        {
                            var itemDict = item as Dictionary<string, object>;
                            var stationData = new StationData().Parse(itemDict);
                            BCCache.Api.DataConfig.StationData.Add(stationData.ID, stationData);
                        }
                    }
                }
            }));
            // Reports 5/8: the counter was last raised after SkinDemoData, and the config loads
            // since then do not add to it.
            if (processing != null)
                processing(curProcess / (float)maxProcess);

            yield return StartCoroutine(LoadLocalize());

            curProcess++;
            if (processing != null)
                processing(curProcess / (float)maxProcess);

            if (BCConfig.Api.IsPreloadPrefabs)
                yield return StartCoroutine(LoadSound());

            curProcess++;
            if (processing != null)
                processing(curProcess / (float)maxProcess);

            if (BCConfig.Api.IsPreloadPrefabs)
                yield return StartCoroutine(LoadFishCache());

            curProcess++;
            if (processing != null)
                processing(curProcess / (float)maxProcess);
            
            if (BCConfig.Api.IsPreloadPrefabs)
                yield return StartCoroutine(LoadFishPathCache());

            // This increment is never reported. The cleanup clears the bundle cache, awaits the
            // unused-asset unload, then runs GC.Collect.
            curProcess++;
            BCResource.Api.ClearAssetBundleCache(false);
            yield return Resources.UnloadUnusedAssets();
            GC.Collect();
        }

        /// <summary>
        /// Feeds each global config as a name and text pair to DataConfig.LoadData: all of them at
        /// once from the local loader, or one file at a time online.
        /// </summary>
        private IEnumerator LoadGlobalConfig()
        {
            if (BCResource.Api.IsLocalResource)
            {
                BCResource.Api.LoadLocalGlobalConfig(delegate(Dictionary<string, string> results)
                {
                    foreach (var result in results)
                    {
                        BCCache.Api.DataConfig.LoadData(result.Key, result.Value);
                    }
                });
            }
            else
            {
                // loadGlobalFiles is assigned inside the callback, so yielding it waits for the
                // per-file loads. If the callback never ran it is still null, and the yield only
                // waits one frame.
                Coroutine loadGlobalFiles = null;
                yield return StartCoroutine(BCResource.Api.LoadOnlineGlobalConfig("_global", delegate (string globalName, string globalText)
                {
                    var glbFileNames = Utils.JsonToDictionary(globalText);
                    var dataNames = Utils.Get<List<object>>(glbFileNames, "data");
                    loadGlobalFiles = StartCoroutine(LoadGlobalFiles(dataNames));
                }));
                yield return loadGlobalFiles;
            }
        }

        /// <summary>
        /// Loads the named global files in list order, one at a time, passing each name and text to
        /// DataConfig.LoadData.
        /// </summary>
        private IEnumerator LoadGlobalFiles(List<object> list)
        {
            foreach (var fileName in list)
            {
                yield return StartCoroutine(BCResource.Api.LoadOnlineGlobalConfig(fileName.ToString(), delegate(string name, string text)
                { 
                    BCCache.Api.DataConfig.LoadData(name, text);
                }));
            }
        }

        /// <summary>
        /// Loads each EffectResource entry one after another and saves it with SaveEffect. There is
        /// no completion callback; the caller simply waits for the coroutine.
        /// </summary>
        private IEnumerator LoadEffect()
        {
            string dataConfig = string.Empty;
            yield return StartCoroutine(BCResource.Api.LoadConfig("EffectResource", delegate (string data)
            {
                dataConfig = data;
            }));
            if (!string.IsNullOrEmpty(dataConfig))
            {
                var data = Utils.JsonToDictionary(dataConfig);
                var dataEffect = Utils.Get<List<object>>(data, "data");
                foreach (var cache in dataEffect)
                {
                    yield return StartCoroutine(BCResource.Api.LoadEffect(cache.ToString(), delegate(GameObject go)
                    {
                        BCCache.Api.SaveEffect(go);
                    }));
                }
            }
        }
        private IEnumerator LoadSound()
        {
            // Names are collected in the callback first. BCSound.Api.Init then runs once, after
            // the config load and even when the list is empty, before any clip is loaded and
            // added.
            var audioClipData = new List<string>();
            yield return StartCoroutine(BCResource.Api.LoadConfig("SoundResource", delegate (string data)
            {
                if (!string.IsNullOrEmpty(data))
                {
                    var dict = Utils.JsonToDictionary(data);
                    var dataSound = Utils.Get<List<object>>(dict, "data");
                    foreach (var obj in dataSound)
                    {
                        audioClipData.Add(obj.ToString());
                    }
                }
            }));

            var soundManager = BCSound.Api.Init();
            foreach (var clipName in audioClipData)
            {
                yield return StartCoroutine(BCResource.Api.LoadAudioClip(clipName, delegate(AudioClip ac)
                {
                    soundManager.AddAudioClip(ac);
                }));
            }
        }

        /// <summary>
        /// Takes Asset3D from each FishWiki entry present in DataConfig when this step runs, which
        /// is after the global config step. It loads them one by one, and a null result is not
        /// saved.
        /// </summary>
        private IEnumerator LoadFishCache()
        {
            var assets = new List<object>();
            foreach (var fishWiki in BCCache.Api.DataConfig.FishWiki)
            {
                assets.Add(fishWiki.Value.Asset3D);
            }
            
            if (assets != null)
            {
                foreach (var asset in assets)
                {
                    yield return StartCoroutine(BCResource.Api.LoadFish(asset.ToString(), delegate(GameObject go)
                    {
                        if (go != null)
                            BCCache.Api.SaveFish(go);
                    }));
                }
            }
        }

        /// <summary>
        /// Same list pattern as LoadEffect for FishPathResource, saving each loaded object with
        /// SaveCache.
        /// </summary>
        private IEnumerator LoadFishPathCache()
        {
            string dataConfig = string.Empty;
            yield return StartCoroutine(BCResource.Api.LoadConfig("FishPathResource", delegate (string data)
            {
                dataConfig = data;
            }));
            if (!string.IsNullOrEmpty(dataConfig))
            {
                var data = Utils.JsonToDictionary(dataConfig);
                var dataFishPath = Utils.Get<List<object>>(data, "data");
                foreach (var cache in dataFishPath)
                {
                    yield return StartCoroutine(BCResource.Api.LoadFishPath(cache.ToString(), delegate(GameObject go)
                    {
                        BCCache.Api.SaveCache(go);
                    }));
                }
            }
        }

        /// <summary>
        /// With M_Language "vn" the name is "localize.vn". The same name goes to both LoadLocalize
        /// and AddLocale, and an empty result adds nothing.
        /// </summary>
        private IEnumerator LoadLocalize()
        {
            var localizeName = "localize." + BCConfig.Api.M_Language;
            yield return StartCoroutine(BCResource.Api.LoadLocalize(localizeName, delegate (string localizeStr)
            {
                if (!string.IsNullOrEmpty(localizeStr))
                {
                    LanguageManager.api.AddLocale(localizeName, localizeStr, true);
                }
            }));
        }
    }
}
