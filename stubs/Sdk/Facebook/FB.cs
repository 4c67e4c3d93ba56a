// Stand-in for the Facebook SDK for Unity (Facebook.Unity; the SDK is not here): initialises at once; a login answers
// success as one stand-in user (FACEBOOK_STANDIN_USER, default 100000000000001), whose access token names the user, so
// every install that logs in as that user sends the server the same token. The login is kept in a file under
// persistentDataPath, as the SDK keeps it on the device, until a logout.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using UnityEngine;

namespace Facebook.Unity
{
    public delegate void InitDelegate();

    public delegate void HideUnityDelegate(bool isUnityShown);

    public delegate void FacebookDelegate<T>(T result) where T : IResult;

    public interface IResult
    {
        string Error { get; }
        string RawResult { get; }
        bool Cancelled { get; }
    }

    public interface ILoginResult : IResult
    {
    }

    public interface IAccessTokenRefreshResult : IResult
    {
    }

    public interface IAppLinkResult : IResult
    {
    }

    public class AccessToken
    {
        private static AccessToken current;
        private static string loadedFrom;

        private AccessToken(string tokenString, DateTime expirationTime)
        {
            TokenString = tokenString;
            ExpirationTime = expirationTime;
        }

        private static string FilePath => Path.Combine(Application.persistentDataPath, "facebook-access-token");

        /// <summary>The install's login, null when nobody is logged in; loaded on first use, and again if persistentDataPath has changed.</summary>
        public static AccessToken CurrentAccessToken
        {
            get
            {
                string file = FilePath;
                if (loadedFrom != file)
                {
                    string[] lines = File.Exists(file) ? File.ReadAllLines(file) : null;
                    current = lines == null ? null : new AccessToken(lines[0], DateTime.Parse(lines[1], CultureInfo.InvariantCulture, DateTimeStyles.RoundtripKind));
                    loadedFrom = file;
                }
                return current;
            }
            private set
            {
                current = value;
                loadedFrom = FilePath;
                if (value == null)
                {
                    File.Delete(loadedFrom);
                }
                else
                {
                    File.WriteAllLines(loadedFrom, new[] { value.TokenString, value.ExpirationTime.ToString("o", CultureInfo.InvariantCulture) });
                }
            }
        }

        public string TokenString { get; private set; }
        public DateTime ExpirationTime { get; private set; }

        /// <summary>A new token for the stand-in user, good for 60 days.</summary>
        internal static string Grant()
        {
            string user = Environment.GetEnvironmentVariable("FACEBOOK_STANDIN_USER");
            user = string.IsNullOrEmpty(user) ? "100000000000001" : user;
            CurrentAccessToken = new AccessToken("standin-token-user-" + user, DateTime.UtcNow.AddDays(60));
            return "{\"user_id\":\"" + user + "\",\"access_token\":\"" + current.TokenString + "\",\"expiration_time\":\"" + current.ExpirationTime.ToString("o", CultureInfo.InvariantCulture) + "\"}";
        }

        internal static void Forget()
        {
            CurrentAccessToken = null;
        }
    }

    public sealed class FB
    {
        public static bool IsInitialized { get; private set; }
        public static bool IsLoggedIn => AccessToken.CurrentAccessToken != null;
        public static string AppId => string.Empty;

        public static void Init(InitDelegate onInitComplete = null, HideUnityDelegate onHideUnity = null, string authResponse = null)
        {
            IsInitialized = true;
            onInitComplete?.Invoke();
        }

        /// <summary>Logs in as the stand-in user, who grants every permission asked.</summary>
        public static void LogInWithReadPermissions(IEnumerable<string> permissions = null, FacebookDelegate<ILoginResult> callback = null)
        {
            string granted = AccessToken.Grant();
            callback?.Invoke(new Result(null, false, granted));
        }

        public static void LogOut()
        {
            AccessToken.Forget();
        }

        public static void LogAppEvent(string logEvent, float? valueToSum = null, Dictionary<string, object> parameters = null)
        {
        }

        public static void GetAppLink(FacebookDelegate<IAppLinkResult> callback)
        {
            callback?.Invoke(new Result(null, false, AppLink));
        }

        /// <summary>The stand-in app is never opened from a link.</summary>
        private const string AppLink = "{\"url\":\"\"}";

        public sealed class Mobile
        {
            public static void RefreshCurrentAccessToken(FacebookDelegate<IAccessTokenRefreshResult> callback = null)
            {
                callback?.Invoke(IsLoggedIn ? new Result(null, false, AccessToken.Grant()) : new Result("No access token: nobody is logged in", false, string.Empty));
            }

            public static void FetchDeferredAppLinkData(FacebookDelegate<IAppLinkResult> callback = null)
            {
                callback?.Invoke(new Result(null, false, AppLink));
            }
        }

        private sealed class Result : ILoginResult, IAccessTokenRefreshResult, IAppLinkResult
        {
            public Result(string error, bool cancelled, string rawResult)
            {
                Error = error;
                Cancelled = cancelled;
                RawResult = rawResult;
            }

            public string Error { get; }
            public string RawResult { get; }
            public bool Cancelled { get; }
        }
    }

    public static class AppEventName
    {
        public const string AchievementUnlocked = "fb_mobile_achievement_unlocked";
    }

    public static class AppEventParameterName
    {
        public const string Description = "fb_description";
    }

    /// <summary>Internal in the real SDK; public here because the vendored example code lives in another assembly.</summary>
    public static class Constants
    {
        public static bool IsMobile => false;
    }
}
