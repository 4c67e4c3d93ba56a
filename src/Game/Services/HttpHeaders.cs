/*
 * Holds HTTP header names as constants; If-None-Match and ETAG pair up for conditional requests.
 */
namespace Game.Services
{
    public static class HttpHeaders
    {
        public const string IF_NONE_MATCH = "If-None-Match";

        /// <summary>
        /// HTTP header names compare case-insensitively, whatever their casing here.
        /// </summary>
        public const string ETAG = "ETAG";

        public const string ACCEPT_LANGUAGE = "Accept-Language";

        public const string X_AUTHENTICATE = "X-Authenticate";

        public const string X_APP_ID = "X-App-Id";

        public const string X_APP_VERSION = "X-App-Version";
    }
}
