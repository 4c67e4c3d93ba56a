using System;

using CI.HttpClient;

using Commons.Logging;

namespace Game.Services
{
    /// <summary>
    /// A RESTManager whose requests run side by side, each answered as soon as it completes.
    /// </summary>
    public class MultiRESTManager : RESTManager
    {
        public MultiRESTManager(HttpClient client, Uri baseUri, AnalyticsManager analytics, DebugLogger log)
            : base(client, baseUri, analytics, log)
        {
        }

        protected override void Request(HttpAction action, string path, IHttpContent content, Action<HttpResponseMessage<string>> callback)
        {
            Send(action, path, content, response => callback?.Invoke(response));
        }
    }
}
