// Stand-in for UnityEngine.Networking.UnityWebRequest and its handlers: real HTTP through HttpClient; completion is seen on the frame loop.
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Text;
using System.Threading;

namespace UnityEngine.Networking
{
    public class DownloadHandler : IDisposable
    {
        internal byte[] received;
        public bool isDone { get; internal set; }
        public byte[] data { get { return received; } }
        public string text { get { return received == null ? null : Encoding.UTF8.GetString(received); } }
        public void Dispose() { received = null; }
    }

    public sealed class DownloadHandlerBuffer : DownloadHandler { }

    public class UploadHandler : IDisposable
    {
        internal byte[] payload;
        public byte[] data { get { return payload; } }
        public string contentType { get; set; }
        public void Dispose() { payload = null; }
    }

    public sealed class UploadHandlerRaw : UploadHandler
    {
        public UploadHandlerRaw(byte[] data) { payload = data; }
    }

    public class UnityWebRequestAsyncOperation : AsyncOperation
    {
        public UnityWebRequest webRequest { get; internal set; }
    }

    public class UnityWebRequest : IDisposable
    {
        public enum Result { InProgress, Success, ConnectionError, ProtocolError, DataProcessingError }

        public const string kHttpVerbGET = "GET";
        public const string kHttpVerbPOST = "POST";

        internal readonly Dictionary<string, string> requestHeaders = new Dictionary<string, string>();

        public UnityWebRequest(string url) { this.url = url; }
        public UnityWebRequest(string url, string method) { this.url = url; this.method = method; }
        public UnityWebRequest(string url, string method, DownloadHandler downloadHandler, UploadHandler uploadHandler)
        {
            this.url = url;
            this.method = method;
            this.downloadHandler = downloadHandler;
            this.uploadHandler = uploadHandler;
        }

        public string url { get; set; }
        public string method { get; set; } = kHttpVerbGET;
        public int timeout { get; set; }
        public bool chunkedTransfer { get; set; }
        public DownloadHandler downloadHandler { get; set; }
        public UploadHandler uploadHandler { get; set; }
        public bool disposeDownloadHandlerOnDispose { get; set; } = true;
        public bool disposeUploadHandlerOnDispose { get; set; } = true;

        public bool isDone { get; internal set; }
        public Result result { get; internal set; }
        public long responseCode { get; internal set; }
        public string error { get; internal set; }
        public float downloadProgress { get; internal set; }
        public float uploadProgress { get; internal set; }
        public bool isNetworkError { get { return result == Result.ConnectionError; } }
        public bool isHttpError { get { return result == Result.ProtocolError; } }

        public void SetRequestHeader(string name, string value) { requestHeaders[name] = value; }
        public string GetRequestHeader(string name)
        {
            string v;
            return requestHeaders.TryGetValue(name, out v) ? v : null;
        }

        static readonly HttpClient client = new HttpClient();
        CancellationTokenSource cancel;

        /// <summary>Sends the request on another thread; the result and the operation's completion land at the start of a frame.</summary>
        public UnityWebRequestAsyncOperation SendWebRequest()
        {
            if (cancel != null) throw new InvalidOperationException("UnityWebRequest has already been sent.");
            var op = new UnityWebRequestAsyncOperation { webRequest = this };
            cancel = new CancellationTokenSource();
            if (timeout > 0) cancel.CancelAfter(TimeSpan.FromSeconds(timeout));
            var message = new HttpRequestMessage(new HttpMethod(method), url);
            if (uploadHandler != null && uploadHandler.data != null)
            {
                message.Content = new ByteArrayContent(uploadHandler.data);
                message.Content.Headers.TryAddWithoutValidation("Content-Type", uploadHandler.contentType ?? "application/octet-stream");
            }
            foreach (var h in requestHeaders)
                if (!message.Headers.TryAddWithoutValidation(h.Key, h.Value) && message.Content != null)
                    message.Content.Headers.TryAddWithoutValidation(h.Key, h.Value);
            var token = cancel.Token;
            System.Threading.Tasks.Task.Run(async () =>
            {
                Result r; string err = null; long code = 0; byte[] body = null;
                try
                {
                    using (var response = await client.SendAsync(message, token))
                    {
                        code = (long)response.StatusCode;
                        body = await response.Content.ReadAsByteArrayAsync(token);
                        r = response.IsSuccessStatusCode ? Result.Success : Result.ProtocolError;
                        if (r != Result.Success) err = "HTTP/1.1 " + code + " " + response.ReasonPhrase;
                    }
                }
                catch (OperationCanceledException) { r = Result.ConnectionError; err = timeout > 0 && !aborted ? "Request timeout" : "Request aborted"; }
                catch (HttpRequestException e) { r = Result.ConnectionError; err = e.Message; }
                catch (Exception e) when (e is InvalidOperationException || e is NotSupportedException || e is ArgumentException) { r = Result.ConnectionError; err = e.Message; }
                UnityStandIn.Player.Post(() =>
                {
                    result = r; error = err; responseCode = code;
                    if (downloadHandler != null) { downloadHandler.received = body; downloadHandler.isDone = true; }
                    downloadProgress = uploadProgress = 1f;
                    isDone = true;
                    op.Complete();
                });
            });
            return op;
        }

        bool aborted;
        public void Abort()
        {
            aborted = true;
            if (cancel != null) cancel.Cancel();
        }

        public void Dispose()
        {
            if (disposeDownloadHandlerOnDispose && downloadHandler != null) downloadHandler.Dispose();
            if (disposeUploadHandlerOnDispose && uploadHandler != null) uploadHandler.Dispose();
        }

        public static UnityWebRequest Get(string uri)
        {
            return new UnityWebRequest(uri, kHttpVerbGET, new DownloadHandlerBuffer(), null);
        }

        /// <summary>Unity URL-escapes the string body, as WWW.EscapeURL does.</summary>
        public static UnityWebRequest Post(string uri, string postData)
        {
            var body = string.IsNullOrEmpty(postData) ? null : Encoding.UTF8.GetBytes(WWW.EscapeURL(postData));
            return Post(uri, body, "application/x-www-form-urlencoded");
        }

        public static UnityWebRequest Post(string uri, WWWForm formData)
        {
            return Post(uri, formData == null ? null : formData.data, "application/x-www-form-urlencoded");
        }

        public static UnityWebRequest Post(string uri, Dictionary<string, string> formFields)
        {
            var form = new WWWForm();
            if (formFields != null) foreach (var f in formFields) form.AddField(f.Key, f.Value);
            return Post(uri, form);
        }

        static UnityWebRequest Post(string uri, byte[] body, string contentType)
        {
            var upload = body == null || body.Length == 0 ? null : new UploadHandlerRaw(body) { contentType = contentType };
            return new UnityWebRequest(uri, kHttpVerbPOST, new DownloadHandlerBuffer(), upload);
        }

        public static string EscapeURL(string s) { return WWW.EscapeURL(s); }
    }
}
