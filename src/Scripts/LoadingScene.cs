/*
 * Drives the startup screen. The splash screens run for a fixed time while, in parallel, a
 * coroutine waits for local data and Facebook, posts player credentials and, on success, loads
 * server data, syncs the tutorial step and fetches any active game or last results. Both paths
 * meet in a polling loop that proceeds only when the server flow has ended and the splash time has
 * passed. ContinueLoading then changes scene or, on failure, shows an update, maintenance or
 * no-connection message and may start another attempt. response, the retry counters and
 * selectionToken are shared by the coroutines, server callbacks and button handlers.
 */
using System;
using System.Collections;
using Game.Localization;
using Game.Model.Client;
using Game.Model.Shared;
using Game.Services;
using JetBrains.Annotations;
using Scripts.Tutorial;
using Scripts.UI;
using UnityEngine;
using UnityEngine.UI;
using Debug = UnityEngine.Debug;

namespace Scripts
{
    public class LoadingScene : MonoBehaviour
    {
        /// <summary>
        /// Services are resolved when the component is constructed, so Services.Current must
        /// already hold them before this scene loads.
        /// </summary>
        private readonly AnalyticsManager analyticsManager = Services.Current.AnalyticsManager;
        private readonly Game.Model.GameModel gameModel = Services.Current.GameModel;
        private readonly GameManager gameManager = Services.Current.GameManager;
        private readonly SceneManager sceneManager = Services.Current.SceneManager;

        public GameObject GarvevanSplash;
        public float GarvevanSplashDuration = 1F;

        public GameObject ClubSplash;
        public float ClubSplashDuration = 1F;

        public GameObject LanguageSelection;
        public GameObject MessageLayout;
        public Text Message;

        public GameObject ReloadButton;
        public Text ReloadButtonText;
        
        public GameObject UpdateButton;
        public Text UpdateButtonText;
        
        public ConflictPopup ConflictPopup;

        public TutorialScript TutorialScript
        {
            get { return Services.Current.UnityServices.TutorialScriptInstance; }
        }

        public Text PlayerIdentifier;
        public Text AppVersion;
        public TextAsset BuildInfo;
        
        /// <summary>
        /// Wait before the next retry after a failed attempt. ResetRetries restores 0.3 s,
        /// ContinueLoading raises it to 3 s after repeated failures, and the conflict handler sets
        /// it to 0.
        /// </summary>
        private float retryDelay = 0.3F;
        
        /// <summary>
        /// Set by ShowSplashScreens after both splash durations; CheckUserStatus does not reach
        /// ContinueLoading before it is true.
        /// </summary>
        private bool splashScreensShown;
        /// <summary>
        /// Number of CheckUserStatus attempts since the last reset; ContinueLoading shows the
        /// no-connection message once it exceeds 2.
        /// </summary>
        private int requestCount;
        /// <summary>
        /// Pending delayed reveal of the reload button in maintenance mode, kept so a newer reveal
        /// can cancel it.
        /// </summary>
        private Coroutine showReloadButton;
        /// <summary>
        /// Last login result. Null means the attempt failed, or a conflict choice still needs a new
        /// request; either way ContinueLoading takes its error branch.
        /// </summary>
        private Online response;
        /// <summary>
        /// Profile chosen in the conflict popup. It is sent with the next credentials and cleared
        /// once a login succeeds.
        /// </summary>
        private string selectionToken = null;
        
        private void Awake()
        {
            Screen.sleepTimeout = SleepTimeout.NeverSleep;

            GarvevanSplash.SetActive(true);
            ClubSplash.SetActive(true);

            LanguageSelection.SetActive(false);
            MessageLayout.SetActive(false);
            ReloadButton.SetActive(false);
            UpdateButton.SetActive(false);
          
            Message.text = LocalizedString.NO_INTERNET.Get();
        }

