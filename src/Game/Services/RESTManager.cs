using System;
using System.Collections.Generic;

using CI.HttpClient;

using Commons.Logging;

namespace Game.Services
{
    /// <summary>
    /// Sends the game's REST requests one at a time, in the order asked: the next one starts only
    /// after the previous callback has run, so a header added on Client before a call and removed
    /// in its callback applies to that call alone. Every response goes to HandleResponse and then
    /// still to the callback, on the main thread.
    /// </summary>
    public class RESTManager
    {
        private const string TAG = "REST";

        private readonly Queue<Action> waiting = new Queue<Action>();
        private readonly AnalyticsManager analytics;
        private readonly DebugLogger log;
        private bool busy;
        private string baseUri;

        public RESTManager(HttpClient client, Uri baseUri, AnalyticsManager analytics, DebugLogger log)
        {
            Client = client;
            this.analytics = analytics;
            this.log = log;
            ChangeBaseUri(baseUri);
        }

        public HttpClient Client { get; }

        /// <summary>
        /// Sees every response before its callback; its result is not used.
        /// </summary>
        public Func<HttpResponseMessage<string>, bool> HandleResponse { get; set; }

        /// <summary>
        /// Paths are appended to this as strings, so a base path such as /v1 is kept.
        /// </summary>
        public void ChangeBaseUri(Uri uri)
        {
            baseUri = uri.AbsoluteUri.TrimEnd('/');
        }

        public void Get(string path, Action<HttpResponseMessage<string>> callback)
        {
            Request(HttpAction.Get, path, null, callback);
        }

        public void Post(string path, IHttpContent content, Action<HttpResponseMessage<string>> callback)
        {
            Request(HttpAction.Post, path, content, callback);
        }

        /// <summary>
        /// Posts with an empty body.
        /// </summary>
        public void Post(string path, Action<HttpResponseMessage<string>> callback)
        {
            Request(HttpAction.Post, path, null, callback);
        }

        public void Delete(string path, Action<HttpResponseMessage<string>> callback)
        {
            Request(HttpAction.Delete, path, null, callback);
        }

        /// <summary>
        /// Queues the request; MultiRESTManager sends at once instead.
        /// </summary>
        protected virtual void Request(HttpAction action, string path, IHttpContent content, Action<HttpResponseMessage<string>> callback)
        {
            waiting.Enqueue(() => Send(action, path, content, response =>
            {
                try
                {
                    callback?.Invoke(response);
                }
                finally
                {
                    busy = false;
                    SendNext();
                }
            }));
            SendNext();
        }

        private void SendNext()
        {
            if (!busy && waiting.Count > 0)
            {
                busy = true;
                waiting.Dequeue()();
            }
        }

        /// <summary>
        /// The client calls back on the main thread, with a failed response when the transport
        /// failed; the failure is reported to analytics before the handlers see it.
        /// </summary>
        protected void Send(HttpAction action, string path, IHttpContent content, Action<HttpResponseMessage<string>> callback)
        {
            var uri = new Uri(baseUri + path);
            Client.Send(action, uri, content, response =>
            {
                if (response.Exception != null)
                {
                    log.WarnT(TAG, action + " " + uri + ": " + response.ReasonPhrase);
                    analytics.LogBubblingException(action + " " + path, response.Exception);
                }
                try
                {
                    HandleResponse?.Invoke(response);
                }
                finally
                {
                    callback(response);
                }
            });
        }
    }
}
