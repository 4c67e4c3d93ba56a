using System;
using System.Linq;

using Commons;
using Commons.Logging;

using Game.Localization;
using Game.Settings;

using UnityEngine;

using VoxelBusters.NativePlugins;

using PackSlotState = Game.Model.Shared.PackSlot.State;

namespace Game.Services
{
    /// <summary>
    /// Schedules the device's local notifications. Each is scheduled under a key (the N_* names of
    /// PlayerPreferences), and its id is kept in PlayerPrefs under that key so it can be cancelled
    /// later, even after a restart; scheduling again under a key replaces the earlier one.
    /// </summary>
    public class NotificationManager
    {
        private const string TAG = "Notifications";

        private static readonly TimeSpan PlayReminderDelay = TimeSpan.FromDays(1);
        private static readonly TimeSpan PackAvailableDelay = TimeSpan.FromHours(4);
        private static readonly TimeSpan OfferWarningBeforeExpiry = TimeSpan.FromHours(24);

        private readonly DebugLogger log;

        public NotificationManager(DebugLogger log)
        {
            this.log = log;
        }

        public void Initialize()
        {
            NPBinding.NotificationService.RegisterNotificationTypes(NotificationType.Alert | NotificationType.Badge | NotificationType.Sound);
            NPBinding.NotificationService.RegisterForRemoteNotifications();
        }

        public void ScheduleCancelableLocalNotification(string key, string title, string body, DateTime fireLocalTime, eNotificationRepeatInterval repeat)
        {
            CancelLocalNotification(key);
            var notification = new CrossPlatformNotification
            {
                AlertBody = body,
                FireDate = fireLocalTime,
                RepeatInterval = repeat,
                AndroidProperties = new CrossPlatformNotification.AndroidSpecificProperties { ContentTitle = title, TickerText = body }
            };
            PlayerPrefs.SetString(key, NPBinding.NotificationService.ScheduleLocalNotification(notification));
            PlayerPrefs.Save();
            log.DebugT(TAG, key + " at " + fireLocalTime);
        }

        /// <summary>
        /// Does nothing when nothing is scheduled under the key.
        /// </summary>
        public void CancelLocalNotification(string key)
        {
            string id = PlayerPrefs.GetString(key);
            if (!string.IsNullOrEmpty(id))
            {
                NPBinding.NotificationService.CancelLocalNotification(id);
                PlayerPrefs.DeleteKey(key);
                PlayerPrefs.Save();
            }
        }

        /// <summary>
        /// Leaving the app schedules the reminders nothing else schedules: come back and play, a
        /// locked pack waiting while no slot unlocks, and the welcome offer's last day. Coming back
        /// cancels the first two.
        /// </summary>
        public void OnApplicationPause(bool paused)
        {
            if (!paused)
            {
                CancelLocalNotification(PlayerPreferences.NotificationPlayReminder);
                CancelLocalNotification(PlayerPreferences.NotificationPackAvailable);
                return;
            }

            string title = LocalizedString.APP_NAME.Get();
            Schedule(PlayerPreferences.NotificationPlayReminder, title, LocalizedString.NOTIFICATIONS_MESSAGE_PLAY_REMINDER, DateTime.Now + PlayReminderDelay);

            var model = Services.Current.GameModel;
            var slots = model.PackSlots.Where(slot => slot != null).ToArray();
            if (slots.Any(slot => slot.CurrentState == PackSlotState.Locked) && slots.All(slot => slot.CurrentState != PackSlotState.Unlocking))
            {
                Schedule(PlayerPreferences.NotificationPackAvailable, title, LocalizedString.NOTIFICATIONS_MESSAGE_PACKSLOT_AVAILABLE, DateTime.Now + PackAvailableDelay);
            }

            var offer = model.ShopSpec.Value?.Offers.FirstOrDefault(o => o.Type == GameManager.OFFER_WELCOME_PACK_1);
            if (offer != null)
            {
                var untilWarning = UnixEpoch.ToDateTimeFromSeconds(offer.Expires) - OfferWarningBeforeExpiry - Services.Current.GameManager.ServerTimeNow;
                if (untilWarning > TimeSpan.Zero)
                {
                    Schedule(PlayerPreferences.NotificationOfferExpiresIn24Hours, title, LocalizedString.NOTIFICATIONS_MESSAGE_OFFER_EXPIRES, DateTime.Now + untilWarning);
                }
            }
        }

        private void Schedule(string key, string title, LocalizedString body, DateTime fireLocalTime)
        {
            ScheduleCancelableLocalNotification(key, title, body.Get(), fireLocalTime, eNotificationRepeatInterval.NONE);
        }
    }
}
