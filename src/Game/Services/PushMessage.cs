/*
 * Holds the fields of one received push message, as filled in by
 * AnalyticsManager.OnMessageReceived. Strings start empty and Data starts as an empty dictionary,
 * so no field begins as null.
 */
using System.Collections.Generic;

namespace Game.Services
{
    public class PushMessage
    {
        public bool NotificationOpened;
        public string MessageId = string.Empty;
        public IDictionary<string, string> Data = new Dictionary<string, string>();
        public string Title = string.Empty;
        public string Body = string.Empty;
        public string RawData = string.Empty;
        public string Error = string.Empty;
        public string ErrorDescription = string.Empty;

        public PushMessage()
        {
        }
    }
}
