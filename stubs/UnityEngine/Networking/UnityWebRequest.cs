// Stand-in for UnityEngine.Networking.UnityWebRequest and its handlers: real HTTP through HttpClient, local files by a file:// URL
// or a path; completion is seen on the frame loop.
using System;
using System.IO;
using System.Net.Http;
using System.Text;

namespace UnityEngine.Networking
{
    public class DownloadHandler : IDisposable
    {
        internal byte[] received;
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

    public class UnityWebRequestAsyncOperation : AsyncOperation { }

    public class UnityWebRequest : IDisposable
    {
        /// <summary>
        /// Unity's Result also has DataProcessingError, which this stub neither declares nor
        /// reports.
        /// </summary>
        public enum Result { InProgress, Success, ConnectionError, ProtocolError }

        public const string kHttpVerbGET = "GET";
        public const string kHttpVerbPOST = "POST";

        public UnityWebRequest(string url, string method, DownloadHandler downloadHandler, UploadHandler uploadHandler)
        {
            this.url = url;
            this.method = method;
            this.downloadHandler = downloadHandler;
            this.uploadHandler = uploadHandler;
        }

        readonly string url, method;
        readonly UploadHandler uploadHandler;
        public DownloadHandler downloadHandler { get; private set; }

        public Result result { get; internal set; }
        public string error { get; internal set; }
        public bool isNetworkError { get { return result == Result.ConnectionError; } }
        public bool isHttpError { get { return result == Result.ProtocolError; } }

        static readonly HttpClient client = new HttpClient();
        bool sent;

        /// <summary>Sends the request on another thread; the result and the operation's completion land at the start of a frame.</summary>
        public UnityWebRequestAsyncOperation SendWebRequest()
        {
            if (sent) throw new InvalidOperationException("UnityWebRequest has already been sent.");
            sent = true;
            var op = new UnityWebRequestAsyncOperation();
            var file = url.StartsWith("file://") ? url.Substring(7) : Path.IsPathRooted(url) ? url : null;
            var message = file != null ? null : new HttpRequestMessage(new HttpMethod(method), url);
            if (message != null && uploadHandler != null && uploadHandler.data != null)
            {
                message.Content = new ByteArrayContent(uploadHandler.data);
                message.Content.Headers.TryAddWithoutValidation("Content-Type", uploadHandler.contentType ?? "application/octet-stream");
            }
            System.Threading.Tasks.Task.Run(async () =>
            {
                Result r; string err = null; byte[] body = null;
                try
                {
                    if (file != null)
                    {
                        body = File.ReadAllBytes(file);
                        r = Result.Success;
                    }
                    else using (var response = await client.SendAsync(message))
                    {
                        body = await response.Content.ReadAsByteArrayAsync();
                        r = response.IsSuccessStatusCode ? Result.Success : Result.ProtocolError;
                        if (r != Result.Success) err = "HTTP/1.1 " + (long)response.StatusCode + " " + response.ReasonPhrase;
                    }
                }
                catch (HttpRequestException e) { r = Result.ConnectionError; err = e.Message; }
                catch (IOException) { r = Result.ConnectionError; err = "Cannot connect to destination host"; }
                catch (Exception e) when (e is InvalidOperationException || e is NotSupportedException || e is ArgumentException) { r = Result.ConnectionError; err = e.Message; }
                UnityStandIn.Player.Post(() =>
                {
                    result = r; error = err;
                    if (downloadHandler != null) downloadHandler.received = body;
                    op.Complete();
                });
            });
            return op;
        }

        public void Dispose()
        {
            if (downloadHandler != null) downloadHandler.Dispose();
            if (uploadHandler != null) uploadHandler.Dispose();
        }

        public static UnityWebRequest Get(string uri)
        {
            return new UnityWebRequest(uri, kHttpVerbGET, new DownloadHandlerBuffer(), null);
        }

        /// <summary>Unity URL-escapes the string body, as WWW.EscapeURL does.</summary>
        public static UnityWebRequest Post(string uri, string postData)
        {
            var body = string.IsNullOrEmpty(postData) ? null : Encoding.UTF8.GetBytes(WWW.EscapeURL(postData));
            var upload = body == null ? null : new UploadHandlerRaw(body) { contentType = "application/x-www-form-urlencoded" };
            return new UnityWebRequest(uri, kHttpVerbPOST, new DownloadHandlerBuffer(), upload);
        }
    }
}