        private void Start()
        {
            ResetRetries();
            StartCoroutine(ShowSplashScreens());
            
            // A session held on another device blocks the login. No request is sent; the screen
            // waits for the reload button, whose handler clears the flag and starts
            // CheckUserStatus.
            if (!gameManager.UpdateRequired && gameManager.WaitingForSession)
            {
                Message.text = "Already connected on another device";
                ReloadButtonText.text = "RELOAD";
                MessageLayout.SetActive(true);
                ReloadButton.SetActive(true);
                analyticsManager.SetCurrentScreen(Scene.Loading.ToString());
                analyticsManager.LogEvent("Splash", "ShowActiveSession");
            }
            else
            {
                StartCoroutine(CheckUserStatus());
            }
        }

        /// <summary>
        /// Runs alongside CheckUserStatus. Total time is 0.2 s plus both durations, 2.2 s with the
        /// defaults. The bottom info, analytics and splash sound happen between the two splash
        /// waits.
        /// </summary>
        private IEnumerator ShowSplashScreens()
        {
            // Give Unity some time to load other setup stuff
            yield return new WaitForSecondsRealtime(0.2F);

            // Show the splash screens for at least the specified time
            yield return new WaitForSecondsRealtime(GarvevanSplashDuration);
            ShowBottomInfo();
            analyticsManager.SetCurrentScreen(Scene.Loading.ToString());
            analyticsManager.GoogleAnalyticsInitialized();
            
            Services.Current.SoundManager.CheckSettings();
            Services.Current.SoundManager.PlaySFX(Services.Current.GameModel.GameSounds.SplashSceen);

            yield return new WaitForSecondsRealtime(ClubSplashDuration);
            
            splashScreensShown = true;
        }

        /// <summary>
        /// Called on every successful response and before a conflict retry, so the backoff starts
        /// over.
        /// </summary>
        private void ResetRetries()
        {
            requestCount = 0;
            retryDelay = 0.3F;
        }

