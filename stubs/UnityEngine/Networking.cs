// Engine stand-in (not Unity): UnityWebRequest and WWW over real HTTP (System.Net.Http). A request
// runs in the background and is polled through isDone, as in Unity; every run and test points it
// at loopback.
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace UnityEngine.Networking
{
    public class DownloadHandler : IDisposable
    {
        internal byte[] m_Data;
        public byte[] data => m_Data;
        public bool isDone { get; internal set; }
        public void Dispose() { }
    }

    public class DownloadHandlerBuffer : DownloadHandler { }

    public class UploadHandler : IDisposable
    {
        internal byte[] m_Data;
        public byte[] data => m_Data;
        public string contentType { get; set; }
        public void Dispose() { }
    }

    public class UploadHandlerRaw : UploadHandler
    {
        public UploadHandlerRaw(byte[] data) { m_Data = data; }
    }

    public class UnityWebRequestAsyncOperation : AsyncOperation
    {
        internal UnityWebRequest m_Request;
        protected override bool IsDoneNow() => m_Request.isDone;
    }

    public class UnityWebRequest : IDisposable
    {
        public enum Result { InProgress = 0, Success = 1, ConnectionError = 2, ProtocolError = 3, DataProcessingError = 4 }

        static readonly HttpClient s_Client = new HttpClient { Timeout = System.Threading.Timeout.InfiniteTimeSpan };
        readonly Dictionary<string, string> m_Headers = new Dictionary<string, string>();
        volatile bool m_Done;
        Task m_Task;
        CancellationTokenSource m_Cancel;

        public UnityWebRequest(string url, string method, DownloadHandler downloadHandler, UploadHandler uploadHandler)
        {
            this.url = url; this.method = method; this.downloadHandler = downloadHandler; this.uploadHandler = uploadHandler;
        }

        public string url { get; set; }
        public string method { get; set; } = "GET";
        public int timeout { get; set; }
        public DownloadHandler downloadHandler { get; set; }
        public UploadHandler uploadHandler { get; set; }
        public bool isDone => m_Done;
        public string error { get; private set; }
        public long responseCode { get; private set; }
        public Result result { get; private set; }
        public bool isNetworkError => result == Result.ConnectionError;
        public bool isHttpError => result == Result.ProtocolError;

        public static UnityWebRequest Get(string uri) => new UnityWebRequest(uri, "GET", new DownloadHandlerBuffer(), null);

        public static UnityWebRequest Put(string uri, byte[] bodyData) => new UnityWebRequest(uri, "PUT", new DownloadHandlerBuffer(), new UploadHandlerRaw(bodyData));

        /// <summary>
        /// Nothing stops a second call from starting another background send on the same request,
        /// unlike Unity, which throws InvalidOperationException when a request is sent again.
        /// </summary>
        public UnityWebRequestAsyncOperation SendWebRequest()
        {
            if (downloadHandler == null) downloadHandler = new DownloadHandlerBuffer();
            m_Cancel = timeout > 0 ? new CancellationTokenSource(TimeSpan.FromSeconds(timeout)) : new CancellationTokenSource();
            m_Task = Task.Run(Send);
            return new UnityWebRequestAsyncOperation { m_Request = this };
        }

        async Task Send()
        {
            try
            {
                using (var msg = new HttpRequestMessage(new HttpMethod(method), url))
                {
                    if (uploadHandler?.data != null)
                    {
                        msg.Content = new ByteArrayContent(uploadHandler.data);
                        if (uploadHandler.contentType != null) msg.Content.Headers.TryAddWithoutValidation("Content-Type", uploadHandler.contentType);
                    }
                    foreach (var h in m_Headers)
                        if (!msg.Headers.TryAddWithoutValidation(h.Key, h.Value)) msg.Content?.Headers.TryAddWithoutValidation(h.Key, h.Value);
                    using (var resp = await s_Client.SendAsync(msg, m_Cancel.Token))
                    {
                        responseCode = (long)resp.StatusCode;
                        downloadHandler.m_Data = await resp.Content.ReadAsByteArrayAsync(m_Cancel.Token);
                        if (resp.IsSuccessStatusCode) result = Result.Success;
                        else { result = Result.ProtocolError; error = "HTTP/1.1 " + responseCode + " " + resp.ReasonPhrase; }
                    }
                }
            }
            catch (OperationCanceledException) { result = Result.ConnectionError; error = "Request timeout"; }
            catch (Exception e) { result = Result.ConnectionError; error = e.InnerException?.Message ?? e.Message; }
            downloadHandler.isDone = true;
            m_Done = true;
        }

        /// <summary>
        /// Does nothing: a send that is still running goes on, and the handlers are not disposed,
        /// unlike Unity, which aborts an unfinished request and by default disposes its handlers.
        /// </summary>
        public void Dispose() { }
    }
}

namespace UnityEngine
{

    /// <summary>The old download class: a request polled as a yield instruction.</summary>
    public class WWW : CustomYieldInstruction, IDisposable
    {
        readonly Networking.UnityWebRequest m_Request;

        public WWW(string url)
        {
            this.url = url;
            m_Request = Networking.UnityWebRequest.Get(url);
            m_Request.SendWebRequest();
        }

        public string url { get; }
        public override bool keepWaiting => !m_Request.isDone;
        public string error => m_Request.isDone ? m_Request.error : null;
        public byte[] bytes => m_Request.downloadHandler.data;

        public Texture2D texture
        {
            get
            {
                var b = bytes;
                if (b == null || b.Length == 0) return null;
                var t = new Texture2D(8, 8);
                t.LoadImage(b);
                return t;
            }
        }

        public void Dispose() => m_Request.Dispose();
    }
}
