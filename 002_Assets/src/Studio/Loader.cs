using System;
using UnityEngine.Networking;

namespace Studio
{
    public static class Loader
    {
        public static bool IsInited { get; private set; }

        public static void Init()
        {
            IsInited = true;
        }

        /// <summary>HTTP POST with an empty body; OnComplete gets the response text, OnError the error (connection failure or HTTP error status).</summary>
        public static LoaderItem<string> Post(string url)
        {
            var item = new LoaderItem<string>(url);
            Send(item, () => UnityWebRequest.Post(url, string.Empty), req => req.downloadHandler.text);
            return item;
        }

        /// <summary>HTTP GET; OnComplete gets the response bytes.</summary>
        public static LoaderItem<byte[]> LoadBinary(string url)
        {
            var item = new LoaderItem<byte[]>(url);
            Send(item, () => UnityWebRequest.Get(url), req => req.downloadHandler.data);
            return item;
        }

        static void Send<T>(LoaderItem<T> item, Func<UnityWebRequest> create, Func<UnityWebRequest, T> read)
        {
            if (!IsInited)
                Init();
            UnityWebRequest req;
            UnityWebRequestAsyncOperation op;
            try
            {
                req = create();
                op = req.SendWebRequest();
            }
            catch (Exception e)
            {
                // The callbacks are attached after Post returns: report the failure on the next frame, as a failed request would be.
                string message = e.Message;
                Timer.Async.Call(() => Fail(item, message), 0f);
                return;
            }
            op.completed += operation =>
            {
                if (req.result != UnityWebRequest.Result.Success)
                {
                    string error = req.error;
                    req.Dispose();
                    Fail(item, error);
                    return;
                }
                T content = read(req);
                req.Dispose();
                if (item.onComplete != null)
                    item.onComplete(content, item);
            };
        }

        static void Fail(LoaderItem item, string error)
        {
            DebugX.LogWarning("Loader: " + item.Url + " failed: " + error);
            if (item.onError != null)
                item.onError(error, item);
        }
    }
}