        /// <summary>
        /// Each run makes one login attempt. On failure ContinueLoading starts a new run with
        /// retryDelay, so the loop ends only on success, a required update or maintenance mode.
        /// </summary>
        private IEnumerator CheckUserStatus(float delay = 0F)
        {
            Services.Current.UnityLogger.WarnT(GetType().Name, "CheckUserStatus");
            ReloadButton.SetActive(false);

            requestCount++;

            if (delay > 0)
                yield return new WaitForSecondsRealtime(delay);

            // Polls every 0.1 s until the game manager reports local data loaded; there is no
            // timeout here.
            while (!gameManager.LocalDataLoaded)
                yield return new WaitForSecondsRealtime(0.1F);

            var fbAPI = Services.Current.FacebookAPI;

            //check if facebook is initialized
            var retryUntil = Time.realtimeSinceStartup + 3f;
            // Facebook gets about 3 seconds at most to initialize; after that the attempt
            // continues without it.
            while (!fbAPI.IsInitialized && Time.realtimeSinceStartup < retryUntil)
            {
                yield return new WaitForSecondsRealtime(0.1F);
            }

            //if facebook is initialized and user is logged in, check expire access token
            var waiting = false;
            // Tokens that expire within the next 20 minutes count as expired: they start a refresh
            // here and are not sent below.
            var earliestExpirationTime = DateTime.UtcNow.AddMinutes(20);
            if (fbAPI.IsInitialized && fbAPI.IsLoggedIn && 
                fbAPI.AccessToken.ExpirationTime <= earliestExpirationTime)
            {
                waiting = true;
                fbAPI.RefreshAccessToken();
            }

            // Nothing in this method clears waiting, so once a refresh has started this loop runs
            // for the full 3 seconds before the token is read again below.
            retryUntil = Time.realtimeSinceStartup + 3f;
            while (waiting && Time.realtimeSinceStartup < retryUntil)
                yield return new WaitForSecondsRealtime(0.2F);

            //build PlayerCredentials
            var appToken = PlayerPrefs.GetString(gameManager.AppTokenLookupKey);
            if (appToken == null)
                appToken = string.Empty;

            // Read after the refresh window, so a refreshed token is used if one arrived. An empty
            // fbToken means the server receives no Facebook login.
            var accessToken = fbAPI.AccessToken;
            var fbToken = string.Empty;
            //if user is logged in and access token exists and is not expired, then send it to server
            if (fbAPI.IsLoggedIn && accessToken != null && 
                accessToken.ExpirationTime > earliestExpirationTime)
                fbToken = accessToken.TokenString;
         
            // Set false by whichever callback ends this attempt. The conflict callback keeps it
            // true until the player picks a profile.
            var awaitingResponse = true;
            // The callbacks that follow handle, in order, a success with an Online result, a
            // conflict carrying both profiles, and an error.
            gameManager.PostOnline(new PlayerCredentials(appToken, SystemInfo.deviceUniqueIdentifier, fbToken, null, null, selectionToken), online =>
                {
                    response = online;
                    // A null result is treated like an error: the wait ends with response null,
                    // and ContinueLoading retries.
                    if (response == null)
                    {
                        awaitingResponse = false;
                        return;   
                    }
                    
                    ResetRetries();
                    gameManager.WaitingForSession = gameManager.MaintenanceMode = false;
                    selectionToken = null;
                    MessageLayout.SetActive(false);

                    // Load the users configuration
                    ShowBottomInfo();
                    // The wait ends only inside these callbacks. It ends at once when the tutorial
                    // is incomplete, after the active game and possibly the last results are
                    // fetched, or on a load error, which also clears response.
                    gameManager.LoadServerData(() =>
                    {
                        NativePluginsManager.UpdateParameters();

                        // Always try to set the TutorialStep to the one reported by the server. 
                        // However, if the client-side TutorialStep differs from the server 
                        // then we need to reset the client side TutorialState to 0.
                        var currentTutorialStep = 0;
                        var currentTutorialState = 0;
                        if (PlayerPrefs.HasKey("TutorialStep"))
                        {
                            currentTutorialStep = PlayerPrefs.GetInt("TutorialStep");
                        }
                        if (PlayerPrefs.HasKey("TutorialState"))
                        {
                            currentTutorialState = PlayerPrefs.GetInt("TutorialState");
                        }
                        
                        // If both are equal, then everything is fine, there is not much to do. 
                        // However, if they differ, then we should reset the local TutorialState to 0.
                        if (currentTutorialStep != online.TutorialStep)
                        {
                            // Example: local step 2 with state 5 and server step 3 stores step 3
                            // with state 0. When the steps are equal, the local state is kept.
                            currentTutorialStep = online.TutorialStep;
                            currentTutorialState = 0;
                        }

                        PlayerPrefs.SetInt("TutorialStep", currentTutorialStep);
                        PlayerPrefs.SetInt("TutorialState", currentTutorialState);
                        PlayerPrefs.Save();
                        
                        // Step 3 or higher marks the tutorial complete, whatever the client's own
                        // tutorial state.
                        if (currentTutorialStep >= 3)
                        {
                            TutorialScript.SetComplete();
                        }

                        // Need the tutorial?
                        if (!TutorialScript.Complete)
                        {
                            awaitingResponse = false;
                        }
                        else
                        {
                            // Only players past the tutorial get post-tutorial services and the
                            // active-game lookup. ContinueLoading later routes on
                            // gameModel.ActiveGame and LastPlayedGameResults.
                            TutorialScript.InitalizePostTutorialServices();

                            // Tutorial done, make the user valid. This is a small cluge because this value can never get
                            // synchronized with the value on the server if the user never launches the tutorial scene.
                            gameModel.Profile.IsNameValid = true;

                            // Is there an active game?
                            gameManager.GetActiveGame(
                                callbackData =>
                                {
                                    var game = callbackData.Data;
                                    // Last results are fetched only when there is no active game,
                                    // the same order in which ContinueLoading checks them.
                                    if (game == null)
                                    {
                                        gameManager.GetLastPlayedGameResults(
                                            results =>
                                            {
                                                awaitingResponse = false;
                                            });
                                    }
                                    else
                                    {
                                        awaitingResponse = false;
                                    }
                                });
                        }
                    }, error =>
                    {
                        // An error while loading server data turns the whole attempt into a
                        // failure, so ContinueLoading retries the login.
                        response = null;
                        awaitingResponse = false;
                    });

                }, resolve =>
                {
                    // On the conflict path retries are reset and retryDelay is set to 0. After a
                    // choice, the null response makes ContinueLoading start CheckUserStatus again
                    // at once, with no no-connection message, carrying the chosen selectionToken.
                    MessageLayout.SetActive(false);
                    ReloadButton.SetActive(false);
                    ResetRetries();
                    retryDelay = 0;

                    response = null;
                    // Keeps the polling loop waiting while the popup is open; each choice sets it
                    // false.
                    awaitingResponse = true;
                    
                    Services.Current.AnalyticsManager.LogEvent("Splash", "ShowConflict");
                    ConflictPopup.Show(resolve, 
                        () => 
                        {
                            ConflictPopup.Hide(); 
                            selectionToken = resolve.LeftProfile.SelectionToken;
                            // Choosing the left profile also logs out of Facebook before the retry
                            // sends its selection token.
                            fbAPI.Logout();
                            Services.Current.UnityLogger.WarnT(GetType().Name, "Selected local: " + selectionToken);
                            Services.Current.AnalyticsManager.LogEvent("Splash", "ConflictChooseLeft");
                            awaitingResponse = false;
                        }, 
                        () =>
                        {
                            ConflictPopup.Hide(); 
                            selectionToken = resolve.RightProfile.SelectionToken;
                            Services.Current.UnityLogger.WarnT(GetType().Name, "Selected remote: " + selectionToken);
                            Services.Current.AnalyticsManager.LogEvent("Splash", "ConflictChooseRight");
                            awaitingResponse = false;
                        });
                    
                }, error =>
                {
                    response = null;
                    awaitingResponse = false;
                });

            // Wait until we got an answer back from the user and try doing it in sync
            while (awaitingResponse || !splashScreensShown)
            {
                // Polls every 0.2 s. Example: a login answered after 1 s still waits for the 2.2 s
                // default splash time, while a slow login extends the splash.
                yield return new WaitForSecondsRealtime(0.2F);
            }
            
            // The stored language index is cast to DisplayLanguage; English is used when none is
            // stored.
            var lang = DisplayLanguage.English;
            if (PlayerPrefs.HasKey("DisplayLanguage"))
            {
                lang = (DisplayLanguage)PlayerPrefs.GetInt("DisplayLanguage");
            }
            Services.Current.LocalizationManager.LoadLanguage(lang);
            
            ContinueLoading();
        }

