/*
 * Drives an in-game loading screen. ShowLoading hides the main view and shows a background and a
 * logo chosen by language. LoadResources then runs six preload steps in order while updating
 * DownloadStatus. Each step reads a JSON list by config name through BCResource.Api. It then
 * either loads each named asset and saves it in BCCache.Api, or parses each entry into
 * BCCache.Api.DataConfig, and marks its key in ResourceComplete when the last item is done. At the
 * end, the values stored by SetAfterLoadResourceParams go to AfterLoadResourceAction. The screen
 * is then hidden and the object destroyed three seconds later.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Studio.BC
{
    public class BCIngameLoading : MonoBehaviour
    {
        /// <summary>
        /// Toggled opposite to BackgroundImage: turned off in ShowLoading and back on in
        /// HideLoading.
        /// </summary>
        public Mask IconMask;

        public Image BackgroundImage;
        public Image LogoGame;
        public Sprite vnTexture;
        public Sprite enTexture;

        public DownloadStatusView DownloadStatus;

        /// <summary>
        /// Recreated on each LoadResourceCache run. A key is added only for a step that runs under
        /// IsPreloadPrefabs. It turns true when that step's loader calls its completion callback,
        /// so a step with empty config text or an empty list stays false.
        /// </summary>
        public Dictionary<string, bool> ResourceComplete;

        /// <summary>
        /// Invoked once at the end of LoadResourceCache with the three stored values, and skipped
        /// when null.
        /// </summary>
        public AfterLoadResourceDelegate AfterLoadResourceAction;

        /// <summary>
        /// These are held only to be forwarded to AfterLoadResourceAction. If
        /// SetAfterLoadResourceParams is never called they keep field defaults, so _stateName is
        /// null, not the "Central" default of the method and the delegate.
        /// </summary>
        private bool _isShow;
        private Action<GameObject> _onShowCompleted;
        private string _stateName;

        /// <summary>
        /// Progress counter over six steps. Each report comes before its step, so the bar shows 0,
        /// 1/6 … 5/6; the last value is 5/6 (about 0.83) while the Net step runs, and the sixth
        /// increment is not reported.
        /// </summary>
        private int curProcess = 0;
        private int maxProcess = 6;

        /// <summary>
        /// Entry point, run as a coroutine. It sets the status text from the localize key and
        /// progress to zero, then waits for the whole sequence, including the final callback and
        /// the hide.
        /// </summary>
        public IEnumerator LoadResources()
        {
            curProcess = 0;
            DownloadStatus.SetDownloadStatus(BCConfig.Api.GetFirstLocalize("ID_GUI_EXCUTING_DATA"));
            DownloadStatus.SetDownloadProgress(0);
            yield return StartCoroutine(LoadResourceCache());
        }

        /// <summary>
        /// Only prepares the screen; it does not start LoadResources.
        /// </summary>
        public void ShowLoading()
        {
            BCViewHelper.Api.Main.Hide(false, false);
            IconMask.enabled = false;
            BackgroundImage.enabled = true;
            // This is an exact, case-sensitive comparison: only "vn" selects vnTexture, and any
            // other value, including null, selects enTexture.
            if (BCConfig.Api.M_Language == "vn")
            {
                LogoGame.sprite = vnTexture;
            }
            else
            {
                LogoGame.sprite = enTexture;
            }
        }

        public void HideLoading()
        {
            IconMask.enabled = true;
            BackgroundImage.enabled = false;
        }

        private void Processing(float process)
        {
            DownloadStatus.SetDownloadProgress(process);
        }

        private IEnumerator LoadResourceCache()
        {
            // A fresh dictionary per run keeps the Add calls below from throwing on keys left from
            // an earlier run.
            ResourceComplete = new Dictionary<string, bool>();

            // Reports the share of steps already finished: 0 here, 1/6 after ChatEmotion, 2/6
            // after Bullet, and so on.
            Processing(curProcess / (float)maxProcess);
            // When IsPreloadPrefabs is false, every step is skipped but the counter still
            // advances. Progress then moves through all values in the same frame, up to the first
            // yield at the unload, and ResourceComplete stays empty.
            if (BCConfig.Api.IsPreloadPrefabs)
            {
                ResourceComplete.Add("ChatEmotion", false);
                // The lambda only flags completion. The yield waits for the loader coroutine to
                // end whether or not it ever calls back.
                yield return StartCoroutine(LoadChatEmotionCache(() => { ResourceComplete["ChatEmotion"] = true; }));
            }

            curProcess++;
            Processing(curProcess / (float)maxProcess);
            if (BCConfig.Api.IsPreloadPrefabs)
            {
                ResourceComplete.Add("Bullet", false);
                yield return StartCoroutine(LoadBulletCache(() => { ResourceComplete["Bullet"] = true; }));
            }

            curProcess++;
            Processing(curProcess / (float)maxProcess);
            if (BCConfig.Api.IsPreloadPrefabs)
            {
                ResourceComplete.Add("SkillHint", false);
                yield return StartCoroutine(LoadSkillHint(() => { ResourceComplete["SkillHint"] = true; }));
            }

            curProcess++;
            Processing(curProcess / (float)maxProcess);
            if (BCConfig.Api.IsPreloadPrefabs)
            {
                ResourceComplete.Add("InGameSkillData", false);
                yield return StartCoroutine(LoadIngameSkillData(() => { ResourceComplete["InGameSkillData"] = true; }));
            }

            curProcess++;
            Processing(curProcess / (float)maxProcess);
            if (BCConfig.Api.IsPreloadPrefabs)
            {
                ResourceComplete.Add("Skill", false);
                yield return StartCoroutine(LoadSkill(() => { ResourceComplete["Skill"] = true; }));
            }

            curProcess++;
            Processing(curProcess / (float) maxProcess);
            if (BCConfig.Api.IsPreloadPrefabs)
            {
                ResourceComplete.Add("Net", false);
                yield return StartCoroutine(LoadNetCache(() => { ResourceComplete["Net"] = true; }));
            }

            curProcess++;
            // Cleanup starts only after all steps have ended. UnloadUnusedAssets is awaited, so
            // GC.Collect runs after the unload completes.
            BCResource.Api.ClearAssetBundleCache(false);
            yield return Resources.UnloadUnusedAssets();
            GC.Collect();

            // Set before the callback, so code run from AfterLoadResourceAction already sees the
            // in-game resources as loaded.
            BCViewHelper.Api.isLoadedIngameResource = true;
            if (AfterLoadResourceAction != null)
                AfterLoadResourceAction(_isShow, _onShowCompleted, _stateName);

            // The hide happens after the callback returns. The GameObject is destroyed three
            // seconds after this point, not immediately.
            HideLoading();
            Destroy(gameObject, 3f);
        }

        /// <summary>
        /// Must be called before LoadResourceCache reaches its end, because the values are read
        /// only at that moment. A call after that does not affect the finished run.
        /// </summary>
        public void SetAfterLoadResourceParams(bool isShow, Action<GameObject> onShowCompleted = null, string stateName = "Central")
        {
            _isShow = isShow;
            _onShowCompleted = onShowCompleted;
            _stateName = stateName;
        }

        /// <summary>
        /// Gets the GunResource config text through the closure, takes its "data" list and loads
        /// the entries one at a time, saving each object with SaveGun. completeCounter fires
        /// OnCompleteAction after the last item: with 3 items it goes 0→1 and 1→2, and the third
        /// pass sees 2 == total-1. With empty config text or an empty list, the callback never
        /// fires.
        /// </summary>
        private IEnumerator LoadGunCache(Action OnCompleteAction = null)
        {
            string dataConfig = string.Empty;
            yield return StartCoroutine(BCResource.Api.LoadConfig("GunResource", delegate (string data)
            {
                dataConfig = data;
            }));
            if (!string.IsNullOrEmpty(dataConfig))
            {
                var data = Utils.JsonToDictionary(dataConfig);
                var dataGun = Utils.Get<List<object>>(data, "data");
                var total = dataGun.Count;
                var completeCounter = 0;
                foreach (var cache in dataGun)
                {
                    yield return StartCoroutine(BCResource.Api.LoadGuns(cache.ToString(), delegate(GameObject go)
                    {
                        BCCache.Api.SaveGun(go);
                    }));
                    if (completeCounter == total - 1)
                    {
                        if (OnCompleteAction != null)
                            OnCompleteAction();
                    }
                    else
                    {
                        completeCounter++;
                    }
                }
            }
        }

        /// <summary>
        /// Same steps as LoadGunCache for the WingResource list, saving each loaded object with
        /// SaveWing.
        /// </summary>
        private IEnumerator LoadWingCache(Action OnCompleteAction = null)
        {
            string dataConfig = string.Empty;
            yield return StartCoroutine(BCResource.Api.LoadConfig("WingResource", delegate (string data)
            {
                dataConfig = data;
            }));
            if (!string.IsNullOrEmpty(dataConfig))
            {
                var data = Utils.JsonToDictionary(dataConfig);
                var dataWing = Utils.Get<List<object>>(data, "data");
                var total = dataWing.Count;
                var completeCounter = 0;
                foreach (var cache in dataWing)
                {
                    yield return StartCoroutine(BCResource.Api.LoadWings(cache.ToString(), delegate (GameObject go)
                    {
                        BCCache.Api.SaveWing(go);
                    }));
                    if (completeCounter == total - 1)
                    {
                        if (OnCompleteAction != null)
                            OnCompleteAction();
                    }
                    else
                    {
                        completeCounter++;
                    }
                }
            }
        }

        /// <summary>
        /// Skill step: the same per-item load and last-item callback as LoadGunCache, for
        /// SkillResource, saving with SaveSkill.
        /// </summary>
        private IEnumerator LoadSkill(Action OnCompleteAction = null)
        {
            string dataConfig = string.Empty;
            yield return StartCoroutine(BCResource.Api.LoadConfig("SkillResource", delegate (string data)
            {
                dataConfig = data;
            }));
            if (!string.IsNullOrEmpty(dataConfig))
            {
                var data = Utils.JsonToDictionary(dataConfig);
                var dataSkill = Utils.Get<List<object>>(data, "data");
                var total = dataSkill.Count;
                var completeCounter = 0;
                foreach (var cache in dataSkill)
                {
                    yield return StartCoroutine(BCResource.Api.LoadSkill(cache.ToString(), delegate (GameObject go)
                    {
                        BCCache.Api.SaveSkill(go);
                    }));
                    if (completeCounter == total - 1)
                    {
                        if (OnCompleteAction != null)
                            OnCompleteAction();
                    }
                    else
                    {
                        completeCounter++;
                    }
                }
            }
        }

        /// <summary>
        /// ChatEmotion step: the same pattern as LoadGunCache for ChatEmotionResource, saving with
        /// SaveEmotion.
        /// </summary>
        private IEnumerator LoadChatEmotionCache(Action OnCompleteAction = null)
        {
            string dataConfig = string.Empty;
            yield return StartCoroutine(BCResource.Api.LoadConfig("ChatEmotionResource", delegate (string data)
            {
                dataConfig = data;
            }));
            if (!string.IsNullOrEmpty(dataConfig))
            {
                var data = Utils.JsonToDictionary(dataConfig);
                var dataChatEmotion = Utils.Get<List<object>>(data, "data");
                var total = dataChatEmotion.Count;
                var completeCounter = 0;
                foreach (var cache in dataChatEmotion)
                {
                    yield return StartCoroutine(BCResource.Api.LoadEmotions(cache.ToString(), delegate (GameObject go)
                    {
                        BCCache.Api.SaveEmotion(go);
                    }));
                    if (completeCounter == total - 1)
                    {
                        if (OnCompleteAction != null)
                            OnCompleteAction();
                    }
                    else
                    {
                        completeCounter++;
                    }
                }
            }
        }

        /// <summary>
        /// Bullet step: the same pattern for BulletResource, saving with SaveBullet.
        /// </summary>
        private IEnumerator LoadBulletCache(Action OnCompleteAction = null)
        {
            string dataConfig = string.Empty;
            yield return StartCoroutine(BCResource.Api.LoadConfig("BulletResource", delegate (string data)
            {
                dataConfig = data;
            }));
            if (!string.IsNullOrEmpty(dataConfig))
            {
                var data = Utils.JsonToDictionary(dataConfig);
                var dataBullet = Utils.Get<List<object>>(data, "data");
                var total = dataBullet.Count;
                var completeCounter = 0;
                foreach (var cache in dataBullet)
                {
                    yield return StartCoroutine(BCResource.Api.LoadBullets(cache.ToString(), delegate (GameObject go)
                    {
                        BCCache.Api.SaveBullet(go);
                    }));
                    if (completeCounter == total - 1)
                    {
                        if (OnCompleteAction != null)
                            OnCompleteAction();
                    }
                    else
                    {
                        completeCounter++;
                    }
                }
            }
        }

        /// <summary>
        /// Net step: the same pattern for NetResource, loaded with LoadBulletNet and saved with
        /// SaveNet.
        /// </summary>
        private IEnumerator LoadNetCache(Action OnCompleteAction = null)
        {
            string dataConfig = string.Empty;
            yield return StartCoroutine(BCResource.Api.LoadConfig("NetResource", delegate (string data)
            {
                dataConfig = data;
            }));
            if (!string.IsNullOrEmpty(dataConfig))
            {
                var data = Utils.JsonToDictionary(dataConfig);
                var dataNet = Utils.Get<List<object>>(data, "data");
                var total = dataNet.Count;
                var completeCounter = 0;
                foreach (var cache in dataNet)
                {
                    yield return StartCoroutine(BCResource.Api.LoadBulletNet(cache.ToString(), delegate (GameObject go)
                    {
                        BCCache.Api.SaveNet(go);
                    }));
                    if (completeCounter == total - 1)
                    {
                        if (OnCompleteAction != null)
                            OnCompleteAction();
                    }
                    else
                    {
                        completeCounter++;
                    }
                }
            }
        }

        /// <summary>
        /// Parses SkillHintData entries into DataConfig.SkillHint instead of loading assets. The
        /// loop has no yield, so the whole list is handled in the frame the config arrives.
        /// </summary>
        private IEnumerator LoadSkillHint(Action OnCompleteAction = null)
        {
            string dataConfig = string.Empty;
            yield return StartCoroutine(BCResource.Api.LoadConfig("SkillHintData", delegate (string data)
            {
                dataConfig = data;
            }));
            if (!string.IsNullOrEmpty(dataConfig))
            {
                var dict = Utils.JsonToDictionary(dataConfig);
                var dataSkillHint = Utils.Get<List<object>>(dict, "data");
                var total = dataSkillHint.Count;
                var completeCounter = 0;
                foreach (var item in dataSkillHint)
                {
                    var da = item as Dictionary<string, object>;
                    var skillHint = new SkillHintData().Parse(da);
                    // An id already present is kept and the new entry is dropped, so the first
                    // entry for an id wins, including one cached by an earlier run.
                    if(!BCCache.Api.DataConfig.SkillHint.ContainsKey(skillHint.id))
                        BCCache.Api.DataConfig.SkillHint.Add(skillHint.id, skillHint);
                    if (completeCounter == total - 1)
                    {
                        if (OnCompleteAction != null)
                        {
                            OnCompleteAction();
                        }
                    }
                    else
                    {
                        completeCounter++;
                    }
                }
            }
        }

        /// <summary>
        /// Same as LoadSkillHint for InGameSkillData, keyed by ID, with the first entry for an ID
        /// kept.
        /// </summary>
        private IEnumerator LoadIngameSkillData(Action OnCompleteAction = null)
        {
            string dataConfig = string.Empty;
            yield return StartCoroutine(BCResource.Api.LoadConfig("InGameSkillData", delegate (string data)
            {
                dataConfig = data;
            }));


            if (!string.IsNullOrEmpty(dataConfig))
            {
                var dict = Utils.JsonToDictionary(dataConfig);
                var ingameSkillDatas = Utils.Get<List<object>>(dict, "data");
                var total = ingameSkillDatas.Count;
                var completeCounter = 0;
                foreach (var item in ingameSkillDatas)
                {
                    var da = item as Dictionary<string, object>;
                    var ingameSkill = new IngameSkillData().Parse(da);
                    if (!BCCache.Api.DataConfig.IngameSkillData.ContainsKey(ingameSkill.ID))
                        BCCache.Api.DataConfig.IngameSkillData.Add(ingameSkill.ID, ingameSkill);

                    if (completeCounter == total - 1)
                    {
                        if (OnCompleteAction != null)
                        {
                            OnCompleteAction();
                        }
                    }
                    else
                    {
                        completeCounter++;
                    }
                }
            }
        }

        /// <summary>
        /// The signature mirrors SetAfterLoadResourceParams. Its defaults matter only to direct
        /// callers, because LoadResourceCache always passes all three stored values.
        /// </summary>
        public delegate void AfterLoadResourceDelegate(bool isShow, Action<GameObject> onShowCompleted = null, string stateName = "Central");
    }
}
