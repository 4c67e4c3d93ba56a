/*
 * Sends screen views, events and exception reports to Google Analytics through GoogleAnalyticsV4
 * and to Firebase Analytics, and receives Firebase Messaging tokens and push messages. Exceptions
 * logged before Google Analytics is ready wait in a locked queue. GoogleAnalyticsInitialized
 * flushes that queue, as does StartFirebaseAnalytics if Google Analytics is already ready by then.
 * InitializeFirebase checks Firebase dependencies first and may start analytics later from a task
 * continuation. New push tokens go to the game manager, and the latest push message is kept in
 * LastMessage.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Commons.Logging;
using Firebase;
using Firebase.Analytics;
using Firebase.Messaging;
using UnityEngine.Analytics;

namespace Game.Services
{
    public static class AnalyticsManagerExtensions
    {
        // "Categories" and "Actions" in Firebase/Analytics can only be 24 characters long
        public static string ShortenLabel(this string message, string prefix)
        {
            // The whole label stays within 24 characters, prefix included. With prefix "E_" the
            // body keeps 22 characters, so a 30-character error becomes "E_" plus its first 22.
            int maxBody = 24 - prefix.Length;
            string body = message.Length <= maxBody ? message : message.Substring(0, maxBody);

            return prefix + body;
        }
    }

    public class AnalyticsManager
    {
        /// <summary>
        /// One exception report held in the queue until Google Analytics is ready.
        /// </summary>
        private class ExceptionMessage
        {
            public string message;
            public bool isFatal;

            public ExceptionMessage(string message, bool isFatal)
            {
                this.message = message;
                this.isFatal = isFatal;
            }
        }

        private const string TAG = "Analytics";

        private readonly DebugLogger logger;

        /// <summary>
        /// Starts as unavailable until InitializeFirebase checks it, and may be rewritten later
        /// from the dependency-fix continuation.
        /// </summary>
        private DependencyStatus dependencyStatus = DependencyStatus.UnavailableOther;

        private bool firebaseInitialized;
        private bool googleAnalyticsInitialized;

        /// <summary>
        /// Both queueing and flushing lock on this queue, because a flush can come from the
        /// Firebase start-up continuation as well as from GoogleAnalyticsInitialized.
        /// </summary>
        private Queue<ExceptionMessage> exceptionQueue = new Queue<ExceptionMessage>();

        /// <summary>
        /// Reflects only Google Analytics, not Firebase; exception reports wait on this flag alone.
        /// </summary>
        public bool IsReady => googleAnalyticsInitialized;

        public PushMessage LastMessage { get; private set; }
        public string PushToken { get; private set; }

        public AnalyticsManager(DebugLogger logger)
        {
            this.logger = logger;
        }

        /// <summary>
        /// Called from outside once Google Analytics is set up. It flushes every exception queued
        /// before then, in arrival order.
        /// </summary>
        public void GoogleAnalyticsInitialized()
        {
            googleAnalyticsInitialized = true;

            SendPendingExceptions();
        }

        public void InitializeFirebase()
        {
            dependencyStatus = FirebaseApp.CheckDependencies();

            if (dependencyStatus != DependencyStatus.Available)
            {
                // When dependencies are missing, a fix is tried asynchronously. Analytics start
                // only if the recheck then reports them available; otherwise Firebase stays off
                // and nothing here tries again.
                FirebaseApp.FixDependenciesAsync().ContinueWith(task =>
                {
                    dependencyStatus = FirebaseApp.CheckDependencies();
                    if (dependencyStatus == DependencyStatus.Available)
                    {
                        StartFirebaseAnalytics();
                    }
                });
            }
            else
            {
                StartFirebaseAnalytics();
            }
        }

        private void StartFirebaseAnalytics()
        {
            FirebaseAnalytics.SetAnalyticsCollectionEnabled(true);

            FirebaseMessaging.TokenReceived += OnTokenReceived;
            FirebaseMessaging.MessageReceived += OnMessageReceived;

            firebaseInitialized = true;

            // Flushes only once Google Analytics is ready; until then GoogleAnalyticsInitialized
            // flushes the queue.
            if (IsReady)
            {
                SendPendingExceptions();
            }

            ClearNotificationBadge();
        }

        private void OnTokenReceived(object sender, TokenReceivedEventArgs token)
        {
            // The token is passed straight on, so Services.Current and its GameManager must exist
            // by the time a token arrives.
            PushToken = token.Token;
            Services.Current.GameManager.Parallel.SetPushToken(PushToken);
        }

        private void OnMessageReceived(object sender, MessageReceivedEventArgs e)
        {
            var msg = e.Message;

            // Each push replaces the previous object, so LastMessage holds only the latest one.
            LastMessage = new PushMessage();

            LastMessage.MessageId = msg.MessageId;
            LastMessage.Error = msg.Error;
            LastMessage.ErrorDescription = msg.ErrorDescription;
            LastMessage.NotificationOpened = msg.NotificationOpened;

            // Without a notification payload, Title and Body keep their empty-string defaults.
            if (msg.Notification != null)
            {
                LastMessage.Body = msg.Notification.Body;
                LastMessage.Title = msg.Notification.Title;
            }

            // The raw bytes are decoded as UTF-8, and a null payload becomes an empty string.
            LastMessage.RawData = msg.RawData == null ? string.Empty : System.Text.Encoding.UTF8.GetString(msg.RawData);

            if (msg.Data != null)
            {
                foreach (var entry in msg.Data)
                {
                    LastMessage.Data.Add(entry.Key, entry.Value);
                }
            }

            ClearNotificationBadge();
        }

        private void ClearNotificationBadge()
        {
        }

        public void SetCurrentScreen(string screenName)
        {
            GoogleAnalyticsV4.getInstance().LogScreen(screenName);
            FirebaseAnalytics.SetCurrentScreen(screenName, screenName);
        }

        /// <summary>
        /// Firebase gets one event named category_action, such as "Authentication_FBLoginCancel".
        /// Google Analytics gets category and action separately, with an empty label and value 0.
        /// </summary>
        public void LogEvent(string eventCategory, string eventAction)
        {
            GoogleAnalyticsV4.getInstance().LogEvent(eventCategory, eventAction, string.Empty, 0L);
            FirebaseAnalytics.LogEvent($"{eventCategory}_{eventAction}");
        }

        public void LogEvent(string eventCategory, string eventAction, string eventLabel, long value = 1)
        {
            GoogleAnalyticsV4.getInstance().LogEvent(eventCategory, eventAction, eventLabel, value);

            // In Firebase the label becomes the parameter name and value its value.
            FirebaseAnalytics.LogEvent($"{eventCategory}_{eventAction}", eventLabel, value);
        }

        /// <summary>
        /// Firebase receives one event holding every parameter, while Google Analytics receives one
        /// event per parameter with the key as its label. An empty dictionary sends a Firebase
        /// event with no parameters and nothing to Google Analytics.
        /// </summary>
        public void LogEvent(string eventCategory, string eventAction, IDictionary<string, long> parameters)
        {
            var firebaseParameters = parameters.Select(parameter => new Parameter(parameter.Key, parameter.Value)).ToArray();

            FirebaseAnalytics.LogEvent($"{eventCategory}_{eventAction}", firebaseParameters);

            foreach (KeyValuePair<string, long> parameter in parameters)
            {
                GoogleAnalyticsV4.getInstance().LogEvent(eventCategory, eventAction, parameter.Key, parameter.Value);
            }
        }

        /// <summary>
        /// The prefixes C, B, H and E mark the kind of report, and only LogFatalError reports as
        /// fatal. Without an exception, the text ends in ": ".
        /// </summary>
        public void LogCapturingException(string message, Exception ex = null)
        {
            LogException("C: " + message + ": " + (ex != null ? ex.Message + ex.StackTrace : string.Empty), false);
        }

        public void LogBubblingException(string message, Exception ex = null)
        {
            LogException("B: " + message + ": " + (ex != null ? ex.Message + ex.StackTrace : string.Empty), false);
        }

        public void LogHandledException(string message, Exception ex = null)
        {
            LogException("H: " + message + ": " + (ex != null ? ex.Message + ex.StackTrace : string.Empty), false);
        }

        public void LogFatalError(string message, Exception ex)
        {
            LogException("E: " + message + ": " + (ex != null ? ex.Message + ex.StackTrace : string.Empty), true);
        }

        /// <summary>
        /// Reports go out directly once Google Analytics is ready; before that, they are queued for
        /// SendPendingExceptions.
        /// </summary>
        private void LogException(string message, bool isFatal)
        {
            if (IsReady)
            {
                GoogleAnalyticsV4.getInstance().LogException(message, isFatal);
            }
            else
            {
                lock (exceptionQueue)
                {
                    exceptionQueue.Enqueue(new ExceptionMessage(message, isFatal));
                }
            }
        }

        private void SendPendingExceptions()
        {
            lock (exceptionQueue)
            {
                while (exceptionQueue.Count > 0)
                {
                    var exception = exceptionQueue.Dequeue();

                    GoogleAnalyticsV4.getInstance().LogException(exception.message, exception.isFatal);
                }
            }
        }

        /// <summary>
        /// Custom events go only to Unity Analytics, not to Google Analytics or Firebase.
        /// </summary>
        public void CustomEvent(string customEventName)
        {
            Analytics.CustomEvent(customEventName);
        }

        public void CustomEvent(string customEventName, Dictionary<string, object> eventData)
        {
            Analytics.CustomEvent(customEventName, eventData);
        }
    }
}
