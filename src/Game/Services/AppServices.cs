/*
 * Builds and holds the app's shared service objects behind IServices. The constructor wraps
 * Unity's default logger with logging turned off. Initialize then creates the managers in
 * dependency order, shares one HTTP client between the plain and parallel REST managers, and hands
 * the analytics manager and debug logger to most of them. Initialize must run before UnityServices
 * is assigned, because that setter passes audio sources to SoundManager. SwitchCommandServer
 * points the stored URI and both REST managers at a new server.
 */
using System;
using Commons.Unity.Logging;
using Scripts;
using UnityEngine;

namespace Game.Services
{
    public sealed class AppServices : IServices
    {
        private Scripts.UnityServices unityServices;

        private MultiRESTManager parallelRESTManager;

        public AppServices()
        {
            var logger = Debug.unityLogger;
            // Unity's default logger is disabled before the wrappers below are built around it and
            // its handler.
            logger.logEnabled = false;
            var unityLogger = new DefaultUnityLogger(logger, logger.logHandler);
            var unityDebugLogger = new DefaultUnityDebugLogger(logger, logger.logHandler);

            // Each of the two wrappers is exposed both through its general logging type and
            // through its Unity-specific one.
            Logger = unityLogger;
            DebugLogger = unityDebugLogger;
            UnityLogger = unityLogger;
            UnityDebugLogger = unityDebugLogger;
        }

        public Uri CommandServerUri { get; private set; }

        public Commons.Logging.Logger Logger { get; private set; }
        public Commons.Logging.DebugLogger DebugLogger { get; private set; }
        public UnityLogger UnityLogger { get; private set; }
        public UnityDebugLogger UnityDebugLogger { get; private set; }

        public LocalizationManager LocalizationManager { get; private set; }
        public AnalyticsManager AnalyticsManager { get; private set; }
        public SceneManager SceneManager { get; private set; }

        public RESTManager RESTManager { get; private set; }

        public Game.Model.GameModel GameModel { get; private set; }
        public GameManager GameManager { get; private set; }

        public IngameNotificationManager IngameNotificationManager { get; private set; }
        public NotificationManager NotificationManager { get; private set; }
        public SoundManager SoundManager { get; private set; }

        public UnityServices UnityServices
        {
            get
            {
                return unityServices;
            }
            set
            {
                unityServices = value;
                // SoundManager is created in Initialize, so assigning UnityServices before
                // Initialize throws a NullReferenceException.
                SoundManager.SetAudioSources(unityServices.SoundAudioSource, unityServices.MusicAudioSource,
                    unityServices.AudioMixerSFX, unityServices.AudioMixerMusic);
            }
        }

        /// <summary>
        /// FacebookAPI assigns itself here from Awake, which is why these two have public setters.
        /// </summary>
        public PurchaseManager PurchaseManager { get; set; }
        public FacebookAPI FacebookAPI { get; set; }

        public void Initialize()
        {
            CommandServerUri = new Uri("https://box.quiz-server.example/v1");

            LocalizationManager = new LocalizationManager();
            AnalyticsManager = new AnalyticsManager(DebugLogger);

            SceneManager = new SceneManager();

            var httpClient = new CI.HttpClient.HttpClient();
            // Both REST managers share this client, so these settings apply to both.
            httpClient.Timeout = 5000;
            httpClient.ReadWriteTimeout = 20000;
            httpClient.KeepAlive = true;

            // There is unimportant difference in client, therefore we may use same client
            RESTManager = new RESTManager(httpClient, CommandServerUri, AnalyticsManager, DebugLogger);
            parallelRESTManager = new MultiRESTManager(httpClient, CommandServerUri, AnalyticsManager, DebugLogger);

            GameModel = new Game.Model.GameModel();
            IngameNotificationManager = new IngameNotificationManager(DebugLogger);
            NotificationManager = new NotificationManager(DebugLogger);
            GameManager = new GameManager(GameModel, RESTManager, parallelRESTManager, NotificationManager, AnalyticsManager, DebugLogger);

            // The server double gets a new, separate GameModel as well as the app's shared one.
            GameManager.ServerDouble = new Game.Mocks.ServerDouble(new Game.Model.GameModel(), GameModel, DebugLogger);
            SoundManager = new SoundManager();
        }

        /// <summary>
        /// Keeps the stored URI and both REST managers in step. Calling this before Initialize
        /// fails, because the REST managers do not exist yet.
        /// </summary>
        public void SwitchCommandServer(Uri commandServerUri)
        {
            CommandServerUri = commandServerUri;
            RESTManager.ChangeBaseUri(commandServerUri);
            parallelRESTManager.ChangeBaseUri(commandServerUri);
        }
    }
}