        private void ContinueLoading()
        {
            // A non-null response means a completed login. Null covers errors, null results and
            // conflict choices waiting for a new request.
            if (response != null)
            {
                Services.Current.UnityLogger.WarnT(GetType().Name, "ContinueLoading 1");
                
                //If tutorial isn't done yet, load the tutorial
                if (!TutorialScript.Complete)
                {
                    TutorialScript.Activate();

                    //So that achievements are set at loading
                    Services.Current.UnityServices.UpdateAchievements();
                }
                else
                {
                    //Otherwise hide tutorial
                    TutorialScript.gameObject.SetActive(false);

                    // Check if we're in the quiz
                    if (gameModel.ActiveGame != null)
                    {
                        // Routing order: an active game opens the quiz without a back entry.
                        // Otherwise stored last results open Results, with Home passed as the
                        // second scene. Otherwise Home opens.
                        sceneManager.ChangeSceneNoBack(Scene.Quiz);
                    }
                    // Check if the results are still valid
                    else if (gameModel.LastPlayedGameResults != null)
                    {
                        sceneManager.ChangeScene(Scene.Results, Scene.Home, false);
                    }
                    else
                    {
                        sceneManager.ChangeSceneNoBack(Scene.Home);
                    }
                }
            }
            else
            {
                Services.Current.UnityLogger.WarnT(GetType().Name, "ContinueLoading 2");
                
                // Failures are handled in priority order. A required update shows the update
                // button and stops retrying. Maintenance shows a delayed reload button and stops
                // retrying. Anything else retries.
                if (gameManager.UpdateRequired)
                {
                    Message.text = LocalizedString.NEW_VERSION_IS_AVAILABLE.Get();
                    UpdateButtonText.text = LocalizedString.UPDATE.Get();
                    MessageLayout.SetActive(true);
                    UpdateButton.SetActive(true);
                    Services.Current.AnalyticsManager.LogEvent("Splash", "ShowUpdate");
                }
                else
                {
                    if (gameManager.MaintenanceMode)
                    {
                        Message.text = "Maintenance mode - please try again later";
                        ReloadButtonText.text = "RELOAD";
                        MessageLayout.SetActive(true);
                        // Cancels an earlier pending reveal so repeated maintenance results do not
                        // stack delayed callbacks. The reveal runs on the UnityServices behaviour,
                        // so it is stopped there too.
                        if (showReloadButton != null)
                        {
                            Services.Current.UnityServices.StopCoroutine(showReloadButton);
                        }

                        showReloadButton = Services.Current.UnityServices.CallWithDelay(5, () =>
                        {
                            ReloadButton.SetActive(true);
                            showReloadButton = null;
                        });
                        
                        Services.Current.AnalyticsManager.LogEvent("Splash", "ShowMaintenance");
                    }
                    else
                    {
                        // Example: the first two failures retry after 0.3 s with no message. From
                        // the third, requestCount is 3, the no-connection message appears, and
                        // retries wait 3 s until a success resets them.
                        if (requestCount > 2)
                        {
                            Message.text = LocalizedString.NO_INTERNET.Get();
                            MessageLayout.SetActive(true);
                            retryDelay = 3.0f;
                            Services.Current.AnalyticsManager.LogEvent("Splash", "ShowError", "NoConnection", 1);
                        }
                        StartCoroutine(CheckUserStatus(retryDelay));
                    }
                }
            }
        }
        
