// Replaces the CI.HttpClient library's missing part (only its content types were vendored): the
// response handed to a request's callback.
using System;
using System.Linq;
using System.Net;
using System.Net.Http;

namespace CI.HttpClient
{
    /// <summary>
    /// The outcome of one request. A transport failure (no connection, timeout, broken body) has
    /// StatusCode 0 or the status received, Exception set, ReasonPhrase saying what went wrong,
    /// and is never a success.
    /// </summary>
    public class HttpResponseMessage<T>
    {
        public HttpStatusCode StatusCode { get; set; }

        public string ReasonPhrase { get; set; }

        public T Data { get; set; }

        public Exception Exception { get; set; }

        /// <summary>
        /// The request as sent (Method, RequestUri, Headers).
        /// </summary>
        public HttpRequestMessage OriginalRequest { get; set; }

        /// <summary>
        /// The response as received, null when none came; read headers with GetResponseHeader.
        /// </summary>
        public HttpResponseMessage OriginalResponse { get; set; }

        public bool IsSuccessStatusCode
        {
            get { return Exception == null && (int)StatusCode >= 200 && (int)StatusCode <= 299; }
        }
    }

    public static class HttpResponseExtensions
    {
        /// <summary>
        /// A response or content header by name, case-insensitive; several values are joined by
        /// ", ". Null when the header (or the response) is absent.
        /// </summary>
        public static string GetResponseHeader(this HttpResponseMessage response, string name)
        {
            if (response == null)
            {
                return null;
            }
            if (response.Headers.TryGetValues(name, out var values) || response.Content.Headers.TryGetValues(name, out values))
            {
                return string.Join(", ", values);
            }
            return null;
        }
    }
}
