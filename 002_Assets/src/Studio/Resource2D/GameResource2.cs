/*
 * Keeps a map of named resources described by a config file and loads them through a queue.
 * Initialize builds the queue and calls LoadConfig, which downloads the remote config, decrypts
 * and parses it, then loads the stored copy. CheckUpdate queues every entry that is new or whose
 * signature changed. OnPreloadReady, handed to the queue, marks the state READY, saves the
 * updated-id list to Updater.txt, writes the new config bytes to the cache folder and fires the
 * one-shot ready callback. Lookups resolve ids through getValidId against _config.dict and queue
 * anything not yet loaded, with URLs from GetResourcePath. Every Get, Load, Preload and Set call
 * needs Initialize first, and most need the config parsed.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Studio;

namespace Studio.Resource2D
{
    public class GameResource2
    {
        /// <summary>
        /// The parsed remote config; every id lookup and every queued entry comes from its dict.
        /// </summary>
        private GRConfig _config;

        private GRQueue _queue;

        /// <summary>
        /// The parsed stored config, used only by CheckUpdate to compare signatures.
        /// </summary>
        private Dictionary<string, AGameResource> _localConfig;

        /// <summary>
        /// The remote config bytes held until OnPreloadReady writes them to LocalUrl +
        /// _versionFileName. They are then set back to null, so a non-null value means the new
        /// config is not yet on disk.
        /// </summary>
        private byte[] _newConfigData;

        private string _mapUrl;

        /// <summary>
        /// Multicast; Preload can add to it, and OnPreloadReady clears it before invoking it.
        /// </summary>
        private Action _onReady;

        /// <summary>
        /// Name of the config file; it is also recorded as an id in the updated list.
        /// </summary>
        private string _versionFileName;

        private const bool hasStreamingAsset = true;

        public GRStatus Status { get; internal set; }

        /// <summary>
        /// Cache groups by name, created on demand by GetCacheGroup and Cache.
        /// </summary>
        private Dictionary<string, GRCacheGroup> _cacher;

        private int _retryLoadConfig = 1;

        /// <summary>
        /// Read only when Initialize builds the queue, so it must be set before Initialize.
        /// </summary>
        public bool NeedDecrypt = true;


        public string ParentFolder;

        /// <summary>
        /// The delegate held here when Initialize runs is handed to the queue; assigning a new one
        /// later does not change the one the queue holds.
        /// </summary>
        public Action<string> OnLoadConfigErrorAction;

        /// <summary>
        /// Ids whose newest copy sits in the cache folder; GetResourcePath and the isLocal checks
        /// read it, and it is persisted one per line in Updater.txt.
        /// </summary>
        private List<string> _resourcesHasUpdate = new List<string>();

        public static string LocalUrl
        {
            get
            {
                return GRUtils2.GetCachePath() + "/";
            }
        }

        public static string StreamingAssetsUrl
        {
            get
            {
                return Application.streamingAssetsPath + "/";
            }
        }

        /// <summary>
        /// A second call without reInit runs onReady at once and returns without loading anything.
        /// With reInit, the config, groups and queue are rebuilt from scratch, so earlier entries
        /// and their states are dropped.
        /// </summary>
        public GameResource2 Initialize(string mapUrl, string signature, string resourceURL, Action onReady, bool reInit = false)
        {
            if(!reInit && Status != GRStatus.NOT_INIT)
            {
                DebugX.LogWarning("GameResource.Init should be call only once, current status <" + Status + ">");
                if(onReady != null)
                {
                    onReady();
                }
                return this;
            }

            // Loader has to be set up before LoadConfig issues its first LoadBinary.
            Loader.Init();

            _versionFileName = signature;
            Status = GRStatus.NOT_INIT;

            _mapUrl = mapUrl;
            _onReady = onReady;

            // Reloaded from disk so that paths chosen below reflect files saved in earlier runs.
            _resourcesHasUpdate = GetLocalUpdateList();
            _config = new GRConfig();
            _cacher = new Dictionary<string, GRCacheGroup>();
            // The queue receives Cache for finished items, OnPreloadReady for completion, and the
            // current NeedDecrypt, ParentFolder and error action.
            _queue = new GRQueue(Cache, OnPreloadReady, OnLoadConfigErrorAction, NeedDecrypt, ParentFolder)
            {
                BaseURLs = resourceURL
            };

            // The load chain continues in OnConfigComplete, then LoadLocalConfig,
            // OnLocalConfigComplete and CheckUpdate.
            LoadConfig();

            return this;
        }


        public void LoadConfig()
        {
            Status = GRStatus.LOAD_CONFIG;

            // The value from Utils.GenerateFakeVersionForWeb is added as a query string; the
            // stored config load adds none.
            string url = _mapUrl + "?" + Utils.GenerateFakeVersionForWeb();

            DebugX.LogError("LoadConfig:: " + url);
            Loader.LoadBinary(url).OnComplete(OnConfigComplete).OnError(OnConfigError);
        }

        public void LoadLocalConfig()
        {
            // If the list says the config was updated but the cached file is gone, the id is
            // dropped so GetResourcePath falls back to StreamingAssets instead of a missing file.
            if(_resourcesHasUpdate.Contains(_versionFileName) && !File.Exists(LocalUrl + _versionFileName))
            {
                _resourcesHasUpdate.Remove(_versionFileName);
            }

            string localMapUrl = GetResourcePath(_versionFileName);

            DebugX.LogError("LoadLocalConfig:: " + localMapUrl);
            Loader.LoadBinary(localMapUrl).OnComplete(OnLocalConfigComplete).OnError(OnLocalConfigError);
        }

        /// <summary>
        /// Needs both _config.dict and _localConfig parsed. Ids present only in the stored config
        /// are neither queued nor removed. For example, an id with signature "b" remotely and "a"
        /// locally is queued, and an id missing locally is queued.
        /// </summary>
        public void CheckUpdate()
        {
            List<AGameResource> newData = new List<AGameResource>();
            foreach(KeyValuePair<string, AGameResource> item in _config.dict)
            {
                if(!_localConfig.ContainsKey(item.Key))
                {
                    newData.Add(item.Value);
                }
                else
                {
                    AGameResource local = _localConfig[item.Key];
                    if(!local.signature.Equals(item.Value.signature))
                    {
                        newData.Add(item.Value);
                    }
                }
            }

            DebugX.LogError("=========> CheckUpdate");
            // Nothing changed, so the queue is told to finish directly.
            if(newData.Count == 0)
            {
                _queue.Finished();
                return;
            }
            foreach(AGameResource gr in newData)
            {
                // Marked in memory only; the list reaches Updater.txt in OnPreloadReady.
                AddLocalUpdate(gr.id);
                DebugX.LogError("=========> load disk: " + gr.id);
                _queue.Add(gr);
            }
        }

        /// <summary>
        /// Schedules the whole download again through Timer.Async.Call with 2 as its delay
        /// argument; this repeats for as long as the load keeps failing.
        /// </summary>
        protected virtual void OnConfigError(object error, LoaderItem ldi)
        {
            Status = GRStatus.LOAD_CONFIG_ERROR;
            DebugX.Log("Will try again in 1 seconds ... ");

            _retryLoadConfig++;

            Timer.Async.Call(LoadConfig, 2);
        }

        protected virtual void OnConfigComplete(byte[] content, LoaderItem ldi)
        {

            // _newConfigData keeps the downloaded bytes; they reach disk only in OnPreloadReady,
            // so a run stopped before then leaves the previous config file in place.
            _newConfigData = GRUtils2.CopyBytes(content);
            string jsonString = GRUtils2.DecryptText(content, NeedDecrypt);

            // An empty decrypt result is handled like a failed download and retried.
            if(string.IsNullOrEmpty(jsonString))
            {
                DebugX.LogWarning("Invalid configuration (should not be null or empty) ... ");
                OnConfigError(jsonString, ldi);
                return;
            }

            // Replaces the whole dict, so resource objects from a previous parse are no longer
            // reachable from lookups.
            _config.dict = GRUtils2.ParseConfig(jsonString);
            LoadLocalConfig();
        }

        /// <summary>
        /// Retries only the stored config load; the parsed remote config is kept.
        /// </summary>
        protected virtual void OnLocalConfigError(object error, LoaderItem ldi)
        {
            Status = GRStatus.LOAD_CONFIG_ERROR;
            DebugX.Log("Will try again in 1 seconds ... ");

            _retryLoadConfig++;

            Timer.Async.Call(LoadLocalConfig, 2);
        }

        protected virtual void OnLocalConfigComplete(byte[] content, LoaderItem ldi)
        {
            string jsonString = GRUtils2.DecryptText(content, NeedDecrypt);

            if(string.IsNullOrEmpty(jsonString))
            {
                DebugX.LogWarning("Invalid configuration (should not be null or empty) ... ");
                OnLocalConfigError(jsonString, ldi);
                return;
            }

            _localConfig = GRUtils2.ParseConfig(jsonString);

            // LOAD_RESOURCE is set before CheckUpdate, which may queue items or finish at once.
            Status = GRStatus.LOAD_RESOURCE;
            CheckUpdate();
        }

        /// <summary>
        /// These setters write to _queue, so they work only after Initialize has created it; each
        /// returns this for chaining.
        /// </summary>
        public GameResource2 SetRamLimit(int bytes)
        {
            _queue.maxLoadRam = bytes;
            return this;
        }
        public GameResource2 SetThreadLimit(int max)
        {
            _queue.maxThread = max;
            return this;
        }
        public GameResource2 SetMaxRetry(int max)
        {
            _queue.maxRetry = max;
            return this;
        }

        /// <summary>
        /// Splits on '\n', so "a.png\nmap.unity3d" gives ["a.png", "map.unity3d"], and an empty
        /// file gives a single empty string.
        /// </summary>
        private List<string> GetLocalUpdateList()
        {
            DebugX.Log("Read Url: " + LocalUrl + "Updater.txt");
            List<string> lst = new List<string>();
            DebugX.Log("lst: " + lst);
            
            if(File.Exists(LocalUrl + "Updater.txt"))
            {
                DebugX.Log("Read...");
                lst = File.ReadAllText(LocalUrl + "Updater.txt").Split('\n').ToList();
            }
            DebugX.Log("lst after read: " + lst);
            return lst;
        }

        /// <summary>
        /// Joins with '\n' and no trailing newline, then overwrites the file; ["a", "b"] is written
        /// as "a\nb".
        /// </summary>
        private void SaveLocalUpdateList(List<string> lst)
        {
            string str = String.Empty;
            for(int i = 0; i < lst.Count; i++)
            {
                if(i > 0)
                {
                    str += "\n";
                }
                str += lst[i];
            }

            DebugX.Log("LocalUrl: " + LocalUrl + "Updater.txt");
            DebugX.Log("Str: " + str);
            File.WriteAllText(LocalUrl + "Updater.txt", str);
        }

        /// <summary>
        /// Keeps the list free of duplicates; this changes memory only.
        /// </summary>
        private void AddLocalUpdate(string id)
        {
            if(!_resourcesHasUpdate.Contains(id))
            {
                _resourcesHasUpdate.Add(id);
            }
        }

        /// <summary>
        /// Sets READY on every call, but returns early when there is neither a callback nor unsaved
        /// config. Otherwise it records the config file as updated, saves the list and writes the
        /// new config.
        /// </summary>
        private void OnPreloadReady()
        {
            DebugX.Log("1");
            Status = GRStatus.READY;
            DebugX.Log("2");
            if(_onReady == null && _newConfigData == null)
            {
                return;
            }
            
            DebugX.Log("3");
            AddLocalUpdate(_versionFileName);
            DebugX.Log("4");
            SaveLocalUpdateList(_resourcesHasUpdate);
            DebugX.Log("5");
            if(_newConfigData != null)
            {
                DebugX.Log("6");
                string path = LocalUrl + _versionFileName;
                DebugX.Log("7");
                GRUtils2.WriteFile(_newConfigData, path, true);
                DebugX.Log("8");
                _newConfigData = null;
                DebugX.Log("9");
            }
            DebugX.Log("10");
            
            // The field is cleared before the callback runs, so a handler that calls Preload can
            // register a new callback without it being wiped, and a later completion does not
            // rerun the old ones.
            Action onReadyTmp = _onReady;
            DebugX.Log("11");
            _onReady = null;
            DebugX.Log("12");
            if (onReadyTmp != null) onReadyTmp();

            DebugX.Log("13");
        }

        /// <summary>
        /// Returns null for an unknown id or a non-text entry. It does not queue a load, so an
        /// unloaded entry gives an empty or null value.
        /// </summary>
        public string GetText(string id)
        {
            GRText rt = GetAResource<GRText>(id);
            if(rt == null)
            {
                return null;
            }
            string value = rt.Text;
            if(string.IsNullOrEmpty(value))
            {
                DebugX.LogWarning("Text is null, might not have been loaded, should call preloadResource & wait for complete :: " + id);
            }
            return value;
        }

        /// <summary>
        /// Returns the loaded texture if there is one. Otherwise it queues a load and returns a
        /// temporary texture, or null when createTemp is false; the load is queued either way.
        /// </summary>
        public Texture2D GetTexture(string id, bool createTemp = true)
        {
            GRImage ri = GetAResource<GRImage>(id);
            if(ri == null)
            {
                return null;
            }
            Texture2D tex = ri.Texture;
            if(tex != null)
            {
                return tex;
            }
            if(createTemp)
            {
                tex = ri.CreateTempTexture();
            }

            // The extension text in the id is swapped for "unity3d". The entry counts as local
            // when the id is not in the updated list and no such file exists in the cache folder.
            string type = GRUtils2.GetExtension(id);
            var url = id.Replace(type, "unity3d");
            
            bool isLocal = !_resourcesHasUpdate.Contains(id) && !File.Exists(LocalUrl + url);

            ri.Url = GetResourcePath(id);
            ri.IsLocal = isLocal;
            _queue.Add(ri);

            return tex;
        }

        /// <summary>
        /// Returns the stored bytes, or queues the entry and returns null. Url and IsLocal are not
        /// set here, so the queue uses whatever an earlier call left.
        /// </summary>
        public byte[] GetByteTexture(string id)
        {
            GRImage ri = GetAResource<GRImage>(id);
            if (ri == null)
            {
                return null;
            }
            byte[] ret = ri.ByteDatas;
            if (ret != null)
            {
                return ret;
            }
            _queue.Add(ri);
            return ret;
        }

        /// <summary>
        /// Returns null rather than this when the id does not resolve, so chained calls stop there.
        /// An Error entry gets a null callback at once, and a Complete or TempRam entry gets its
        /// text at once.
        /// </summary>
        public GameResource2 LoadText(string id, Action<string> onComplete)
        {
            string vId = getValidId(id, GRType.Text);
            if(string.IsNullOrEmpty(vId))
            {
                if(onComplete != null)
                {
                    onComplete(null);
                }
                return null;
            }
            GRText gr = GetAResource<GRText>(vId);
            if(gr == null)
            {
                if(onComplete != null)
                {
                    onComplete(null);
                }
                return null;
            }

            if(gr.status == GRIStatus.Error)
            {
                DebugX.LogWarning("LoadText <" + id + "> 's status is <ErrorString> so no more efforts have been made");

                if(onComplete != null)
                {
                    onComplete(null);
                }
                return this;
            }
            else if(gr.status == GRIStatus.Complete || gr.status == GRIStatus.TempRam)
            {
                if(onComplete != null)
                {
                    onComplete(gr.Text);
                }
                return this;
            }

            // A NoCache entry is switched to RamCache and reset to Free so that the loaded text is
            // kept.
            if(gr.cacheType == GRCacheType.NoCache)
            {
                gr.cacheType = GRCacheType.RamCache;
                gr.status = GRIStatus.Free;
            }
            if(onComplete != null)
            {
                // Removing before adding keeps the same delegate from being registered twice when
                // the text is requested again before it finishes.
                gr.onComplete -= onComplete;
                gr.onComplete += onComplete;
            }
            string type = GRUtils2.GetExtension(vId);
            var url = vId.Replace(type, "unity3d");
            bool isLocal = !_resourcesHasUpdate.Contains(vId) && !File.Exists(LocalUrl + url);
            gr.Url = GetResourcePath(vId);
            gr.IsLocal = isLocal;


            _queue.Add(gr);
            return this;
        }

        /// <summary>
        /// Like LoadText, but it returns a texture. An Error entry gets whatever texture it holds,
        /// possibly null. A texture that exists but is not Complete or TempRam is still queued
        /// again. The return value is a temporary texture until the load ends.
        /// </summary>
        public Texture2D LoadTexture(string id, Action<Texture2D> onComplete)
        {

            string vId = getValidId(id, GRType.Image);
            if(string.IsNullOrEmpty(vId))
            {
                if(onComplete != null) onComplete(null);
                return null;
            }
            GRImage gr = GetAResource<GRImage>(vId);
            if(gr == null)
            {
                if(onComplete != null)
                {
                    onComplete(null);
                }
                return null;
            }

            if(gr.status == GRIStatus.Error)
            {
                DebugX.LogWarning("LoadTexture <" + id + "> 's status is <ErrorString> so no more efforts have been made");

                if(onComplete != null)
                {
                    onComplete(gr.Texture);
                }
                return gr.Texture;
            }
            Texture2D tex = gr.Texture;
            if(tex != null)
            {
                if(gr.status == GRIStatus.Complete || gr.status == GRIStatus.TempRam)
                {
                    if(onComplete != null)
                    {
                        onComplete(tex);
                    }
                    return tex;
                }
            }
            if(gr.cacheType == GRCacheType.NoCache)
            {
                gr.cacheType = GRCacheType.RamCache;
                gr.status = GRIStatus.Free;
            }

            if(tex == null)
            {
                tex = gr.CreateTempTexture();
            }

            if(onComplete != null)
            {
                gr.onComplete -= onComplete;
                gr.onComplete += onComplete;
            }

            string type = GRUtils2.GetExtension(vId);
            var url = vId.Replace(type, "unity3d");
            bool isLocal = !_resourcesHasUpdate.Contains(vId) && !File.Exists(LocalUrl + url);

            gr.Url = GetResourcePath(vId);
            gr.IsLocal = isLocal;

            _queue.Add(gr);
            return tex;
        }


        /// <summary>
        /// Only Free entries are queued; entries already loading, done or in error are skipped, and
        /// unresolved ids are ignored. Unlike the Load methods, Url is the bare id and IsLocal is
        /// forced to true.
        /// </summary>
        public GameResource2 Preload(Action onComplete, params string[] ids)
        {
            for(int i = 0; i < ids.Length; i++)
            {
                string vId = getValidId(ids[i]);
                if(string.IsNullOrEmpty(vId))
                {
                    continue;
                }
                // The indexer cannot throw here because getValidId only returns keys found in the
                // dict.
                AGameResource gr = _config.dict[vId];
                if(gr.cacheType == GRCacheType.NoCache)
                {
                    gr.cacheType = GRCacheType.RamCache;
                    gr.status = GRIStatus.Free;
                }
                if(gr.status == GRIStatus.Error)
                {
                    DebugX.LogWarning("Preload <" + vId + "> 's status is <ErrorString> so no more efforts have been made");
                }
                else if(gr.status == GRIStatus.Free)
                {
                    gr.Url = vId;
                    gr.IsLocal = true;
                    _queue.Add(gr);
                }
            }
            // If the queue already reports finished, the callback runs now. Otherwise it joins
            // _onReady and runs from OnPreloadReady.
            if(_queue.IsFinished)
            {
                DebugX.LogWarning("Early Complete from status ... status " + Status + " should be <" + GRStatus.READY + ">");
                if(onComplete != null)
                {
                    onComplete();
                }
            }
            else
            {
                Status = GRStatus.LOAD_RESOURCE;
                if(onComplete != null)
                {
                    _onReady -= onComplete;
                    _onReady += onComplete;
                }
            }
            return this;
        }

        /// <summary>
        /// Visits every config entry and collects those the predicate accepts; callers may also
        /// rely on the predicate's side effects.
        /// </summary>
        protected List<AGameResource> Find(Func<AGameResource, bool> func)
        {
            List<AGameResource> ret = new List<AGameResource>();
            foreach(KeyValuePair<string, AGameResource> item in _config.dict)
            {
                if(func(item.Value))
                {
                    ret.Add(item.Value);
                }
            }
            return ret;
        }


        /// <summary>
        /// A null argument leaves that field unchanged, and ids that do not resolve are skipped.
        /// </summary>
        public GameResource2 SetCachePreloadType(GRCacheType? cacheType, GRPreloadType? preloadType, params string[] ids)
        {
            for(int i = 0; i < ids.Length; i++)
            {
                string vId = getValidId(ids[i]);
                if(string.IsNullOrEmpty(vId))
                {
                    continue;
                }
                AGameResource gr = _config.dict[vId];
                if(cacheType != null)
                {
                    gr.cacheType = (GRCacheType)cacheType;
                }
                if(preloadType != null)
                {
                    gr.preloadType = (GRPreloadType)preloadType;
                }
            }
            return this;
        }

        /// <summary>
        /// preloadList is rebuilt on every read. With no flagged entries the queue is told to
        /// finish. Otherwise only Free entries are queued, so if none is Free, nothing is queued
        /// and Finished is not called.
        /// </summary>
        public void CheckPreload()
        {
            List<AGameResource> lstPreload = _config.preloadList;
            if(lstPreload.Count == 0)
            {
                _queue.Finished();
                return;
            }
            for(int i = 0; i < lstPreload.Count; i++)
            {
                AGameResource gr = lstPreload[i];
                if(gr.status == GRIStatus.Free)
                {
                    _queue.Add(gr);
                }
            }

        }

        public void CancelPreload(params string[] ids)
        {
            DebugX.LogWarning("Not yet implemented");
        }

        /// <summary>
        /// Get-or-create by name, the same pattern Cache uses, so a cap set here applies to items
        /// that arrive later.
        /// </summary>
        protected GRCacheGroup GetCacheGroup(string id)
        {
            if(_cacher.ContainsKey(id))
            {
                return _cacher[id];
            }
            GRCacheGroup grg = new GRCacheGroup();
            grg.id = id;
            _cacher.Add(grg.id, grg);
            return grg;
        }

        /// <summary>
        /// Called by the queue for finished items. Entries with no group or with RamPersistent
        /// caching are not added to any group.
        /// </summary>
        private void Cache(AGameResource ar)
        {
            if(ar == null)
            {
                DebugX.LogWarning("ar should not be null");
                return;
            }
            if(string.IsNullOrEmpty(ar.group) || ar.cacheType == GRCacheType.RamPersistent)
            {
                return;
            }
            GRCacheGroup grg;
            if(_cacher.ContainsKey(ar.group))
            {
                grg = _cacher[ar.group];
            }
            else
            {
                grg = new GRCacheGroup();
                grg.id = ar.group;
                _cacher.Add(grg.id, grg);
            }
            grg.Add(ar);
        }

        /// <summary>
        /// These counters read 0 before Initialize has created the queue.
        /// </summary>
        public int nLoading
        {
            get
            {
                return _queue == null ? 0 : _queue.loadingCount;
            }
        }

        public int nLoaded
        {
            get
            {
                return _queue == null ? 0 : _queue.completeCount;
            }
        }
        public int nPending
        {
            get
            {
                return _queue == null ? 0 : _queue.pendingCount;
            }
        }
        public int nTotal
        {
            get
            {
                // Total is pending + complete + loading items at the moment of reading.
                return _queue == null ? 0 : _queue.pendingCount + _queue.completeCount + _queue.loadingCount;
            }
        }
        public int bytesLoaded
        {
            get
            {
                return _queue == null ? 0 : _queue.bytesLoaded;
            }
        }
        public int bytesTotal
        {
            get
            {
                return _queue == null ? 0 : _queue.bytesTotal;
            }
        }
        public int ramUsage
        {
            get
            {
                return _queue == null ? 0 : _queue.bytesRam;
            }
        }

        public float progress
        {
            get
            {
                if(_queue == null)
                {
                    return 0;
                }
                // Based on bytes, not item counts: 3 MB loaded of 4 MB gives 0.75, and a zero
                // total gives 1.
                return _queue.bytesTotal == 0 ? 1 : (float)_queue.bytesLoaded / _queue.bytesTotal;
            }
        }

        public string getValidId(string id, GRType type = GRType.Unknown)
        {

            if(string.IsNullOrEmpty(id))
            {
                DebugX.LogWarning("getValidId ErrorString - id should not be null or empty");
                return null;
            }
            if(_config == null || _config.dict == null)
            {
                DebugX.LogWarning("getValidId ErrorString - map not yet created, please wait for map.csv to loaded & parse");
                return null;
            }


            // Backslashes become slashes before lookup, so "ui\icon" and "ui/icon" resolve alike.
            id = id.Replace("\\", "/");

            if(_config.dict.ContainsKey(id))
            {
                return id;
            }

            // Tries id + "." + each extension for the type in array order, and the first key found
            // wins. For example, "ui/icon" becomes "ui/icon.<ext>" for each <ext>.
            string[] extensions = GRUtils2.Extensions(type);
            for(int i = 0; i < extensions.Length; i++)
            {
                string nid = id + "." + extensions[i];
                if(_config.dict.ContainsKey(nid))
                {
                    return nid;
                }
            }

            DebugX.LogWarning("vId not found for <" + id + "> with extensions=" + GRUtils2.Join(extensions, ","));
            return null;
        }

        private T GetAResource<T>(string id) where T : AGameResource
        {
            string vId = getValidId(id);
            if(string.IsNullOrEmpty(vId))
            {
                return null;
            }
            AGameResource ret = _config.dict[vId];
            // Needs an exact type match, so an entry whose type only derives from T is rejected.
            if(ret.GetType() == typeof(T))
            {
                return (T)ret;
            }
            DebugX.LogWarning("GetAResource ErrorString <" + id + "> ---> vId=<" + vId + "> is " + ret.type + " not a " + typeof(T));
            return null;
        }

        public string GetResourcePath(string relativePath)
        {
            if(_resourcesHasUpdate.Contains(relativePath))
            {
                return "file://" + LocalUrl + relativePath;
            }
            else
            {
                return StreamingAssetsUrl + relativePath;
            }
        }
    }

    internal class GRConfig
    {
        public Dictionary<string, AGameResource> dict;
        public List<AGameResource> preloadList
        {
            get
            {
                // A new list is built on each access, so a changed preloadType takes effect on the
                // next read.
                return dict.Values.Where(item => item.preloadType == GRPreloadType.Preload).ToList();
            }
        }

        public GRConfig()
        {
            dict = new Dictionary<string, AGameResource>();
        }

        public List<string> getDictKeys()
        {
            return dict.Keys.ToList();
        }
    }

    internal class GRQueueItem
    {
        public int retry;
        public int bytesLoaded;
    }
}
