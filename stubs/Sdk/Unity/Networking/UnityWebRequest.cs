// Stand-in for UnityEngine.Networking.UnityWebRequest (the engine is not here): the request goes through System.Net.Http on a background task, and its operation turns done when the answer is in.
using System;
using System.Net.Http;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace UnityEngine.Networking
{
    public class DownloadHandler : IDisposable
    {
        public byte[] data { get; internal set; }
        public string text => data == null ? null : Encoding.UTF8.GetString(data);

        public void Dispose()
        {
        }
    }

    public class UnityWebRequestAsyncOperation : AsyncOperation
    {
        internal UnityWebRequestAsyncOperation(UnityWebRequest webRequest)
        {
            this.webRequest = webRequest;
        }

        public UnityWebRequest webRequest { get; }
    }

    public class UnityWebRequest : IDisposable
    {
        private static readonly HttpClient http = new HttpClient();

        public UnityWebRequest(string url, string method)
        {
            this.url = url;
            this.method = method;
        }

        public static UnityWebRequest Get(string uri)
        {
            return new UnityWebRequest(uri, "GET");
        }

        public string url { get; }
        public string method { get; }
        /// <summary>
        /// A handler is attached to every request in this stub. In Unity, the (url, method)
        /// constructor attaches no download handler, and only Get supplies one.
        /// </summary>
        public DownloadHandler downloadHandler { get; } = new DownloadHandler();
        public bool isDone { get; private set; }
        public bool isNetworkError { get; private set; }
        public bool isHttpError { get; private set; }
        public string error { get; private set; }
        public long responseCode { get; private set; }

        public UnityWebRequestAsyncOperation SendWebRequest()
        {
            var operation = new UnityWebRequestAsyncOperation(this);
            Task.Run(async () =>
            {
                try
                {
                    using (HttpResponseMessage response = await http.SendAsync(new HttpRequestMessage(new HttpMethod(method), url)))
                    {
                        responseCode = (long)response.StatusCode;
                        downloadHandler.data = await response.Content.ReadAsByteArrayAsync();
                        if (!response.IsSuccessStatusCode)
                        {
                            isHttpError = true;
                            error = $"HTTP/1.1 {responseCode} {response.ReasonPhrase}";
                        }
                    }
                }
                catch (Exception e)
                {
                    isNetworkError = true;
                    error = e.Message;
                }
                isDone = true;
                // The results are published before the main thread can see the operation done.
                Interlocked.MemoryBarrier();
                operation.Complete();
            });
            return operation;
        }

        /// <summary>
        /// Frees nothing in this stub, while Unity's Dispose releases the request's native
        /// resources.
        /// </summary>
        public void Dispose()
        {
        }
    }
}
