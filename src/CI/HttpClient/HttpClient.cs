// Replaces the CI.HttpClient library's missing part (only its content types were vendored): the
// client itself, doing real HTTP through System.Net.Http.
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using CI.HttpClient.Core;

namespace CI.HttpClient
{
    /// <summary>
    /// Sends each request on a worker thread and calls its callback on the engine's main thread
    /// (through the Dispatcher, on a later frame). CustomHeaders, KeepAlive and the timeouts are
    /// read when a request is made, so a header may be added before a call and removed in its
    /// callback.
    /// </summary>
    public class HttpClient
    {
        private static readonly System.Net.Http.HttpClient Transport = new System.Net.Http.HttpClient(
            new SocketsHttpHandler { UseProxy = false, UseCookies = false })
        {
            Timeout = System.Threading.Timeout.InfiniteTimeSpan
        };

        /// <summary>
        /// Headers sent with every request (names are case-insensitive).
        /// </summary>
        public IDictionary<string, string> CustomHeaders { get; } = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);

        /// <summary>
        /// Milliseconds allowed until the response's status and headers arrive (0 or less: no limit).
        /// </summary>
        public int Timeout { get; set; } = 100000;

        /// <summary>
        /// Milliseconds allowed to read the response's body (0 or less: no limit).
        /// </summary>
        public int ReadWriteTimeout { get; set; } = 300000;

        /// <summary>
        /// When false, each request asks the server to close the connection afterwards.
        /// </summary>
        public bool KeepAlive { get; set; } = true;

        public void GetString(Uri uri, Action<HttpResponseMessage<string>> responseCallback)
        {
            Send(HttpAction.Get, uri, null, responseCallback);
        }

        /// <summary>
        /// The body is always read whole into Data, whichever completion option is given.
        /// </summary>
        public void Get(Uri uri, HttpCompletionOption completionOption, Action<HttpResponseMessage<string>> responseCallback)
        {
            Send(HttpAction.Get, uri, null, responseCallback);
        }

        public void Post(Uri uri, IHttpContent content, Action<HttpResponseMessage<string>> responseCallback)
        {
            Send(HttpAction.Post, uri, content, responseCallback);
        }

        public void Post(Uri uri, IHttpContent content, HttpCompletionOption completionOption, Action<HttpResponseMessage<string>> responseCallback)
        {
            Send(HttpAction.Post, uri, content, responseCallback);
        }

        public void Put(Uri uri, IHttpContent content, Action<HttpResponseMessage<string>> responseCallback)
        {
            Send(HttpAction.Put, uri, content, responseCallback);
        }

        public void Delete(Uri uri, Action<HttpResponseMessage<string>> responseCallback)
        {
            Send(HttpAction.Delete, uri, null, responseCallback);
        }

        /// <summary>
        /// Sends one request; call it from the main thread. The callback (may be null) always comes,
        /// on the main thread, with a failed response if the transport failed.
        /// </summary>
        public void Send(HttpAction action, Uri uri, IHttpContent content, Action<HttpResponseMessage<string>> responseCallback)
        {
            var request = new HttpRequestMessage(new HttpMethod(action.ToString().ToUpperInvariant()), uri);
            if (content != null)
            {
                request.Content = ToHttpContent(content);
            }
            request.Headers.ConnectionClose = !KeepAlive;
            foreach (var header in CustomHeaders)
            {
                if (!request.Headers.TryAddWithoutValidation(header.Key, header.Value))
                {
                    request.Content?.Headers.TryAddWithoutValidation(header.Key, header.Value);
                }
            }

            IDispatcher dispatcher = Dispatcher.Instance;
            int timeout = Timeout;
            int readWriteTimeout = ReadWriteTimeout;
            Task.Run(async () =>
            {
                var response = await Receive(request, timeout, readWriteTimeout);
                if (responseCallback != null)
                {
                    dispatcher.Enqueue(() => responseCallback(response));
                }
            });
        }

        private static async Task<HttpResponseMessage<string>> Receive(HttpRequestMessage request, int timeout, int readWriteTimeout)
        {
            var result = new HttpResponseMessage<string> { OriginalRequest = request };
            try
            {
                using (var limit = new CancellationTokenSource(timeout > 0 ? timeout : System.Threading.Timeout.Infinite))
                {
                    result.OriginalResponse = await Transport.SendAsync(request, System.Net.Http.HttpCompletionOption.ResponseHeadersRead, limit.Token);
                }
                result.StatusCode = result.OriginalResponse.StatusCode;
                result.ReasonPhrase = result.OriginalResponse.ReasonPhrase;
                using (var limit = new CancellationTokenSource(readWriteTimeout > 0 ? readWriteTimeout : System.Threading.Timeout.Infinite))
                {
                    result.Data = await result.OriginalResponse.Content.ReadAsStringAsync(limit.Token);
                }
            }
            catch (Exception e)
            {
                result.Exception = e;
                result.ReasonPhrase = e is OperationCanceledException ? "The request timed out" : e.Message;
            }
            return result;
        }

        private static HttpContent ToHttpContent(IHttpContent content)
        {
            HttpContent httpContent = content.ContentReadAction == ContentReadAction.Stream
                ? new System.Net.Http.StreamContent(content.ReadAsStream())
                : new System.Net.Http.ByteArrayContent(content.ReadAsByteArray());
            var contentType = content.GetContentType();
            if (contentType != null)
            {
                httpContent.Headers.TryAddWithoutValidation("Content-Type", contentType);
            }
            return httpContent;
        }
    }
}
