/*
 * Wraps the Facebook SDK as a Unity component. On its first Awake it registers itself in
 * Services.Current, survives scene changes and starts SDK initialization. Login asks for read
 * permissions, records status text through HandleResult, calls the caller's callback and logs the
 * outcome to analytics. It also shows a toast on error and moves to the loading scene on success.
 * The logger field reads Services.Current when the component is created, so services must already
 * be set up before any instance exists.
 */
using Commons.Unity.Logging;
using Facebook.Unity;
using System.Collections.Generic;
using UnityEngine;

namespace Game.Services
{
    public class FacebookAPI : MonoBehaviour
    {
        private const string TAG = "FB API";
        private readonly UnityDebugLogger logger = Services.Current.UnityDebugLogger;
        private string status = string.Empty;
        private string lastResponse = string.Empty;

        public FacebookAPI()
        {
        }

        public bool IsInitialized => FB.IsInitialized;
        public bool IsLoggedIn => FB.IsLoggedIn;
        public AccessToken AccessToken => AccessToken.CurrentAccessToken;

        /// <summary>
        /// Only the first instance registers and calls FB.Init. A later instance, such as a copy in
        /// a reloaded scene, leaves the registered one in place.
        /// </summary>
        private void Awake()
        {
            if (Services.Current.FacebookAPI == null)
            {
                DontDestroyOnLoad(gameObject);
                Services.Current.FacebookAPI = this;
                FB.Init(OnInitComplete, OnHideUnity);
            }
        }

        public void RefreshAccessToken()
        {
            FB.Mobile.RefreshCurrentAccessToken(OnAccessTokenRefreshed);
        }

        private void OnAccessTokenRefreshed(IAccessTokenRefreshResult result)
        {
            if (HandleResult(result))
            {
                UpdateLoginStatus();
            }
        }

        public void Login(FacebookDelegate<ILoginResult> callback)
        {
            // The result lambda runs HandleResult through OnLoginComplete before the caller's
            // callback, so Status and LastResponse are already updated when the callback sees the
            // result.
            FB.LogInWithReadPermissions(new List<string>() { "public_profile", "email", "user_friends" }, r =>
            {
                OnLoginComplete(r);
                callback(r);

                // The error text is shortened to fit the analytics label limit, for example "E_"
                // plus its first 22 characters, and shown as a toast for 3 seconds.
                if (r.Error != null)
                {
                    Services.Current.AnalyticsManager.LogEvent(
                        "Authentication",
                        "FBLoginError",
                        r.Error.ShortenLabel("E_"),
                        1);

                    Services.Current.UnityServices.MessageToast.Show(r.Error, 3f);
                }
                else
                {
                    if (r.Cancelled)
                    {
                        Services.Current.AnalyticsManager.LogEvent("Authentication", "FBLoginCancel");
                    }
                    else if (!r.Cancelled && IsLoggedIn)
                    {
                        Services.Current.AnalyticsManager.LogEvent("Authentication", "FBLoginSuccess");
                        Services.Current.SceneManager.ChangeSceneNoBack(Scene.Loading);
                    }
                }
            });
        }

        public void Logout()
        {
            FB.LogOut();
        }

        private void OnInitComplete()
        {
            UpdateLoginStatus();
        }

        private void OnLoginComplete(ILoginResult result)
        {
            if (HandleResult(result))
            {
                UpdateLoginStatus();
            }
        }

        private void UpdateLoginStatus()
        {
        }

        /// <summary>
        /// This is passed to FB.Init as the hide-Unity callback and only records status text.
        /// </summary>
        private void OnHideUnity(bool isGameShown)
        {
            Status = "Success";
            LastResponse = string.Format("Success Response: OnHideUnity Called {0}", isGameShown);
        }

        public string Status
        {
            get
            {
                return this.status;
            }
            set
            {
                this.status = value;
            }
        }

        public string LastResponse
        {
            get
            {
                return this.lastResponse;
            }
            set
            {
                this.lastResponse = value;
            }
        }

        /// <summary>
        /// Checks the error first, then cancellation, then the raw result, so an error wins even
        /// when Cancelled is also set. A null result and an empty one both count as success, and
        /// neither changes Status, which keeps its previous text.
        /// </summary>
        private bool HandleResult(IResult result)
        {
            if (result == null)
            {
                this.LastResponse = "Null Response";

                return true;
            }

            bool success;

            if (!string.IsNullOrEmpty(result.Error))
            {
                success = false;

                this.Status = "Error";
                this.LastResponse = "Error Response:" + result.Error;
            }
            else if (result.Cancelled)
            {
                success = false;

                this.Status = "Cancelled";
                this.LastResponse = "Cancelled Response:" + result.RawResult;
            }
            else if (!string.IsNullOrEmpty(result.RawResult))
            {
                success = true;

                this.Status = "Success";
                this.LastResponse = "Success Response:" + result.RawResult;
            }
            else
            {
                success = true;

                this.LastResponse = "Empty Response";
            }

            return success;
        }
    }
}
