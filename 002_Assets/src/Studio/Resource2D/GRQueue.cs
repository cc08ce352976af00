/*
 * A pending list and a loading list carry each resource through the queue; Next starts loads
 * through Loader until maxThread slots are full, and each success or failure takes it off loading
 * and calls Next again. A failure returns to pending until maxRetry is used up, then ends as
 * Error. A RAM load fills the resource, fires its one-shot callback and passes it to the cache
 * action; an update download is only written to disk.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace Studio.Resource2D
{
    /// <summary>Loads GameResource2's resources, maxThread at a time. One without a Url is an update: downloaded from BaseURLs into
    /// the cache. One with a Url is read into RAM (a bare id from the cache, or else from StreamingAssets) and handed to its
    /// onComplete. Each time the queue runs empty, onReady is called.</summary>
    public class GRQueue
    {
        /// <summary>
        /// Joined as BaseURLs + "/" + parent folder + id, so base B, folder p/ and id x.png give
        /// B/p/x.png.
        /// </summary>
        public string BaseURLs;
        public int maxLoadRam;
        /// <summary>
        /// Values below 1 count as 1 in Next, so at least one load always runs.
        /// </summary>
        public int maxThread;
        /// <summary>
        /// Counts retries after the first failure: 2 allows up to three attempts.
        /// </summary>
        public int maxRetry;
        public int loadingCount { get; private set; }
        public int completeCount { get; private set; }
        public int pendingCount { get; private set; }
        public int bytesLoaded { get; private set; }
        public int bytesTotal { get; private set; }
        /// <summary>
        /// Grows only on RAM loads, never on update downloads, and is not reduced here.
        /// </summary>
        public int bytesRam { get; private set; }
        /// <summary>
        /// Cleared by Add and set by Finished; it keeps Next from calling onReady again while the
        /// queue stays empty.
        /// </summary>
        public bool IsFinished { get; private set; }

        private readonly Action<AGameResource> _cache;
        private readonly Action _onReady;
        private readonly Action<string> _onLoadConfigError;
        private readonly bool _needDecrypt;
        private readonly string _parentFolder;
        private readonly List<AGameResource> _pending = new List<AGameResource>();
        private readonly List<AGameResource> _loading = new List<AGameResource>();
        /// <summary>
        /// Failure count per resource, absent until its first failure.
        /// </summary>
        private readonly Dictionary<AGameResource, int> _retries = new Dictionary<AGameResource, int>();

        public GRQueue(Action<AGameResource> cache, Action onReady, Action<string> onLoadConfigError, bool needDecrypt, string parentFolder)
        {
            _cache = cache;
            _onReady = onReady;
            _onLoadConfigError = onLoadConfigError;
            _needDecrypt = needDecrypt;
            _parentFolder = parentFolder;
        }

        public void Add(AGameResource resource)
        {
            // A resource already pending or loading is ignored, so a repeated Add doesn't load it
            // twice; a completed one can be added again.
            if (_pending.Contains(resource) || _loading.Contains(resource))
                return;
            // Reset before Next so that onReady fires again when this batch drains.
            IsFinished = false;
            _pending.Add(resource);
            Next();
        }

        public void Finished()
        {
            IsFinished = true;
            _onReady();
        }

        private void Next()
        {
            while (_loading.Count < Math.Max(1, maxThread) && _pending.Count > 0)
            {
                AGameResource resource = _pending[0];
                _pending.RemoveAt(0);
                _loading.Add(resource);
                // A null Url marks an update download from BaseURLs; any other Url is resolved by
                // LocalPath.
                bool update = resource.Url == null;
                // The callbacks attach after LoadBinary returns; Loader reports even an immediate
                // failure on a later frame, so Failed still runs.
                Loader.LoadBinary(update ? BaseURLs + "/" + _parentFolder + resource.id : LocalPath(resource.Url))
                    .OnComplete((data, item) => Loaded(resource, update, data))
                    .OnError((error, item) => Failed(resource));
            }
            pendingCount = _pending.Count;
            loadingCount = _loading.Count;
            // Nothing loading means nothing pending either, since the loop would have started it,
            // so this is the drained queue.
            if (_loading.Count == 0 && !IsFinished)
                Finished();
        }

        private static string LocalPath(string url)
        {
            // Absolute URLs and rooted paths pass through unchanged.
            if (url.Contains("://") || Path.IsPathRooted(url))
                return url;
            string cached = GameResource2.LocalUrl + url;
            // A cached copy under LocalUrl wins over StreamingAssets; once an update has written
            // a/b.png there, it loads from the cache.
            return File.Exists(cached) ? "file://" + cached : GameResource2.StreamingAssetsUrl + url;
        }

        private void Loaded(AGameResource resource, bool update, byte[] data)
        {
            _loading.Remove(resource);
            completeCount++;
            // Both byte counters grow only on success; failed attempts add nothing.
            bytesLoaded += data.Length;
            bytesTotal += data.Length;
            if (update)
            {
                // An update download only reaches disk; the resource's status and callbacks are
                // left untouched.
                GRUtils2.WriteFile(data, GameResource2.LocalUrl + resource.id, true);
            }
            else
            {
                bytesRam += data.Length;
                resource.status = GRIStatus.Complete;
                Complete(resource, data);
                // The cache action gets the resource only after its data and callback have been
                // handled.
                _cache(resource);
            }
            // Calling Next frees the slot for a pending load and notices when the queue has
            // drained.
            Next();
        }

        private void Failed(AGameResource resource)
        {
            _loading.Remove(resource);
            int retries;
            // TryGetValue leaves 0 for a resource that hasn't failed before.
            _retries.TryGetValue(resource, out retries);
            if (retries < maxRetry)
            {
                _retries[resource] = retries + 1;
                // A retry goes to the back of pending, behind resources queued earlier.
                _pending.Add(resource);
            }
            else
            {
                resource.status = GRIStatus.Error;
                if (_onLoadConfigError != null)
                    _onLoadConfigError(resource.id);
                // Completing with null still runs waiting callbacks: text gets null, and an image
                // gets its current Texture, which may be null.
                Complete(resource, null);
            }
            Next();
        }

        /// <summary>Keeps the data (none after an error) and calls the waiting onComplete once.</summary>
        private void Complete(AGameResource resource, byte[] data)
        {
            GRText text = resource as GRText;
            if (text != null)
            {
                text.Text = data == null ? null : GRUtils2.DecryptText(data, _needDecrypt);
                Action<string> onText = text.onComplete;
                // Cleared before the call, so each registered callback runs once per load.
                text.onComplete = null;
                if (onText != null)
                    onText(text.Text);
            }
            GRImage image = resource as GRImage;
            if (image != null)
            {
                if (data != null)
                {
                    image.ByteDatas = data;
                    // The cost is the encoded byte length, which GRCacheGroup sums against its
                    // limit.
                    image.RamCost = data.Length;
                    // LoadImage decodes into the existing texture, so anyone already holding the
                    // temporary texture sees the image.
                    image.CreateTempTexture().LoadImage(data);
                }
                Action<UnityEngine.Texture2D> onImage = image.onComplete;
                image.onComplete = null;
                if (onImage != null)
                    onImage(image.Texture);
            }
        }
    }
}
