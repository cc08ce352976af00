using System;

namespace Studio.Resource2D
{
    public partial class GRQueue
    {
        public string BaseURLs;
        public int maxLoadRam;
        public int maxThread;
        public int maxRetry;
        public int loadingCount { get; private set; }
        public int completeCount { get; private set; }
        public int pendingCount { get; private set; }
        public int bytesLoaded { get; private set; }
        public int bytesTotal { get; private set; }
        public int bytesRam { get; private set; }
        public bool IsFinished { get; private set; }

        private readonly Action<AGameResource> _cache;
        private readonly Action _onReady;
        private readonly Action<string> _onLoadConfigError;
        private readonly bool _needDecrypt;
        private readonly string _parentFolder;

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
            throw new NotImplementedException();
        }

        public void Finished()
        {
            throw new NotImplementedException();
        }
    }
}
