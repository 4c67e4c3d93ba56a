// Stand-in for UnityEngine.WWW (the engine is not here): GETs through System.Net.Http, loopback addresses only; any other host
// answers with an error, as an offline device would.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine
{
    public class WWW : CustomYieldInstruction, IDisposable
    {
        private static readonly HttpClient client = new HttpClient();
        private readonly Task task;
        private byte[] bytes = new byte[0];

        public WWW(string url)
        {
            this.url = url;
            task = Fetch(url);
        }

        public string url { get; }

        public string error { get; private set; }

        public Dictionary<string, string> responseHeaders { get; } = new Dictionary<string, string>();

        public bool isDone => task.IsCompleted;

        public override bool keepWaiting => !isDone;

        public Texture2D texture
        {
            get
            {
                return new Texture2D(2, 2) { Data = bytes };
            }
        }

        private async Task Fetch(string address)
        {
            try
            {
                if (!Uri.TryCreate(address, UriKind.Absolute, out Uri uri) || !IsLoopback(uri))
                {
                    error = "Cannot resolve destination host";
                    return;
                }
                using HttpResponseMessage response = await client.GetAsync(uri).ConfigureAwait(false);
                bytes = await response.Content.ReadAsByteArrayAsync().ConfigureAwait(false);
                foreach (var header in response.Headers.Concat(response.Content.Headers))
                {
                    responseHeaders[header.Key] = string.Join(", ", header.Value);
                }
                if (!response.IsSuccessStatusCode)
                {
                    error = (int)response.StatusCode + " " + response.ReasonPhrase;
                }
            }
            catch (Exception e)
            {
                error = e.Message;
            }
        }

        private static bool IsLoopback(Uri uri)
        {
            return uri.IsLoopback || (IPAddress.TryParse(uri.Host, out IPAddress ip) && IPAddress.IsLoopback(ip));
        }

        /// <summary>
        /// Empty, so a running request goes on; Unity's aborts it.
        /// </summary>
        public void Dispose()
        {
        }
    }
}
