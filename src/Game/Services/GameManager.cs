/*
 * Client-side link between the game and its REST backend. Most public methods send one request
 * through the RESTManager, decode the JSON body with JsonUtility, write the result into the shared
 * GameModel and then report back through caller-supplied callbacks chosen by HTTP status.
 * LoadServerData runs server time, state, cards, shop and competitions as a strict sequence and
 * stops at the first error. Status codes 412, 423 and 503 are intercepted by HandleResponse, which
 * sets a flag and forces the Loading scene. Many reward paths refresh state with GetState before
 * notifying callers and opening the pack-opening scene, and several calls answer from the tutorial
 * while it overrides state.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.Networking;

using Commons;
using Commons.Logging;
using Commons.Unity;
using CI.HttpClient;
using VoxelBusters.NativePlugins;

using Game.Model;
using Game.Model.Client;
using Game.Model.Shared;

using Scripts.Tutorial;
using static Scripts.UnityServices;

using Game.Mocks;
using Game.Localization;
using Game.Settings;

namespace Game.Services
{
    /// <summary>
    /// One instance owns a RESTManager and the GameModel it updates. An optional second instance,
    /// Parallel, shares the same model and services but sends through a MultiRESTManager. Its
    /// status handling is routed back to this instance, so UpdateRequired, WaitingForSession and
    /// MaintenanceMode are set in one place.
    /// </summary>
    public sealed class GameManager
    {
        private const string TAG = "GameManager";

        private readonly NotificationManager notificationManager;
        private readonly AnalyticsManager analyticsManager;

        private readonly DebugLogger Log;

        private readonly RESTManager rest;

        private GameModel gameModel;

        public string LastReceipt;

        /// <summary>
        /// Local UTC time at which the last /time request was sent. GetServerTime stamps it before
        /// the request and resets it to MinValue once a successful reply has been processed, so
        /// MinValue means no measurement is pending.
        /// </summary>
        public DateTime timeMessageDateTime = DateTime.MinValue;

		/// <summary>
		/// Constructor with no parallel channel. It is also the one used to build Parallel, which
		/// keeps that instance from creating a Parallel of its own.
		/// </summary>
		public GameManager ( GameModel model, RESTManager restManager, NotificationManager notifications, AnalyticsManager analytics, DebugLogger logger )
            : this(model, restManager, null, notifications, analytics, logger)
        {
        }

		public GameManager ( GameModel model, RESTManager restManager, MultiRESTManager parallelRestManager, NotificationManager notifications, AnalyticsManager analytics, DebugLogger logger )
        {
            this.gameModel = model;
            this.rest = restManager;
            // Hooks HandleResponse into this REST manager, so the update, session-lock and
            // maintenance statuses are recognized on requests it sends.
            this.rest.HandleResponse = this.HandleResponse;
            this.notificationManager = notifications;
            this.analyticsManager = analytics;
            this.Log = logger;

            if ( parallelRestManager != null )
            {
                this.Parallel = new GameManager ( model, parallelRestManager, notifications, analytics, logger );
                // Overwrites the handler that the nested constructor installed. Status flags
                // raised by parallel requests therefore land on this instance rather than on
                // Parallel, leaving a single place for the Loading-scene decision.
                this.Parallel.rest.HandleResponse = this.HandleResponse;
            }
        }


        /// <summary>
        /// Current tutorial script, or null. Methods below check OverridesState on it to answer
        /// from the tutorial instead of the server, while ConfirmNewSeasonPopupSeenByPlayer only
        /// checks that it is non-null.
        /// </summary>
        private TutorialScript tutorial
        {
            get
            {
                return TutorialScript.Current;
            }
        }

        public GameManager Parallel { get; private set; }

        /// <summary>
        /// Assigned from outside through the internal setter. OnGameDataLoaded and GetState both
        /// dereference it, so it has to be assigned before either of them runs.
        /// </summary>
        public ServerDouble ServerDouble { get; internal set; }

        /// <summary>
        /// Local clock minus server clock, as measured by GetServerTime. It stays zero until the
        /// first successful measurement.
        /// </summary>
        public TimeSpan ServerTimeOffset { get; private set; }

        /// <summary>
        /// Estimated server time. With an offset of 50 ms, a local UtcNow of 12:00:00.200 gives
        /// 12:00:00.150.
        /// </summary>
        public DateTime ServerTimeNow
        {
            get
            {
                var now = DateTime.UtcNow;
                return now.Subtract ( this.ServerTimeOffset );
            }
        }

        /// <summary>
        /// Set once OnGameDataLoaded finishes; nothing in this class resets it.
        /// </summary>
        public bool LocalDataLoaded { get; private set; }

        /// <summary>
        /// Set only at the end of LoadServerData's chain, after competitions come back either fresh
        /// or not modified.
        /// </summary>
        public bool ServerDataLoaded { get; private set; }

        public int NewPackSlotIndex { get; set; }

        public readonly IDictionary<string, Texture> TextureCache = new Dictionary<string, Texture>();

        public LeagueId? PreviousLeagueId { get; set; }

        public LeagueId? PreviousMaxLeagueId { get; set; }

        /// <summary>
        /// Raised from UpdateCardProgress after a bought card's progress changes; a null value
        /// means no listener is attached.
        /// </summary>
        public Action<Card> OnCardChanged { get; set; }

        /// <summary>
        /// Raised after each successful /shop fetch, including the scheduled background refreshes.
        /// </summary>
        public Action<AvailableOffers> OnShopRefreshed { get; set; }

        /// <summary>
        /// Set to true by HandleResponse on a 412 reply; this class never clears it, and its setter
        /// is private.
        /// </summary>
        public bool UpdateRequired { get; private set; }

        /// <summary>
        /// Set by HandleResponse on a 503 reply; unlike UpdateRequired, it has a public setter.
        /// </summary>
        public bool MaintenanceMode { get; set; }

        /// <summary>
        /// Set by HandleResponse on a 423 reply; it has a public setter as well.
        /// </summary>
        public bool WaitingForSession { get; set; }

        /// <summary>
        /// Key under which PostOnline persists the authentication token in PlayerPrefs.
        /// </summary>
        public string AppTokenLookupKey
        {
            get { return PlayerPreferences.AppToken; }
        }

        /// <summary>
        /// Handle of the pending periodic shop refresh. GetShopFromServer cancels it and replaces
        /// it on every call, so only the latest schedule remains.
        /// </summary>
        private ScheduledAction getShopFromServerAction = null;

        public void OpenURL ( string url )
        {
            Application.OpenURL ( url );
        }

        /// <summary>
        /// Applies static game data to both the live model and ServerDouble. It then adds fixed
        /// app-id, app-version and accept-language headers to the shared HTTP client, so later
        /// requests through that client carry them.
        /// </summary>
        public void OnGameDataLoaded ( GameData data )
        {
            this.gameModel.SetGameData ( data );
            this.ServerDouble.OnGameDataLoaded ( data );

            var version = Application.version;
            version = $"Android {version}";
            this.rest.Client.CustomHeaders.Add ( HttpHeaders.X_APP_ID, "com.example.app" );
            this.rest.Client.CustomHeaders.Add ( HttpHeaders.X_APP_VERSION, version );
            this.rest.Client.CustomHeaders.Add ( HttpHeaders.ACCEPT_LANGUAGE, "en" );
            // The frame-rate cap is applied here, so it takes effect only once game data has
            // loaded.
            Application.targetFrameRate = AppConfig.TargetFps;

            this.LocalDataLoaded = true;
        }

        /// <summary>
        /// Resets local caches, then loads server data as a strict chain: time, state, player
        /// header, cards, shop and competitions. Each step starts only from the previous step's
        /// success callback. The first failing step calls error with its reason, and nothing after
        /// it runs. success is called once, after competitions load or come back not modified.
        /// </summary>
        public void LoadServerData ( Action success, Action<string> error )
        {
            // Seeds fixed pack info for the common, rare and epic pack types before any request is
            // made. AddOrUpdate replaces any entries left from an earlier load.
            this.gameModel.PackInfo.AddOrUpdate ( PackType.Common, new PackInfo ( PackType.Common, 80, 120, 1, 2, 50, 0, 1, 1, 1 ) );
            this.gameModel.PackInfo.AddOrUpdate ( PackType.Rare, new PackInfo ( PackType.Rare, 200, 500, 1, 3, 100, 1, 5, 1, 3 ) );
            this.gameModel.PackInfo.AddOrUpdate ( PackType.Epic, new PackInfo ( PackType.Epic, 500, 1200, 2, 4, 300, 3, 10, 2, 5 ) );

            // Competitions and leaderboards are invalidated and card progress is reset before the
            // chain repopulates them from the server.
            this.gameModel.Competitions.Invalidate ();
            this.gameModel.Leaderboards.Invalidate ();
            this.gameModel.Cards.ResetCardProgress ();

            // Server time comes first, so that ServerTimeOffset is set before GetState schedules
            // pack-slot notifications from ServerTimeNow.
            this.GetServerTime (
                () =>
                {
                    this.GetState (
                        () =>
                        {
                            // The header is refreshed right after state arrives, because GetState
                            // has just written the new profile and currency into the model.
                            Services.Current.UnityServices.Header.UpdatePlayerInfo ();
                            this.GetCards (
                                () =>
                                {
                                    this.GetShopFromServer (
                                        shopSpec =>
                                        {
                                            // The fresh and not-modified callbacks both finish the
                                            // load the same way; only the error path differs.
                                            this.GetCompetitions (
                                                competitions =>
                                                {
                                                    this.ServerDataLoaded = true;
                                                    success ();
                                                },
                                                competitions =>
                                                {
                                                    this.ServerDataLoaded = true;
                                                    success ();
                                                },
                                                error );
                                        },
                                        error );
                                },
                                error );
                        },
                        error );
                },
                error );
        }

        /// <summary>
        /// Global status filter. For 412, 423 and 503 it sets the matching flag and, the first time
        /// only, switches to the Loading scene without a back entry. It returns true for these
        /// three codes and false for all others. A repeat reply with the same code returns true
        /// without changing the scene again, as long as the flag is still set.
        /// </summary>
        public bool HandleResponse ( HttpResponseMessage<string> response )
        {
            switch ( (int)response.StatusCode )
            {
                case 412: // 412 Precondition Failed - invalid platform/version
                    if ( !this.UpdateRequired )
                    {
                        this.UpdateRequired = true;

                        // force return to Loading scene
                        var sceneManager = Services.Current.SceneManager;
                        // Skipped when the Loading scene is already current, so the scene is not
                        // loaded over itself.
                        if ( sceneManager.CurrentScene != Scene.Loading )
                            sceneManager.ChangeSceneNoBack ( Scene.Loading );
                    }
                    return true;

                case 423: // 423 Locked - waiting for an active game to complete
                    if ( !this.WaitingForSession )
                    {
                        this.WaitingForSession = true;

                        // force return to Loading scene
                        var sceneManager = Services.Current.SceneManager;
                        if ( sceneManager.CurrentScene != Scene.Loading )
                            sceneManager.ChangeSceneNoBack ( Scene.Loading );
                    }
                    return true;

                case 503: // 503 - Maintenance Mode
                    if ( !this.MaintenanceMode )
                    {
                        this.MaintenanceMode = true;

                        // force return to Loading scene
                        var sceneManager = Services.Current.SceneManager;
                        if ( sceneManager.CurrentScene != Scene.Loading )
                            sceneManager.ChangeSceneNoBack ( Scene.Loading );
                    }
                    return true;

                default:
                    return false;
            }
        }

        /// <summary>
        /// Coroutine that probes one URI with UnityWebRequest. It yields until the GET completes,
        /// appends an OK or error line to wwwReport and records the URI. When the recorded count
        /// equals count, the whole report is sent through LogHandledException.
        /// </summary>
        public IEnumerator RequestWWW ( Uri uri, int count )
        {

            using ( UnityWebRequest www = UnityWebRequest.Get ( uri.AbsoluteUri ) )
            {
                yield return www.SendWebRequest ();
                string message = string.Empty;
                // Only network-level failures take this branch; a reply with an HTTP error status
                // still produces an OK line.
                if ( www.isNetworkError )
                {
                    message = "ERR2 - " + uri + " ex: " + www.error;
                }
                else
                {
                    message = "OK2 - " + uri + " contents: " + www.downloadHandler.text.SafeSubstring ( 0, 20 );
                    message = "OK2 - " + uri;
                }
                this.wwwReport.AppendLine ( message );
                // checkedUris and wwwReport are never cleared, so after the first full round the count
                // check no longer matches exactly and later rounds add to the same report.
                checkedUris.Add ( uri );
                if ( this.checkedUris.Count == count )
                {
                    this.analyticsManager.LogHandledException ( this.wwwReport.ToString (), null );
                }
            }
        }

        /// <summary>
        /// Shared by all RequestWWW coroutines, which append to it in the order they complete.
        /// </summary>
        private StringBuilder wwwReport = new StringBuilder ();

        private List<Uri> checkedUris = new List<Uri> ();

        /// <summary>
        /// Diagnostic probe. For each URI it sends a GET through the REST client and also starts a
        /// UnityWebRequest coroutine. Each REST reply adds a line with the host and its resolved IP
        /// addresses. When the number of replies equals the URI count, the collected text is logged
        /// as a handled exception.
        /// </summary>
        public void CheckServer ()
        {
            List<Uri> uris = new List<Uri> ();

            List<string> responses = new List<string> ();

            StringBuilder sb = new StringBuilder ();
            foreach ( var uri in uris )
            {
                this.rest.Client.GetString ( uri, r => {
                    var message = string.Empty;
                    var request = r.OriginalRequest;
                    var resolved = string.Join ( ", ", request.RequestUri.ResolveIPs ().Select ( address => address.ToString () ).ToArray () );
                    // A 304 is reported as OK even if an exception is attached; any other status
                    // is reported as an error only when an exception is present.
                    if ( (int)r.StatusCode != 304 && r.Exception != null )
                        message = "ERR - " + request.Method + " " + request.RequestUri.DnsSafeHost + ", resolved to " + resolved + " status: " + r.StatusCode + " ex: " + r.Exception.Message;
                    else
                        message = "OK - " + request.Method + " " + request.RequestUri.DnsSafeHost + ", resolved to " + resolved;
                    sb.AppendLine ( message );
                    responses.Add ( message );
                    if ( uris.Count == responses.Count )
                    {
                        this.analyticsManager.LogHandledException ( sb.ToString (), null );
                    }
                } );
                // The coroutine runs on the shared MonoBehaviour singleton, because StartCoroutine
                // is a MonoBehaviour method and this class is not a MonoBehaviour.
                Commons.Unity.MonoBehaviourSingleton.Instance.StartCoroutine ( RequestWWW ( uri, uris.Count ) );
            }
        }

        /// <summary>
        /// Fire-and-forget: the reply is ignored whatever its status.
        /// </summary>
        public void PostLogMessage ( string message )
        {
            this.rest.Post ( "/debuglog", new StringContent ( message ), r =>
            {
            } );
        }

        /// <summary>
        /// Registers the player's credentials. Status 209 carries a ConflictResolution for resolve.
        /// Status 200 yields the session: its app token becomes the X_AUTHENTICATE header on this
        /// client and is persisted under AppTokenLookupKey, and its leagues replace the model's.
        /// Any other status calls error with the reason phrase.
        /// </summary>
        public void PostOnline ( PlayerCredentials credentials, Action<Online> success, Action<ConflictResolution> resolve, Action<string> error )
        {
            var data = JsonUtility.ToJson ( credentials );
            this.rest.Post ( "/online", new StringContent ( data ), r => {
                if ( (int)r.StatusCode == 209 )
                {
                    var resolution = JsonUtility.FromJson<ConflictResolution> ( r.Data );
                    resolve ( resolution );
                }
                else if ( (int)r.StatusCode == 200 ) //200 OK
                {
                    var online = JsonUtility.FromJson<Online> ( r.Data );
                    this.rest.Client.CustomHeaders.AddOrUpdate ( HttpHeaders.X_AUTHENTICATE, online.AppToken );
                    PlayerPrefs.SetString ( AppTokenLookupKey, online.AppToken );
                    this.gameModel.LeaguesCollection = online.Leagues;
                    success ( online );
                }
                else
                {
                    error ( r.ReasonPhrase );
                }
            } );
        }

        /// <summary>
        /// Sends the push token. The reply is not passed to any caller, and the 200 case does
        /// nothing.
        /// </summary>
        public void SetPushToken ( string pushToken )
        {
            this.rest.Post ( "/push-token", new StringContent ( pushToken ), r => {
                switch ( (int)r.StatusCode )
                {
                    case 200: // 200 OK
                              // Done
                        break;
                }
            } );
        }

        /// <summary>
        /// Measures the clock offset with one round trip. The send time is stamped, and on reply
        /// the local midpoint between send and receive is taken as the moment the server read its
        /// clock. Example: sent at 10.000 s, received at 10.400 s, so the midpoint is 10.200 s. If
        /// the server reported 10.150 s, the offset is 50 ms and ServerTimeNow is UtcNow minus 50
        /// ms.
        /// </summary>
        public void GetServerTime ( Action success, Action<string> error )
        {
            this.timeMessageDateTime = DateTime.UtcNow;
            this.rest.Get ( "/time", r => {
                // The stamp check rejects a reply that arrives after an earlier reply has already
                // reset the stamp. Such a reply goes to error with the reason phrase, as does any
                // non-success status.
                if ( r.IsSuccessStatusCode && this.timeMessageDateTime > DateTime.MinValue )
                {
                    try
                    {
                        var now = DateTime.UtcNow;
                        // Halving the round trip treats both legs as taking equal time. The
                        // estimate is then off by at most half the round trip.
                        var ticks = this.timeMessageDateTime.Ticks + ( now - this.timeMessageDateTime ).Ticks / 2;
                        // The body must be a bare integer of Unix milliseconds; long.Parse throws
                        // on anything else, which lands in the catch below.
                        var serverTime = UnixEpoch.ToDateTimeFromMilliseconds ( long.Parse ( r.Data ) );
                        this.ServerTimeOffset = TimeSpan.FromTicks ( ticks - serverTime.Ticks );
                        success ();
                    }
                    catch ( Exception ex )
                    {
                        this.analyticsManager.LogHandledException ( "Could not parse server time", ex );
                        error ( "Could not parse server time" );
                    }
                    finally
                    {
                        // The reset is in finally, so both a parsed reply and a failed parse leave
                        // no measurement pending.
                        this.timeMessageDateTime = DateTime.MinValue;
                    }
                }
                else
                {
                    error ( r.ReasonPhrase );
                }
            } );
        }

        /// <summary>
        /// Passes the raw response to the caller, which must interpret the status itself;
        /// ChangeNickname below works the same way.
        /// </summary>
        public void CheckNickname ( string nickname, Action<HttpResponseMessage<string>> response )
        {
            this.rest.Post ( "/player/check-nickname", new StringContent ( nickname ), response );
        }

        public void ChangeNickname ( string nickname, Action<HttpResponseMessage<string>> response )
        {
            this.rest.Post ( "/player/change-nickname", new StringContent ( nickname ), response );
        }

        /// <summary>
        /// Requests /player/self through the same path used for any other player id.
        /// </summary>
        public void GetLocalPlayerInfo ( Action<PlayerProfile_Full> callback )
        {
            this.GetRemotePlayerInfo ( "self", callback );
        }

        /// <summary>
        /// Callers receive null for every status other than 200.
        /// </summary>
        public void GetRemotePlayerInfo ( string playerId, Action<PlayerProfile_Full> callback )
        {
            this.rest.Get ( "/player/" + playerId, r => {
                if ( (int)r.StatusCode == 200 )
                {
                    var info = JsonUtility.FromJson<PlayerProfile_Full> ( r.Data );
                    callback ( info );
                }
                else
                {
                    callback ( null );
                }
            } );
        }

        /// <summary>
        /// Loads the full player state and spreads it across the model: currency, profile, season,
        /// the free, daily and four numbered pack slots, mentors and powerups. It mirrors the
        /// numbered slots into ServerDouble and rebuilds pack-slot notifications. When the profile
        /// level rose, it runs OnLevelUp before calling success. Non-200 replies call error.
        /// </summary>
        public void GetState ( Action success, Action<string> error )
        {
            this.rest.Get ( "/state", r =>
            {
                switch ( (int)r.StatusCode )
                {
                    case 200: // 200 OK
                              // Process
                        var state = JsonUtility.FromJson<State> ( r.Data );

                        // Compared before Profile.Update overwrites the level. A stored level of 0
                        // means no state has been loaded yet, so the first load never counts as a
                        // level up. Example: stored 4 and new 5 gives true; stored 0 and new 5
                        // gives false.
                        var levelUp = this.gameModel.Profile.Level > 0 && this.gameModel.Profile.Level < state.Profile.Level;

                        this.UpdateCurrency ( state.Currency );
                        this.gameModel.Profile.Update ( state.Profile );

                        this.gameModel.UnlockCostPerHour = state.UnlockCostPerHour;
                        this.gameModel.PackRewards = state.PackRewards;
                        this.gameModel.SeasonState = SeasonState.Validate ( state.Season );
                        
                        this.gameModel.FreePackSlot = state.Slots.Free;
                        this.gameModel.DailyPackSlot = state.Slots.Daily;
                        // Model slots are zero-based while the server names them Slot1 to Slot4,
                        // so Slot1 goes to index 0.
                        this.gameModel.PackSlots[0] = state.Slots.Slot1;
                        this.gameModel.PackSlots[1] = state.Slots.Slot2;
                        this.gameModel.PackSlots[2] = state.Slots.Slot3;
                        this.gameModel.PackSlots[3] = state.Slots.Slot4;

                        // Also update the ServerDouble
                        this.ServerDouble.GameModel.PackSlots[0] = state.Slots.Slot1;
                        this.ServerDouble.GameModel.PackSlots[1] = state.Slots.Slot2;
                        this.ServerDouble.GameModel.PackSlots[2] = state.Slots.Slot3;
                        this.ServerDouble.GameModel.PackSlots[3] = state.Slots.Slot4;

                        // The general pack-available notification is cancelled, and the per-slot
                        // ones are rebuilt from the new slots. This relies on ServerTimeOffset,
                        // which LoadServerData sets first.
                        this.notificationManager.CancelLocalNotification ( PlayerPreferences.NotificationPackAvailable );
                        this.UpdatePackSlotNotifications ();
                        this.gameModel.MentorsCollection = state.Mentors;

                        // Only powerups listed as owned are updated; the others keep whatever the
                        // model already holds.
                        foreach ( var powerup in state.Powerups.Owned )
                            this.gameModel.Powerups.Get ( powerup.Type ).Update ( powerup );

                        // The selection array order is fixed: assistance at 0, offense at 1 and
                        // defence at 2, the same order SelectPowerup writes.
                        this.gameModel.SelectedPowerups[0] = this.gameModel.Powerups.Get ( state.Powerups.Selected.Assistance );
                        this.gameModel.SelectedPowerups[1] = this.gameModel.Powerups.Get ( state.Powerups.Selected.Offense );
                        this.gameModel.SelectedPowerups[2] = this.gameModel.Powerups.Get ( state.Powerups.Selected.Defence );

                        // Level-up handling runs after the mentors and profile are updated,
                        // because OnLevelUp reads both the new level and the new mentor list.
                        if ( levelUp )
                        {
                            this.OnLevelUp ();
                        }

                        success ();
                        break;

                    default:
                        error ( r.ReasonPhrase );
                        break;
                }
            } );
        }

        /// <summary>
        /// Replaces the model's mentor collection and passes the stored collection to success.
        /// </summary>
        public void GetMentors ( Action<MentorCollection> success, Action<string> error )
        {
            this.rest.Get ( "/mentor", r =>
            {
                switch ( (int)r.StatusCode )
                {
                    case 200: // 200 OK
                              // Process
                        var mentors = JsonUtility.FromJson<MentorCollection> ( r.Data );
                        this.gameModel.MentorsCollection = mentors;
                        success ( this.gameModel.MentorsCollection );
                        break;

                    default:
                        error ( r.ReasonPhrase );
                        break;
                }
            } );
        }

        /// <summary>
        /// Buys or switches to a mentor. On 200 the returned currency is applied first, and then
        /// the mentor id in the reply is checked against the requested one. On a mismatch error is
        /// called, with the currency already updated. Both 409 and 404 go to notEnoughFunds, so a
        /// locked mentor and a short balance look the same to the caller.
        /// </summary>
        public void ChangeMentor ( Mentor mentor, Action<MentorChange> success, Action notEnoughFunds, Action<string> error )
        {
            this.rest.Post ( "/mentor/" + (int)mentor.Id, r =>
            {
                switch ( (int)r.StatusCode )
                {
                    case 200: // 200 OK
                        var json = JsonUtility.FromJson<MentorChange> ( r.Data );

                        this.UpdateCurrency ( json.Currency );
                        if ( mentor.Id != json.Mentor.Id )
                        {
                            error ( "Mentor ID mismatch" );
                            break;
                        }

                        this.gameModel.MentorsCollection.UpdateCurrentMentor ( json.Mentor.Id );
                        mentor.Update ( json.Mentor );
                        success ( json );
                        break;

                    case 409: // 409 Conflict - not enough funds
                              // Not allowed
                        notEnoughFunds ();
                        break;

                    case 404: // 404 Not Found - not unlocked
                              // Not allowed
                        notEnoughFunds ();
                        break;

                    default:
                        error ( r.ReasonPhrase );
                        break;
                }
            } );
        }

        /// <summary>
        /// Answers synchronously from the cached shop while it is still valid. Otherwise it falls
        /// through to a server request, which also reschedules the periodic refresh.
        /// </summary>
        public void GetShop ( Action<AvailableOffers> success, Action<string> error )
        {
            if ( this.gameModel.ShopSpec.IsValid )
            {
                success ( this.gameModel.ShopSpec.Value );
            }
            else
            {
                this.GetShopFromServer ( success, error );
            }
        }

        /// <summary>
        /// Target of the scheduled refresh. It calls GetShopFromServer with no-op callbacks, so a
        /// refresh only updates the model, the shop badge and OnShopRefreshed listeners.
        /// </summary>
        public void GetShopFromServerWithoutCallbacks ()
        {
            this.GetShopFromServer ( ( AvailableOffers shopSpec ) => {}, ( string reason ) => {} );
        }

        /// <summary>
        /// Every call first replaces the pending refresh with a new one after a delay of 7200. Each
        /// scheduled run calls back into this method and schedules the next, so the refresh keeps
        /// repeating. Rescheduling happens before the request, whatever the request's outcome.
        /// </summary>
        public void GetShopFromServer ( Action<AvailableOffers> success, Action<string> error )
        {
            if ( this.getShopFromServerAction != null )
            {
                Services.Current.UnityServices.CancelScheduledAction ( this.getShopFromServerAction );
            }
            this.getShopFromServerAction = Services.Current.UnityServices.ScheduleActionWithDelay ( 7200f, this.GetShopFromServerWithoutCallbacks );
            this.rest.Get ( "/shop", r => {
                switch ( (int)r.StatusCode )
                {
                    case 200: // 200 OK
                              // Process
                        var shopSpec = JsonUtility.FromJson<AvailableOffers> ( r.Data );
                        // Renew stores the new spec as the valid cache that GetShop returns. The
                        // shop badge is set when any offer exists and cleared when none does.
                        this.gameModel.ShopSpec.Renew ( shopSpec );
                        if ( this.gameModel.ShopSpec.Value.Offers.Count > 0 )
                        {
                            Services.Current.IngameNotificationManager.SetBadge ( IngameNotificationLocation.Shop );
                        }
                        else
                        {
                            Services.Current.IngameNotificationManager.UnsetBadge ( IngameNotificationLocation.Shop );
                        }

                        // Listeners get the freshly parsed spec, while success gets the model's
                        // stored value.
                        if ( this.OnShopRefreshed != null )
                        {
                            this.OnShopRefreshed ( shopSpec );
                        }

                        success ( this.gameModel.ShopSpec.Value );
                        break;

                    default:
                        error ( r.ReasonPhrase );
                        break;
                }
            } );
        }

        /// <summary>
        /// Fetches the current offers. JsonUtility cannot parse a top-level array, so the first and
        /// last characters of the body are cut off to leave one object. Example: [{"id":3}] becomes
        /// {"id":3}. The single decoded offer is handed to UpdateOffers, and the shop badge is set
        /// or cleared from the resulting offer count. The one-item list is then passed to success.
        /// </summary>
        public void GetOffers ( Action<List<OfferSpec>> success, Action<string> error )
        {
            this.rest.Get ( "/shop/offers", r => {
                switch ( (int)r.StatusCode )
                {
                    case 200: // 200 OK
                        string cleanJson = r.Data.Substring ( 1, r.Data.Length - 2 );
                        var offerSpec = JsonUtility.FromJson<OfferSpec> ( cleanJson );

                        List<OfferSpec> listOffers = new List<OfferSpec> () { offerSpec };


                        this.gameModel.ShopSpec.Value.UpdateOffers ( listOffers );
                        if ( this.gameModel.ShopSpec.Value.Offers.Count > 0 )
                        {
                            Services.Current.IngameNotificationManager.SetBadge ( IngameNotificationLocation.Shop );
                        }
                        else
                        {
                            Services.Current.IngameNotificationManager.UnsetBadge ( IngameNotificationLocation.Shop );
                        }
                        success ( listOffers );
                        break;

                    default:
                        error ( r.ReasonPhrase );
                        break;
                }
            } );
        }

        /// <summary>
        /// Returns the game in progress. With a state-overriding tutorial it answers null at once
        /// and sends no request. With a cached game it answers from the cache immediately but still
        /// queries /game, so the callback can run twice: first with no response attached, then with
        /// the server result.
        /// </summary>
        public void GetActiveGame ( Action<CallbackData<ActiveGame>> callback )
        {
            if ( this.tutorial != null && this.tutorial.OverridesState )
            {
                callback ( new CallbackData<ActiveGame> ( null, null ) );
                return;
            }
            if ( this.gameModel.ActiveGame != null )
            {
                callback ( new CallbackData<ActiveGame> ( this.gameModel.ActiveGame, null ) );
            }
            this.rest.Get ( "/game", r => {
                switch ( (int)r.StatusCode )
                {
                    case 200: // 200 OK
                        // Overwrites the cache. A non-200 reply leaves the cached game in place
                        // but reports null.
                        this.gameModel.ActiveGame = JsonUtility.FromJson<ActiveGame> ( r.Data );
                        callback ( new CallbackData<ActiveGame> ( this.gameModel.ActiveGame, r ) );
                        break;

                    default:
                        callback ( new CallbackData<ActiveGame> ( null, r ) );
                        break;
                }
            } );
        }

        /// <summary>
        /// Cached results take priority, even during a tutorial. Only when nothing is cached do the
        /// tutorial check and the /game/last request happen.
        /// </summary>
        public void GetLastPlayedGameResults ( Action<PlayedGameResults> callback )
        {
            // Load from Cache first
            if ( this.gameModel.LastPlayedGameResults != null )
            {
                callback ( this.gameModel.LastPlayedGameResults );
                return;
            }

            if ( this.tutorial != null && this.tutorial.OverridesState )
            {
                callback ( null );
                return;
            }

            //Remember the league Id to see when it changes
            this.PreviousMaxLeagueId = this.gameModel.Profile.MaxLeagueId;

            // PreviousMaxLeagueId is captured before this request, so it still holds the maximum
            // league from before the game whose results are fetched here.
            this.rest.Get ( "/game/last", r => {
                switch ( (int)r.StatusCode )
                {
                    case 200: // 200 OK
                        var results = JsonUtility.FromJson<PlayedGameResults> ( r.Data );
                        this.gameModel.LastPlayedGameResults = results;
                        callback ( this.gameModel.LastPlayedGameResults );
                        break;

                    // A non-200 reply leaves the cache empty and reports null, so the next call
                    // asks the server again.
                    default:
                        callback ( null );
                        break;
                }
            } );
        }

        /// <summary>
        /// Clears the cached results. During a state-overriding tutorial it clears them locally
        /// without a request; otherwise it clears them only once the DELETE reply arrives, whatever
        /// its status.
        /// </summary>
        public void DeleteLastPlayedGameResults ()
        {
            if ( this.tutorial != null && this.tutorial.OverridesState )
            {
                this.gameModel.LastPlayedGameResults = null;
                return;
            }
            this.rest.Delete ( "/game/last", r => {
                this.gameModel.LastPlayedGameResults = null;
            } );
        }

        /// <summary>
        /// Acknowledges the season-end popup and collects the season reward. If any tutorial script
        /// exists, it returns without a request and without calling either callback. A success
        /// reply that carries a pack is processed as a reward, and the season-ending marker is
        /// removed. A success without a pack, or any failure, calls conflict.
        /// </summary>
        public void ConfirmNewSeasonPopupSeenByPlayer ( Action success, Action conflict )
        {
            if ( this.tutorial != null )
            {
                return;
            }

            this.rest.Post ( "/seasons/last", r => {
                if ( r.IsSuccessStatusCode )
                {
                    var season = JsonUtility.FromJson<OfferReward> ( r.Data );

                    if ( season.PackReward != null && season.PackReward.Pack != null )
                    {
                        this.ProcessRewardPack ( season.PackReward.Pack );
                        this.gameModel.SeasonState.RemoveSeasonEnding ();

                        success ();
                    }
                    else
                    {
                        // pack already claimed, do not overwrite the state
                        conflict ();
                    }
                }
                else
                {
                    conflict ();
                }
            } );
        }

        /// <summary>
        /// Drops the cached game before requesting a new PvP game, so a failed request leaves
        /// ActiveGame null and the callback receives null.
        /// </summary>
        public void StartNewMultiPlayerGame ( Action<ActiveGame> callback )
        {
            if ( this.gameModel.ActiveGame != null && !this.gameModel.ActiveGame.SinglePlayer )
            {
            }

            this.gameModel.ActiveGame = null;
            this.rest.Post ( "/game/pvp", r =>
            {
                if ( r.IsSuccessStatusCode == true )
                {
                    this.gameModel.ActiveGame = JsonUtility.FromJson<ActiveGame> ( r.Data );
                    callback ( this.gameModel.ActiveGame );
                }
                else
                {
                    callback ( null );
                }
            } );
        }

        /// <summary>
        /// Same flow as StartNewMultiPlayerGame, against the single-player endpoint.
        /// </summary>
        public void StartNewSinglePlayerGame ( Action<ActiveGame> callback )
        {
            if ( this.gameModel.ActiveGame != null && this.gameModel.ActiveGame.SinglePlayer )
            {
            }

            this.gameModel.ActiveGame = null;
            this.rest.Post ( "/game/single", r =>
            {
                if ( r.IsSuccessStatusCode == true )
                {
                    this.gameModel.ActiveGame = JsonUtility.FromJson<ActiveGame> ( r.Data );
                    callback ( this.gameModel.ActiveGame );
                }
                else
                {
                    callback ( null );
                }
            } );
        }

        /// <summary>
        /// Reports a finished tutorial step; the reply is ignored.
        /// </summary>
        public void TutorialStepCompleted ( int step )
        {
            this.rest.Post ( "/tutorial/" + step, r =>
            {
                // Nothing to do if success
            } );
        }

        /// <summary>
        /// Advances the pack queue of a slot. Slot indices are one-based, so Index 2 writes
        /// PackSlots[1]. On 200 the server's slot replaces the model's; on 404 an empty slot is
        /// stored instead. Both cases rebuild the unlock notification and pass the stored slot on.
        /// Other statuses call conflict. A state-overriding tutorial answers instead of the server.
        /// </summary>
        public void RequestSlotAdvance ( int slotIndex, Action<PackSlot> callback, Action conflict )
        {
            if ( this.tutorial != null && this.tutorial.OverridesState )
            {
                this.tutorial.OnPackSlotAdvance ( slotIndex, callback );
                return;
            }

            this.rest.Post ( "/slots/" + slotIndex + "/advance", r =>
            {
                switch ( (int)r.StatusCode )
                {
                    case 200: // 200 Ok - now unlocking
                              // Process new slot state
                        var slot = JsonUtility.FromJson<PackSlot> ( r.Data );
                        this.gameModel.PackSlots[slot.Index - 1] = slot;
                        this.UpdatePackSlotNotifications ();
                        callback ( slot );
                        break;

                    case 404:
                        // slot remains unchanged, next pack is empty
                        var empty = PackSlot.CreateEmpty ( slotIndex );
                        this.gameModel.PackSlots[empty.Index - 1] = empty;
                        this.UpdatePackSlotNotifications ();
                        callback ( empty );
                        break;

                    default:
                        // unknown error
                        conflict ();
                        break;
                }
            } );
        }

        /// <summary>
        /// Starts or pays for unlocking a slot. Status 201 carries the slot plus the new currency,
        /// which is applied; 200 carries only the slot. Status 404 stores an empty slot, and 409
        /// calls notEnoughFunds. Any other status calls neither callback.
        /// </summary>
        public void RequestSlotUnlock ( int slotIndex, Action<PackSlot> newState, Action notEnoughFunds )
        {
            this.rest.Post ( "/slots/" + slotIndex + "/unlock", r =>
            {
                switch ( (int)r.StatusCode )
                {
                    case 201: // 201 Created
                              // Process unlocked and next pack on the slot
                        var json = JsonUtility.FromJson<SlotUnlocked> ( r.Data );
                        var slot = json.Slot;
                        this.UpdateCurrency ( json.Currency );
                        this.gameModel.PackSlots[slot.Index - 1] = slot;
                        this.UpdatePackSlotNotifications ();
                        newState ( json.Slot );
                        break;

                    case 200: // 200 Ok
                              // Process unlocked and next pack on the slot
                        var unlockedSlot = JsonUtility.FromJson<PackSlot> ( r.Data );
                        this.gameModel.PackSlots[unlockedSlot.Index - 1] = unlockedSlot;
                        this.UpdatePackSlotNotifications ();
                        newState ( unlockedSlot );
                        break;

                    case 404: // 404 Not found
                              // Fill the unlocked slot with empty pack
                        var empty = PackSlot.CreateEmpty ( slotIndex );
                        this.gameModel.PackSlots[empty.Index - 1] = empty;
                        this.UpdatePackSlotNotifications ();
                        newState ( empty );
                        break;

                    case 409: // 409 Conflict - not enough funds
                        notEnoughFunds ();
                        break;
                }
            } );
        }

        /// <summary>
        /// Claims a finished slot's pack. The tutorial path builds the reward locally and answers
        /// synchronously. The server path processes the reward, empties the slot and refreshes
        /// state. Only after that does it call newState and open the pack-opening scene, passing
        /// Home as the second argument. If the claim returns anything but 200, or the state refresh
        /// fails, no callback runs.
        /// </summary>
        public void ClaimSlotReward ( int slotIndex, Action<PackSlot, RewardPack> newState )
        {
            if ( this.tutorial != null && this.tutorial.OverridesState )
            {
                this.tutorial.OnClaimSlotReward ( slotIndex );
                var rewardPack = this.tutorial.GetRewardPack ();
                var newSlot = this.ProcessRewardPackSlot ( rewardPack, slotIndex );
                newState ( newSlot, rewardPack );
                return;
            }

            this.rest.Post ( "/slots/" + slotIndex + "/claim", r =>
            {
                switch ( (int)r.StatusCode )
                {
                    case 200: // 200 Ok - get reward
                        var rewardPack = JsonUtility.FromJson<RewardPack> ( r.Data );
                        // The slot is emptied in the model before GetState runs; GetState then
                        // overwrites the numbered slots with the server's view.
                        var newSlot = this.ProcessRewardPackSlot ( rewardPack, slotIndex );

                        this.GetState (
                            () =>
                            {
                                newState ( newSlot, rewardPack );

                                var sceneManager = Services.Current.SceneManager;
                                if ( sceneManager.CurrentScene != Scene.PackOpening )
                                    sceneManager.ChangeScene ( Scene.PackOpening, Scene.Home, false );
                            },
                            reason =>
                            {
                            } );
                        break;

                    default:
                        // unknown error
                        break;
                }
            } );
        }

        /// <summary>
        /// Claims the free pack. The reward is processed before the state refresh, so
        /// PreRewardCurrency holds the balance from before the reward. A failed claim or a failed
        /// refresh calls conflict.
        /// </summary>
        public void ClaimFreePack ( Action success, Action conflict )
        {
            this.rest.Post ( "/slots/free/claim", r =>
            {
                switch ( (int)r.StatusCode )
                {
                    case 200: // 200 Ok - get reward
                        var rewardPack = JsonUtility.FromJson<RewardPack> ( r.Data );
                        this.ProcessRewardPack ( rewardPack );

                        this.GetState (
                            () =>
                            {
                                success ();

                                var sceneManager = Services.Current.SceneManager;
                                if ( sceneManager.CurrentScene != Scene.PackOpening )
                                    sceneManager.ChangeScene ( Scene.PackOpening, Scene.Home, false );
                            },
                            reason =>
                            {
                                conflict ();
                            } );
                        break;

                    default:
                        // unknown error
                        conflict ();
                        break;
                }
            } );
        }

        /// <summary>
        /// Same flow as ClaimFreePack, for the daily slot.
        /// </summary>
        public void ClaimDailyPack ( Action success, Action conflict )
        {
            this.rest.Post ( "/slots/daily/claim", r =>
            {
                switch ( (int)r.StatusCode )
                {
                    case 200: // 200 Ok - get reward
                        var rewardPack = JsonUtility.FromJson<RewardPack> ( r.Data );
                        this.ProcessRewardPack ( rewardPack );

                        this.GetState (
                            () =>
                            {
                                success ();

                                var sceneManager = Services.Current.SceneManager;
                                if ( sceneManager.CurrentScene != Scene.PackOpening )
                                    sceneManager.ChangeScene ( Scene.PackOpening, Scene.Home, false );
                            },
                            reason =>
                            {
                                conflict ();
                            } );
                        break;

                    default:
                        // unknown error
                        conflict ();
                        break;
                }
            } );
        }

        /// <summary>
        /// Snapshots the balance into PreRewardCurrency before applying the pack's currency, so the
        /// pre-reward amount survives the update; reversing these two steps would store the new
        /// balance twice. Card progress from the pack is then applied card by card, and the
        /// upgradable-cards badge is recounted.
        /// </summary>
        private void ProcessRewardPack ( RewardPack rewardPack )
        {
            this.gameModel.PreRewardCurrency = new Currency ( this.gameModel.Currency.Coins, this.gameModel.Currency.Gems );
            this.gameModel.PendingRewardPack = rewardPack;
            this.gameModel.UpdateCurrency ( rewardPack.State.Currency );

            // Pre-Process card progress update
            foreach ( var cardProgress in rewardPack.State.Cards )
            {
                this.gameModel.Cards.Get ( cardProgress.Id ).UpdateProgress ( cardProgress );
            }
            this.UpdateUpgradableCardsBadge ();
        }

        /// <summary>
        /// Same processing as ProcessRewardPack. It then stores an empty slot at the claimed index
        /// and returns that slot.
        /// </summary>
        private PackSlot ProcessRewardPackSlot ( RewardPack rewardPack, int slotIndex )
        {
            this.gameModel.PreRewardCurrency = new Currency ( this.gameModel.Currency.Coins, this.gameModel.Currency.Gems );
            this.gameModel.PendingRewardPack = rewardPack;
            this.gameModel.UpdateCurrency ( rewardPack.State.Currency );

            // Pre-Process card progress update
            foreach ( var cardProgress in rewardPack.State.Cards )
            {
                this.gameModel.Cards.Get ( cardProgress.Id ).UpdateProgress ( cardProgress );
            }
            this.UpdateUpgradableCardsBadge ();

            var emptySlot = PackSlot.CreateEmpty ( slotIndex );
            this.gameModel.PackSlots[emptySlot.Index - 1] = emptySlot;

            return emptySlot;
        }

        /// <summary>
        /// Applies per-card progress from /cards and recounts the upgrade badge. A decode or lookup
        /// failure is only logged, and success still runs. The load chain therefore continues with
        /// whatever progress was applied before the failure.
        /// </summary>
        public void GetCards ( Action success, Action<string> error )
        {
            this.rest.Get ( "/cards", r =>
            {
                switch ( (int)r.StatusCode )
                {
                    case 200: // 200 OK
                              // Process
                        try
                        {
                            var progressCollection = JsonUtility.FromJson<CardProgressCollection> ( r.Data );
                            foreach ( var cardProgress in progressCollection.Cards )
                            {
                                Debug.Log ( "Updating progress for " + cardProgress.Id );
                                this.gameModel.Cards.Get ( cardProgress.Id ).UpdateProgress ( cardProgress );
                            }
                            this.UpdateUpgradableCardsBadge ();
                        }
                        catch ( System.Exception )
                        {
                            Debug.Log ( "ERROR ERROR ERROR" );
                        }
                        success ();
                        break;

                    default:
                        error ( r.ReasonPhrase );
                        break;
                }
            } );
        }

        /// <summary>
        /// Loads descriptive texts for one card. A positive MaxLevel from the server wins.
        /// Otherwise the rarity default is used: Common 12, Rare 10, Epic 7, and other rarities
        /// keep their current MaxLevel. Example: MaxLevel 0 for a rare card sets 10. Non-success
        /// replies call nothing.
        /// </summary>
        public void GetCardTexts ( Card card, Action success )
        {
            this.rest.Get ( "/cards/" + card.Id + "/text", r =>
            {
                if ( r.IsSuccessStatusCode )
                {
                    // Process
                    var textCollection = JsonUtility.FromJson<CardTextCollection> ( r.Data );

                    if ( textCollection.MaxLevel > 0 )
                    {
                        card.MaxLevel = textCollection.MaxLevel;
                    }
                    else
                    {
                        switch ( card.Rarity )
                        {
                            case CardRarity.Common: card.MaxLevel = 12; break;
                            case CardRarity.Rare: card.MaxLevel = 10; break;
                            case CardRarity.Epic: card.MaxLevel = 7; break;
                        }
                    }
                    foreach ( var text in textCollection.Texts )
                    {
                        card.UpdateText ( text );
                    }
                    success ();
                }
            } );
        }

        /// <summary>
        /// Upgrades a card. On 201 the currency, experience, progress and text are applied and the
        /// badge is recounted. If the player level rose, state is reloaded first, so OnLevelUp sees
        /// the new level and mentors, and then success follows. Example: XpOld level 6 and XpNew
        /// level 7 trigger the reload. If the reload fails, success still runs and error follows
        /// with the reason.
        /// </summary>
        public void UpgradeCard ( Card card, Action<CardUpgraded> success, Action notEnoughFunds, Action notEnoughCards, Action<string> error )
        {
            this.rest.Post ( "/cards/" + card.Id + "/upgrade", r =>
            {
                switch ( (int)r.StatusCode )
                {
                    case 201: // 201 Created
                              // Process
                        var upgraded = JsonUtility.FromJson<CardUpgraded> ( r.Data );

                        this.gameModel.UpdateCurrency ( upgraded.Currency );
                        this.gameModel.UpdateXp ( upgraded.XpOld, upgraded.XpNew );
                        card.UpdateProgress ( upgraded.Card );
                        card.UpdateText ( upgraded.Text );
                        this.UpdateUpgradableCardsBadge ();

                        if ( upgraded.XpNew.Level > upgraded.XpOld.Level )
                        {
                            this.GetState (
                                () =>
                                {
                                    this.OnLevelUp ();
                                    success ( upgraded );
                                },
                                reason =>
                                {
                                    success ( upgraded );
                                    error ( reason );
                                }
                            );
                        }
                        else
                        {
                            success ( upgraded );
                        }
                        break;

                    // Status 200 means no upgrade happened. The body overwrites the card's
                    // existing progress object in place, and success gets null, so callers must
                    // handle a null result.
                    case 200: // 200 OK
                              // Already maxxed or not enough cards
                        JsonUtility.FromJsonOverwrite ( r.Data, card.Progress );
                        success ( null );
                        break;

                    case 402: // 402 PaymentRequired
                              // Not enough funds
                        notEnoughFunds ();
                        break;

                    case 409: // 409 Conflict
                              // No cards available
                        notEnoughCards ();
                        break;

                    default:
                        error ( r.ReasonPhrase );
                        break;
                }
            } );
        }

        /// <summary>
        /// Changes the selected powerup. The reply lists all three selections, which are written in
        /// the same slot order as GetState uses. Failed requests call nothing.
        /// </summary>
        public void SelectPowerup ( PowerupId powerupId, Action callback )
        {
            this.rest.Post ( "/powerups/select/" + (int)powerupId, r =>
            {
                if ( r.IsSuccessStatusCode )
                {
                    var powerupSelection = JsonUtility.FromJson<PowerupSelection> ( r.Data );

                    this.gameModel.SelectedPowerups[0] = this.gameModel.Powerups.Get ( powerupSelection.Assistance );
                    this.gameModel.SelectedPowerups[1] = this.gameModel.Powerups.Get ( powerupSelection.Offense );
                    this.gameModel.SelectedPowerups[2] = this.gameModel.Powerups.Get ( powerupSelection.Defence );

                    callback ();
                }
            } );
        }

        /// <summary>
        /// Restocks a powerup: the currency and that powerup's inventory are updated from the
        /// reply. Status 409 means the balance is short, and other failures go to error.
        /// </summary>
        public void RestockPowerup ( PowerupId powerupId, Action success, Action notEnoughFunds, Action<string> error )
        {
            this.rest.Post ( "/powerups/restock/" + (int)powerupId, r =>
            {
                if ( r.IsSuccessStatusCode )
                {
                    var powerupPurchase = JsonUtility.FromJson<PowerupPurchase> ( r.Data );

                    this.UpdateCurrency ( powerupPurchase.Currency );
                    this.gameModel.Powerups.Get ( powerupId ).Update ( powerupPurchase.Inventory );

                    success ();
                }
                else if ( (int)r.StatusCode == 409 ) //409 CONFLICT
                {
                    notEnoughFunds ();
                }
                else
                {
                    error ( r.ReasonPhrase );
                }
            } );
        }

        /// <summary>
        /// Buys one card from the shop. The bought shop card is matched by id against the three
        /// shop card slots, and only the matching slot is updated. If none matches, the shop state
        /// stays as it was, but card progress and currency are still applied. Statuses other than
        /// 409 and success call nothing.
        /// </summary>
        public void BuyCardItem ( long packId, Action<CardPurchased> success, Action noFunds )
        {
            this.rest.Post ( "/shop/cards/" + packId + "/one", r =>
            {
                switch ( (int)r.StatusCode )
                {
                    case 409: // 409 Conflict - not enough funds
                        noFunds ();
                        break;

                    default:
                        if ( r.IsSuccessStatusCode == true )
                        {
                            var cardPurchased = JsonUtility.FromJson<CardPurchased> ( r.Data );
                            this.UpdateCurrency ( cardPurchased.Currency );

                            var card = this.gameModel.Cards.Get ( cardPurchased.CardProgress.Id );
                            var cardItemId = cardPurchased.ShopCard.Id;
                            var shopCardState = this.gameModel.ShopSpec.Value.Cards;
                            if ( shopCardState.Card1.Id == cardItemId )
                            {
                                shopCardState.Card1.UpdateState ( cardPurchased.ShopCard );
                            }
                            else if ( shopCardState.Card2.Id == cardItemId )
                            {
                                shopCardState.Card2.UpdateState ( cardPurchased.ShopCard );
                            }
                            else if ( shopCardState.Card3.Id == cardItemId )
                            {
                                shopCardState.Card3.UpdateState ( cardPurchased.ShopCard );
                            }
                            // Goes through UpdateCardProgress so that OnCardChanged listeners and
                            // the upgrade badge see the new count.
                            this.UpdateCardProgress ( card, cardPurchased.CardProgress );
                            success ( cardPurchased );
                        }
                        break;
                }
            } );
        }

        /// <summary>
        /// Buys a pack: the reward is processed and state refreshed, then success runs and the
        /// pack-opening scene opens. A failed refresh, or a failure other than 409, calls nothing.
        /// </summary>
        public void BuyPackItem ( long packId, Action<RewardPack> success, Action noFunds )
        {
            this.rest.Post ( "/shop/packs/" + packId, r =>
            {
                switch ( (int)r.StatusCode )
                {
                    case 409: // 409 Conflict - not enough funds
                        noFunds ();
                        break;

                    default:
                        if ( r.IsSuccessStatusCode == true )
                        {
                            var rewardPack = JsonUtility.FromJson<RewardPack> ( r.Data );
                            this.ProcessRewardPack ( rewardPack );
                            this.GetState (
                                () =>
                                {
                                    success ( rewardPack );

                                    var sceneManager = Services.Current.SceneManager;
                                    if ( sceneManager.CurrentScene != Scene.PackOpening )
                                        sceneManager.ChangeScene ( Scene.PackOpening, Scene.Home, false );
                                },
                                reason =>
                                {
                                }
                            );
                        }
                        break;
                }
            } );
        }

        /// <summary>
        /// Buys coins. The success body is the new currency itself; the UpdateCurrency overload
        /// decodes and applies it, and its true result gates success.
        /// </summary>
        public void BuyCoinsPack ( long packId, Action success, Action noFunds )
        {
            this.rest.Post ( "/shop/coins/" + packId, r =>
            {
                switch ( (int)r.StatusCode )
                {
                    case 409: // 409 Conflict - not enough funds
                        noFunds ();
                        break;

                    default:
                        if ( r.IsSuccessStatusCode == true && this.UpdateCurrency ( r ) )
                        {
                            success ();
                        }
                        break;
                }
            } );
        }

        /// <summary>
        /// Shows a toast, with a duration argument of 3, when another store purchase is still being
        /// processed.
        /// </summary>
        public void PurchaseAlreadyInProgress ()
        {
            Services.Current.UnityServices.MessageToast.Show ( "PURCHASE IN PROGRESS", 3f );
        }

        // response is called for each http response
        // confirm(repurchase) is called when the resource is gone thus "purchase should be cancelled / confirmed / retried"
        // success is called on success with purchaseType and relevant data
        // error is called when we cannot deliver product to the player
        public void StoreProductBought ( string iapId, string receipt, Action response, Action<bool> confirm, Action<string, string> success, Action<string, string> error )
        {
            //add iapId pseudoheader to distinguish repeated purchases
            this.rest.Client.CustomHeaders.Add ( "X-Product-Id", iapId );
            // The receipt is posted as the body, while X-Product-Id, added just above, travels on
            // the shared client headers.
            this.rest.Post ( "/shop/store", new StringContent ( receipt ), r =>
            {
                // Removed first thing in the reply, so later requests on the same client do not
                // carry the product id.
                this.rest.Client.CustomHeaders.Remove ( "X-Product-Id" );
                response ();
                // Status 410 is handled before the success check because it is itself a failure
                // status. confirm gets true, and neither success nor error runs.
                if ( (int)r.StatusCode == 410 ) //410 GONE
                {
                    confirm ( true ); // or cancel purchase
                    return;
                }
                if ( !r.IsSuccessStatusCode )
                {
                    error ( string.Empty, r.ReasonPhrase );
                    return;
                }
                // From here on the purchase counts as delivered. confirm gets false before the
                // purchase type decides how the body is read.
                confirm ( false ); //false is correct here, putting this right after the error check for clarity

                // The X-Purchase-Type response header selects the body format. The gems offer
                // returns a currency, and the three named offers return an OfferReward with a
                // pack. For any other type confirm has already run, but neither success nor error
                // is called.
                var purchaseType = r.OriginalResponse.GetResponseHeader ( "X-Purchase-Type" );
                if ( purchaseType == "gems_offer" )
                {
                    this.UpdateCurrency ( r );
                    success ( purchaseType, r.Data );
                }
                else if ( purchaseType == OFFER_WELCOME_PACK_1 || purchaseType == OFFER_EVENT_PACK_1 || purchaseType == OFFER_WEEKEND_PACK_1 )
                {
                    var rewardPack = JsonUtility.FromJson<OfferReward> ( r.Data );
                    if ( rewardPack.PackReward != null )
                    {
                        // Offer purchases chain pack processing, a state refresh and a shop
                        // reload. success is called only after the shop reload, so the caller sees
                        // the shop as the server now reports it.
                        this.ProcessRewardPack ( rewardPack.PackReward.Pack );
                        this.GetState (
                            () =>
                            {
                                this.GetShopFromServer (
                                shopSpec =>
                                {
                                    success ( purchaseType, r.Data );
                                },
                                reason =>
                                {
                                    error ( purchaseType, reason );
                                }
                            );
                        },
                                reason =>
                                {
                                    error ( purchaseType, reason );
                                }
                            );
                        // Runs right after the chain starts, not after it finishes, so the expiry
                        // reminder is cancelled even if the refresh later fails.
                        Services.Current.NotificationManager.CancelLocalNotification ( "N_OfferExpiresIn24Hours" );
                    }
                    else
                    {
                        error ( purchaseType, r.ReasonPhrase );
                    }
                }
            } );
        }

        /// <summary>
        /// Conditional fetch using ETags. The stored version is sent as If-None-Match, and a 304
        /// returns the cached data through notModified. A fresh success body is stored together
        /// with its ETag as the new version. Example: with version "abc" stored and the server data
        /// unchanged, the reply is 304 and notModified gets the previous data without any parsing.
        /// </summary>
        public void GetCompetitions ( Action<LastCompetitions> success, Action<LastCompetitions> notModified, Action<string> error )
        {
            if ( this.gameModel.Competitions.Version != null )
            {
                this.rest.Client.CustomHeaders.AddOrUpdate ( HttpHeaders.IF_NONE_MATCH, this.gameModel.Competitions.Version );
            }
            this.rest.Get ( "/competitions", r =>
            {
                // The header lives on the shared client, so it is removed as soon as this reply
                // arrives, keeping it off unrelated requests.
                this.rest.Client.CustomHeaders.Remove ( HttpHeaders.IF_NONE_MATCH );
                switch ( (int)r.StatusCode )
                {
                    case 304: // not modified
                        notModified ( this.gameModel.Competitions.Data );
                        break;

                    default:
                        if ( r.IsSuccessStatusCode == true )
                        {
                            var data = JsonUtility.FromJson<LastCompetitions> ( r.Data );
                            this.gameModel.Competitions = new VersionedData<string, LastCompetitions> ( r.OriginalResponse.GetResponseHeader ( HttpHeaders.ETAG ), data );
                            success ( this.gameModel.Competitions.Data );
                        }
                        else
                        {
                            error ( r.ReasonPhrase );
                        }
                        break;
                }
            } );
        }

        /// <summary>
        /// Enters a competition, optionally with a team. A null teamId concatenates as an empty
        /// string, so competition 5 without a team posts to /competitions/5/enter/. On success or
        /// on 409, both state and competitions are reloaded. For 409 both competition callbacks are
        /// notEnoughFunds, so fresh and not-modified lists reach the same handler.
        /// </summary>
        public void JoinCompetition ( int competitionId, int? teamId, Action<LastCompetitions> success, Action<LastCompetitions> notEnoughFunds, Action<string> error )
        {
            this.rest.Post ( "/competitions/" + competitionId + "/enter/" + teamId, r =>
            {
                switch ( (int)r.StatusCode )
                {
                    case 409: // not enough funds
                        this.GetState (
                            () =>
                            {
                                this.GetCompetitions ( notEnoughFunds, notEnoughFunds, error );
                            },
                            error
                        );
                        break;

                    default:
                        if ( r.IsSuccessStatusCode == true )
                        {
                            this.GetState ( () => this.GetCompetitions ( success, success, error ), error );
                        }
                        else
                        {
                            error ( r.ReasonPhrase );
                        }
                        break;
                }
            } );
        }

        /// <summary>
        /// Claims competition rewards. A non-empty pack reward is processed as a pack. Otherwise a
        /// currency reward is applied only when it adds coins or gems, using NewCurrency, the
        /// balance after the reward. Either way competitions are reloaded, and success gets the
        /// list whether it is fresh or not modified.
        /// </summary>
        public void ClaimCompetitionRewards ( int competitionId, Action<LastCompetitions> success, Action<string> error )
        {
            this.rest.Post ( "/competitions/" + competitionId + "/claim", r => {
                if ( r.IsSuccessStatusCode == true )
                {
                    var reward = JsonUtility.FromJson<CompetitionReward> ( r.Data );
                    if ( reward.PackReward != null && reward.PackReward.Pack.Type != PackType.Empty )
                    {
                        this.ProcessRewardPack ( reward.PackReward.Pack );
                    }
                    else if ( reward.CurrencyReward != null && reward.CurrencyReward.Currency != null && reward.CurrencyReward.NewCurrency != null )
                    {
                        if ( reward.CurrencyReward.Currency.Coins > 0 || reward.CurrencyReward.Currency.Gems > 0 )
                        {
                            this.UpdateCurrency ( reward.CurrencyReward.NewCurrency );
                        }
                    }
                    this.GetCompetitions ( success, success, error );
                }
                else
                {
                    error ( r.ReasonPhrase );
                }
            } );
        }

        /// <summary>
        /// Same ETag scheme as GetCompetitions, covering all leaderboards in one request.
        /// </summary>
        public void GetLeaderboards ( Action<AllLeaderboards> success, Action<AllLeaderboards> notModified, Action<string> error )
        {
            if ( gameModel.Leaderboards.Version != null )
            {
                this.rest.Client.CustomHeaders.AddOrUpdate ( HttpHeaders.IF_NONE_MATCH, this.gameModel.Leaderboards.Version );
            }
            this.rest.Get ( "/boards/all", r =>
            {
                this.rest.Client.CustomHeaders.Remove ( HttpHeaders.IF_NONE_MATCH );
                switch ( (int)r.StatusCode )
                {
                    case 304: // not modified
                        notModified ( gameModel.Leaderboards.Data );
                        break;

                    default:
                        if ( r.IsSuccessStatusCode == true )
                        {
                            var data = JsonUtility.FromJson<AllLeaderboards> ( r.Data );
                            this.gameModel.Leaderboards = new VersionedData<string, AllLeaderboards> ( r.OriginalResponse.GetResponseHeader ( HttpHeaders.ETAG ), data );
                            success ( this.gameModel.Leaderboards.Data );
                        }
                        else
                        {
                            error ( r.ReasonPhrase );
                        }
                        break;
                }
            } );
        }

        /// <summary>
        /// A 404 and every other failure both reach error with the reason phrase, so callers cannot
        /// tell them apart from this method.
        /// </summary>
        public void GetPreviousLeaderboards ( int leaderboardId, Action<Leaderboard> success, Action<string> error )
        {
            this.rest.Get ( "/boards/previous/" + leaderboardId, r =>
            {
                switch ( (int)r.StatusCode )
                {
                    case 200: // 200 OK
                              // Process
                        var board = JsonUtility.FromJson<Leaderboard> ( r.Data );
                        success ( board );
                        break;

                    case 404: // previous leaderboard not available, probably a new user
                        error ( r.ReasonPhrase );
                        break;

                    default:
                        error ( r.ReasonPhrase );
                        break;
                }
            } );
        }

        /// <summary>
        /// A decode failure is logged and turned into an error callback carrying the exception
        /// message.
        /// </summary>
        public void GetCountries ( Action<ListCountry> success, Action<string> error )
        {
            this.rest.Get ( "/countries", r =>
            {
                switch ( (int)r.StatusCode )
                {
                    case 200: // 200 OK
                        try
                        {
                            var countries = JsonUtility.FromJson<ListCountry> ( r.Data );
                            success ( countries );
                        }
                        catch ( Exception exception )
                        {
                            Debug.LogError ( "ERROR: " + exception.ToString () );
                            error ( exception.Message );
                        }
                        break;

                    default:
                        error ( r.ReasonPhrase );
                        break;
                }
            } );
        }

        /// <summary>
        /// Posts the country code as a plain-text body; only 200 counts as success.
        /// </summary>
        public void ChangeCountry ( Country country, Action success, Action<string> error )
        {
            this.rest.Post ( "/player/change-country", new StringContent ( country.Code ), r => {
                switch ( (int)r.StatusCode )
                {
                    case 200: // 200 OK
                        success ();
                        break;
                    default:
                        error ( r.ReasonPhrase );
                        break;
                }
            } );
        }

        /// <summary>
        /// Asks the server to detect the player's country. The decoded country is passed to success
        /// without being stored in the model.
        /// </summary>
        public void DetectCountry ( Action<Country> success, Action<string> error )
        {
            this.rest.Get ( "/player/detect-country", r =>
            {
                switch ( (int)r.StatusCode )
                {
                    case 200: // 200 OK
                        var country = JsonUtility.FromJson<Country> ( r.Data );
                        success ( country );
                        break;

                    default:
                        error ( r.ReasonPhrase );
                        break;
                }
            } );
        }

        /// <summary>
        /// Loads achievements and sets the achievements badge to the number that have an unclaimed
        /// level, that is, a current level above the claimed level. Example: current 3 and claimed
        /// 1 counts; current 2 and claimed 2 does not. A null success is accepted, which turns the
        /// call into a badge-only refresh.
        /// </summary>
        public void GetAchievements(Action<AchievementCollection> success, Action<string> error)
        {
            this.rest.Get( "/achievements", r => {
                switch ( (int)r.StatusCode ) {
                    case 200: // 200 OK
                        var achievements = JsonUtility.FromJson<AchievementCollection> ( r.Data );
                        var badgeCount = achievements.Achievements.Count( ach => ach.GetCurrentLevel() > ach.LevelClaimed );
                        Services.Current.IngameNotificationManager.SetBadge( IngameNotificationLocation.Achievements, badgeCount );
                        if ( success != null )
                        {
                            success ( achievements );
                        }
                        break;

                    default:
                        error( r.ReasonPhrase );
                        break;
                }
            } );
        }

        /// <summary>
        /// Returns the reward table without storing it in the model.
        /// </summary>
        public void GetAchievementRewards(Action<AchievementRewards> success, Action<string> error)
        {
            this.rest.Get ( "/achievements/rewards", r => {
                switch ( (int)r.StatusCode ) {
                    case 200: // 200 OK
                        var achievements = JsonUtility.FromJson<AchievementRewards> ( r.Data );
                        success ( achievements );
                        break;

                    default:
                        error ( r.ReasonPhrase );
                        break;
                }
            } );
        }

        /// <summary>
        /// Passes the claim result on without updating currency, cards or badges here.
        /// </summary>
        public void ClaimAchievement ( int achievementId, Action<AchievementRewardClaim> success, Action<string> error )
        {
            this.rest.Post ( "/achievements/" + achievementId + "/claim", r => {
                switch ( (int)r.StatusCode ) {
                    case 200: // 200 OK
                        var claim = JsonUtility.FromJson<AchievementRewardClaim> ( r.Data );
                        success ( claim );
                        break;

                    default:
                        error ( r.ReasonPhrase );
                        break;
                }
            } );
        }

        public event Action<Currency, Currency> OnCurrencyUpdated;

        /// <summary>
        /// Three overloads. This one applies a decoded currency and returns true. The two response
        /// overloads decode the body as Currency only for success statuses and return whether they
        /// did.
        /// </summary>
        private bool UpdateCurrency ( Currency currency )
        {
            this.gameModel.UpdateCurrency ( currency );
            return true;
        }

        /// <summary>
        /// Mirrors the HttpResponseMessage overload for the mock response type.
        /// </summary>
        private bool UpdateCurrency ( MockResponse response )
        {
            if ( response.IsSuccessStatusCode == true )
            {
                this.UpdateCurrency ( JsonUtility.FromJson<Currency> ( response.Data ) );
                return true;
            }
            return false;
        }

        private bool UpdateCurrency ( HttpResponseMessage<string> response )
        {
            if ( response.IsSuccessStatusCode == true )
            {
                this.UpdateCurrency ( JsonUtility.FromJson<Currency> ( response.Data ) );
                return true;
            }
            return false;
        }

        /// <summary>
        /// Entry point for a card change that also refreshes the upgrade badge and raises
        /// OnCardChanged.
        /// </summary>
        private void UpdateCardProgress ( Card card, CardProgress cardProgress )
        {
            card.UpdateProgress ( cardProgress );
            this.UpdateUpgradableCardsBadge ();
            if ( this.OnCardChanged != null )
            {
                this.OnCardChanged ( card );
            }
        }

        /// <summary>
        /// Counts cards that can be upgraded now: progress is known, the card is not at its
        /// maximum, and the owned count is at least the required count. Example: count 10 with
        /// required 10 counts; count 9 with required 10 does not. The total becomes the museum
        /// badge number.
        /// </summary>
        private void UpdateUpgradableCardsBadge ()
        {
            var count = this.gameModel.Cards.AllCards.Count ( c => c.Progress != null && !c.Progress.Max && !( c.Progress.Count < c.Progress.Required ) );
            Services.Current.IngameNotificationManager.SetBadge ( IngameNotificationLocation.Museum, count );
        }
        
        /// <summary>
        /// Notification keys indexed by slot Index minus one, matching the four numbered pack
        /// slots.
        /// </summary>
        private readonly string[] notificationKeys = 
        {
            PlayerPreferences.NotificationPackSlot1,
            PlayerPreferences.NotificationPackSlot2,
            PlayerPreferences.NotificationPackSlot3,
            PlayerPreferences.NotificationPackSlot4
        };

        /// <summary>
        /// Keeps at most one pack-slot reminder. All four slot notifications are cancelled, then
        /// one is scheduled for the first slot found in the Unlocking state. The unlock time is on
        /// the server clock, so the remaining span is measured against ServerTimeNow and added to
        /// the local clock. Example: unlock at server 12:30, server now 12:00 and local now 12:05
        /// give a reminder at local 12:35.
        /// </summary>
        private void UpdatePackSlotNotifications ()
        {
            PackSlot unlockingSlot = null;
            // Each PackSlots entry must be non-null here, because its state is read directly.
            foreach ( var slot in this.gameModel.PackSlots )
            {
                if ( slot.CurrentState == Game.Model.Shared.PackSlot.State.Unlocking )
                {
                    unlockingSlot = slot;
                    break;
                }
            }
            
            foreach(var key in this.notificationKeys)
                this.notificationManager.CancelLocalNotification( key );

            if ( unlockingSlot != null )
            {
                var datetime = UnixEpoch.ToDateTimeFromMilliseconds ( unlockingSlot.UnlockTime );
                var remaining = datetime - this.ServerTimeNow;
                this.notificationManager.ScheduleCancelableLocalNotification (
                    this.notificationKeys [unlockingSlot.Index - 1],
                    LocalizedString.APP_NAME.Get (),
                    LocalizedString.NOTIFICATIONS_MESSAGE_PACKSLOT_OPEN.Get (),
                    DateTime.Now.Add ( remaining ),
                    eNotificationRepeatInterval.NONE );
            }
        }

        /// <summary>
        /// Sets badges for features the new level may have opened. The powerups badge is set at
        /// levels 9 and below. The mentors badge is set when a mentor whose unlock level equals the
        /// new level is no longer locked and is not already the current mentor. Example: at level
        /// 5, a mentor with UnlockLvl 5 in an unlocked state sets the badge.
        /// </summary>
        private void OnLevelUp ()
        {
            var currentLevel = this.gameModel.Profile.Level;

            if ( currentLevel <= 9 )
            {
                Services.Current.IngameNotificationManager.SetBadge ( IngameNotificationLocation.Powerups );
            }

            var mentorCount = this.gameModel.MentorsCollection.Mentors.Count ( mentor => mentor.UnlockLvl == currentLevel && mentor.State != Mentor_State.Locked && mentor.Id != this.gameModel.MentorsCollection.CurrentMentor );
            if ( mentorCount > 0 )
            {
                Services.Current.IngameNotificationManager.SetBadge ( IngameNotificationLocation.Mentors );
            }
        }


        /// <summary>
        /// Purchase-type values matched against the X-Purchase-Type header in StoreProductBought;
        /// any of them selects the reward-pack handling.
        /// </summary>
        public static readonly string OFFER_WELCOME_PACK_1 = "welcome pack 1";
        public static readonly string OFFER_EVENT_PACK_1 = "EventOffer1";
        public static readonly string OFFER_WEEKEND_PACK_1 = "WeekendOffer1";
    }
}
