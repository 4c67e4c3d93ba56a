// Stand-in for the Firebase Unity SDK (Firebase, Firebase.Analytics, Firebase.Messaging; the SDK is not here): dependencies available, analytics calls accepted, no push message ever arrives.
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Firebase
{
    public enum DependencyStatus
    {
        Available,
        UnavailableOther
    }

    public sealed class FirebaseApp
    {
        public static DependencyStatus CheckDependencies()
        {
            // Always Available in this stub, unlike the Firebase SDK, which checks the device and
            // can report an unavailable status.
            return DependencyStatus.Available;
        }

        public static Task FixDependenciesAsync()
        {
            // Done at once and does nothing here; in the Firebase SDK this task tries to fix
            // missing dependencies.
            return Task.CompletedTask;
        }
    }
}

namespace Firebase.Analytics
{
    public sealed class Parameter
    {
        public Parameter(string parameterName, long parameterValue)
        {
        }
    }

    public sealed class FirebaseAnalytics
    {
        public static void SetAnalyticsCollectionEnabled(bool enabled)
        {
        }

        public static void SetCurrentScreen(string screenName, string screenClass)
        {
        }

        public static void LogEvent(string name)
        {
        }

        public static void LogEvent(string name, string parameterName, long parameterValue)
        {
        }

        public static void LogEvent(string name, params Parameter[] parameters)
        {
        }
    }
}

namespace Firebase.Messaging
{
    public sealed class FirebaseNotification
    {
        public string Title { get; }
        public string Body { get; }
    }

    public sealed class FirebaseMessage
    {
        public string MessageId { get; }
        public string Error { get; }
        public string ErrorDescription { get; }
        public bool NotificationOpened { get; }
        public FirebaseNotification Notification { get; }
        public byte[] RawData { get; }
        public IDictionary<string, string> Data { get; }
    }

    public sealed class TokenReceivedEventArgs : EventArgs
    {
        public TokenReceivedEventArgs(string token)
        {
            Token = token;
        }

        public string Token { get; }
    }

    public sealed class MessageReceivedEventArgs : EventArgs
    {
        public MessageReceivedEventArgs(FirebaseMessage message)
        {
            Message = message;
        }

        public FirebaseMessage Message { get; }
    }

    /// <summary>No token or message ever arrives, so the handlers are not kept.</summary>
    public sealed class FirebaseMessaging
    {
        public static event EventHandler<TokenReceivedEventArgs> TokenReceived { add { } remove { } }
        public static event EventHandler<MessageReceivedEventArgs> MessageReceived { add { } remove { } }
    }
}