        /// <summary>
        /// Called after the splash and on each successful login. The identifier persists in
        /// PlayerPrefs, so one stored earlier is shown even before this run's login.
        /// </summary>
        private void ShowBottomInfo()
        {
            if (response != null)
            {
                PlayerPrefs.SetString("PlayerIdentifier", response.PlayerIdentifier + "");
            }
            
            AppVersion.text = Application.version + "." + BuildInfo;

            if (PlayerPrefs.HasKey("PlayerIdentifier"))
            {
                PlayerIdentifier.text = PlayerPrefs.GetString("PlayerIdentifier");
            }
        }

        [UsedImplicitly]
        public void OnReloadButtonPressed()
        {
            // Clears the flags that led to the reload button, then starts a fresh attempt;
            // requestCount keeps counting from its current value.
            gameManager.WaitingForSession = false;
            gameManager.MaintenanceMode = false;
            StartCoroutine(CheckUserStatus());
        }

        [UsedImplicitly]
        public void OnUpdateButtonPressed()
        {
            Services.Current.AnalyticsManager.LogEvent("Splash", "UpdatePressed");
            gameManager.OpenURL("market://details?id=eu.garvevan.lfcquiz");
        }

        [UsedImplicitly]
        public void OnEnglishPressed()
        {
            // Both language handlers hide the picker, load the language and rerun ContinueLoading
            // on the current response without a new login.
            LanguageSelection.SetActive(false);
            Services.Current.LocalizationManager.LoadLanguage(DisplayLanguage.English);
            ContinueLoading();
        }

        [UsedImplicitly]
        public void OnTurkishPressed()
        {
            LanguageSelection.SetActive(false);
            Services.Current.LocalizationManager.LoadLanguage(DisplayLanguage.Turkish);
            ContinueLoading();
        }
    }
}
