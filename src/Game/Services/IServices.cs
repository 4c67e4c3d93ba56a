/*
 * Single access point for the game's shared services: loggers, managers, the game model and the
 * command server address.
 */
using System;

using Commons.Logging;
using Commons.Unity.Logging;

using Game.Model;


namespace Game.Services
{
    public interface IServices
    {
        Uri CommandServerUri { get; }

        Logger Logger { get; }

        /// <summary>
        /// Each logger has a plain and a debug form, in general and Unity flavours.
        /// </summary>
        DebugLogger DebugLogger { get; }

        UnityLogger UnityLogger { get; }

        UnityDebugLogger UnityDebugLogger { get; }

        LocalizationManager LocalizationManager { get; }
        AnalyticsManager AnalyticsManager { get; }

        SceneManager SceneManager { get; }

        RESTManager RESTManager { get; }

        GameModel GameModel { get; }

        GameManager GameManager { get; }

        IngameNotificationManager IngameNotificationManager { get; }

        NotificationManager NotificationManager { get; }

        SoundManager SoundManager { get; }

        /// <summary>
        /// Only these last three members have setters, so they can be assigned from outside.
        /// </summary>
        Scripts.UnityServices UnityServices { get; set; }

        PurchaseManager PurchaseManager { get; set; }

        FacebookAPI FacebookAPI { get; set; }

        void SwitchCommandServer(Uri commandServerUri);
    }
}
