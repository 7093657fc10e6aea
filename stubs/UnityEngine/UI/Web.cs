// Stand-in for UnityEngine.Networking.UnityWebRequest: real asynchronous GETs over HttpClient (honours HTTP_PROXY).
using System;
using System.Net;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine.Networking
{
    public class DownloadHandler
    {
        public string text { get; internal set; }
    }

    public class UnityWebRequestAsyncOperation : AsyncOperation
    {
        internal UnityWebRequest m_Request;

        /// <summary>Polled by coroutines on the main thread; the request's outcome is taken over there.</summary>
        public override bool isDone
        {
            get
            {
                if (!m_IsDone && m_Request.Poll())
                    SetDone();
                return m_IsDone;
            }
        }
    }

    public class UnityWebRequest : IDisposable
    {
        readonly string m_Url;
        Task<(string text, string error)> m_Task;
        bool m_Done;

        UnityWebRequest(string url) { m_Url = url; }

        public static UnityWebRequest Get(string uri) { return new UnityWebRequest(uri); }

        public DownloadHandler downloadHandler { get; } = new DownloadHandler();
        public string error { get; private set; }

        public UnityWebRequestAsyncOperation SendWebRequest()
        {
            m_Task = Fetch(m_Url);
            return new UnityWebRequestAsyncOperation { m_Request = this };
        }

        internal bool Poll()
        {
            if (!m_Done && m_Task != null && m_Task.IsCompleted)
            {
                (string text, string err) = m_Task.Result;
                // The HTTP status line becomes the error only for a non-success status; a
                // successful response leaves error null.
                error = err;
                downloadHandler.text = text ?? "";
                m_Done = true;
            }
            return m_Done;
        }

        /// <summary>
        /// Does nothing, whereas Unity releases the request's native resources here.
        /// </summary>
        public void Dispose() { }

        /// <summary>A client for one request, through HTTP_PROXY as it is set at the time of the request.</summary>
        static HttpClient Client()
        {
            HttpClientHandler handler = new HttpClientHandler();
            string proxy = Environment.GetEnvironmentVariable("HTTP_PROXY") ?? Environment.GetEnvironmentVariable("http_proxy");
            handler.UseProxy = !string.IsNullOrEmpty(proxy);
            if (handler.UseProxy)
                handler.Proxy = new WebProxy(proxy, true);
            return new HttpClient(handler);
        }

        static async Task<(string, string)> Fetch(string url)
        {
            try
            {
                using HttpClient client = Client();
                using HttpResponseMessage response = await client.GetAsync(url);
                string body = await response.Content.ReadAsStringAsync();
                return (body, response.IsSuccessStatusCode ? null : "HTTP/1.1 " + (int)response.StatusCode + " " + response.ReasonPhrase);
            }
            catch (Exception e)
            {
                // Any failure is reduced to two fixed error texts, and the body is left empty.
                return (null, e is TaskCanceledException ? "Request timeout" : "Cannot connect to destination host");
            }
        }
    }
}
