// Stand-in for UnityEngine.Networking.UnityWebRequest (Unity 2017 API: Send/isError) with DownloadHandlerBuffer, and UnityEngine.WWW:
// a real HTTP request through System.Net.Http; the operation completes on the main thread at the first frame after the reply.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace UnityEngine.Networking
{
    public class DownloadHandler
    {
        public byte[] data { get; internal set; }
        /// <summary>
        /// Always decodes as UTF-8. Unity's DownloadHandler uses the charset named in the
        /// response's Content-Type when there is one.
        /// </summary>
        public string text => data == null ? null : Encoding.UTF8.GetString(data);
    }
    public sealed class DownloadHandlerBuffer : DownloadHandler { }

    public class UnityWebRequestAsyncOperation : AsyncOperation
    {
        public UnityWebRequest webRequest { get; internal set; }
    }

    public class UnityWebRequest : IDisposable
    {
        static readonly HttpClient client = new HttpClient { Timeout = Timeout.InfiniteTimeSpan };
        readonly Dictionary<string, string> requestHeaders = new Dictionary<string, string>();
        Dictionary<string, string> responseHeaders;
        readonly CancellationTokenSource cts = new CancellationTokenSource();
        public string url { get; set; }
        public string method { get; set; } = "GET";
        public int timeout { get; set; }
        public DownloadHandler downloadHandler { get; set; }
        public long responseCode { get; private set; }
        public string error { get; private set; }
        public bool isNetworkError { get; private set; }
        public bool isError => isNetworkError;
        public bool isHttpError => responseCode >= 400;
        public bool isDone { get; private set; }

        public UnityWebRequest(string url, string method) { this.url = url; this.method = method; }
        public static UnityWebRequest Get(string uri) => new UnityWebRequest(uri, "GET") { downloadHandler = new DownloadHandlerBuffer() };
        public void SetRequestHeader(string name, string value) => requestHeaders[name] = value;
        public string GetResponseHeader(string name) =>
            responseHeaders != null && responseHeaders.TryGetValue(name, out string v) ? v : null;

        public UnityWebRequestAsyncOperation Send() => SendWebRequest();
        /// <summary>
        /// A second call starts another request here, whereas Unity throws
        /// InvalidOperationException for a request that was already sent.
        /// </summary>
        public UnityWebRequestAsyncOperation SendWebRequest()
        {
            var op = new UnityWebRequestAsyncOperation { webRequest = this };
            if (timeout > 0) cts.CancelAfter(timeout * 1000);
            Task task = Run();
            Action hook = null;
            hook = () => { if (!task.IsCompleted) return; EngineLoop.frameHooks.Remove(hook); isDone = true; op.Complete(); };
            EngineLoop.frameHooks.Add(hook);
            return op;
        }

        async Task Run()
        {
            try
            {
                var msg = new HttpRequestMessage(new HttpMethod(method), url);
                foreach (var h in requestHeaders) msg.Headers.TryAddWithoutValidation(h.Key, h.Value);
                using (HttpResponseMessage resp = await client.SendAsync(msg, cts.Token))
                {
                    responseCode = (long)resp.StatusCode;
                    responseHeaders = resp.Headers.Concat(resp.Content.Headers).ToDictionary(h => h.Key, h => string.Join(", ", h.Value), StringComparer.OrdinalIgnoreCase);
                    byte[] body = await resp.Content.ReadAsByteArrayAsync(cts.Token);
                    if (downloadHandler != null) downloadHandler.data = body;
                    if (responseCode >= 400) error = "HTTP/1.1 " + responseCode + " " + resp.ReasonPhrase;
                }
            }
            catch (OperationCanceledException) { isNetworkError = true; error = "Request timeout"; }
            catch (Exception e) { isNetworkError = true; error = "Cannot connect to destination host: " + (e.InnerException ?? e).Message; }
        }

        public void Dispose() => cts.Dispose();
    }
}

namespace UnityEngine
{
    public class WWW : CustomYieldInstruction, IDisposable
    {
        readonly Networking.UnityWebRequest request;
        public WWW(string url) { request = Networking.UnityWebRequest.Get(url); request.SendWebRequest(); }
        public bool isDone => request.isDone;
        public override bool keepWaiting => !isDone;
        public string error => !isDone ? null : request.isHttpError ? request.responseCode + " " + request.error.Split(' ', 3).Last() : request.error;
        public byte[] bytes => request.downloadHandler.data ?? new byte[0];
        public string text => Encoding.UTF8.GetString(bytes);
        public Texture2D texture { get { var t = new Texture2D(8, 8); t.LoadImage(bytes); return t; } }
        public void Dispose() => request.Dispose();
    }
}
