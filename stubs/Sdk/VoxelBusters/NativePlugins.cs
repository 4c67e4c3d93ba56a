// Stand-in for VoxelBusters Native Plugins (VoxelBusters.NativePlugins; the device's native services are not here): notifications get an id and can be cancelled (both written to the log), share views answer closed, alerts answer with their button, rate-my-app does nothing.
using System.Collections;
using UnityEngine;

namespace VoxelBusters.NativePlugins
{
    public class NPBinding : MonoBehaviour
    {
        public static NotificationService NotificationService { get; } = new NotificationService();
        public static Sharing Sharing { get; } = new Sharing();
        public static UI UI { get; } = new UI();
        public static Utility Utility { get; } = new Utility();
    }

    public class NPSettings : ScriptableObject
    {
        public static UtilitySettings Utility { get; } = new UtilitySettings();
    }

    public class UtilitySettings
    {
        public RateMyAppSettings RateMyApp { get; } = new RateMyAppSettings();
    }

    public class RateMyAppSettings
    {
        public bool IsEnabled { get; set; } = true;
    }

    // Notifications

    [System.Flags]
    public enum NotificationType
    {
        None = 0,
        Badge = 1,
        Sound = 2,
        Alert = 4
    }

    public enum eNotificationRepeatInterval
    {
        NONE,
        MINUTE,
        DAY,
        WEEK,
        MONTH,
        YEAR
    }

    public class CrossPlatformNotification
    {
        public string AlertBody { get; set; }
        public System.DateTime FireDate { get; set; }
        public eNotificationRepeatInterval RepeatInterval { get; set; }
        public IDictionary UserInfo { get; set; }
        public AndroidSpecificProperties AndroidProperties { get; set; }

        public class AndroidSpecificProperties
        {
            public string ContentTitle { get; set; }
            public string TickerText { get; set; }
        }
    }

    /// <summary>Nothing is ever shown; a scheduled notification gets its id, and it and each cancel are written to the device's log (standard error).</summary>
    public class NotificationService
    {
        private int lastId;

        public void RegisterNotificationTypes(NotificationType notificationTypes)
        {
        }

        /// <summary>
        /// The plugin registers the device for remote notifications; this stub registers nothing
        /// and raises no callback.
        /// </summary>
        public void RegisterForRemoteNotifications()
        {
        }

        public string ScheduleLocalNotification(CrossPlatformNotification notification)
        {
            string id = "notification-" + System.Threading.Interlocked.Increment(ref lastId);
            System.Console.Error.WriteLine("[device] " + id + " at " + notification.FireDate.ToString("yyyy-MM-dd HH:mm:ss") + " (repeat " + notification.RepeatInterval + "): "
                + notification.AndroidProperties?.ContentTitle + " / " + notification.AlertBody);
            return id;
        }

        public void CancelLocalNotification(string notificationID)
        {
            System.Console.Error.WriteLine("[device] " + notificationID + " cancelled");
        }

        /// <summary>
        /// This stub removes nothing and, unlike a single cancel, writes nothing to the log,
        /// whereas the plugin cancels every scheduled local notification.
        /// </summary>
        public void CancelAllLocalNotification()
        {
        }

        /// <summary>
        /// This stub does nothing, while the plugin clears the notifications already shown on the
        /// device.
        /// </summary>
        public void ClearNotifications()
        {
        }
    }

    // Sharing

    public enum eShareResult
    {
        CLOSED,
        FAILED
    }

    public delegate void SharingCompletion(eShareResult result);

    public interface IShareView
    {
    }

    public abstract class ShareImageUtility
    {
        public string Text { get; set; }

        /// <summary>No screen to capture here.</summary>
        public void AttachScreenShot()
        {
        }
    }

    public class ShareSheet : ShareImageUtility, IShareView
    {
        public string URL { get; set; }
    }

    public class SocialShareSheet : ShareSheet
    {
    }

    public abstract class SocialShareComposerBase : ShareImageUtility, IShareView
    {
    }

    public class FBShareComposer : SocialShareComposerBase
    {
    }

    public class TwitterShareComposer : SocialShareComposerBase
    {
    }

    public class MailShareComposer : ShareImageUtility, IShareView
    {
        public string Subject { get; set; }
    }

    public class MessageShareComposer : IShareView
    {
        public string Body { get; set; }
    }

    public class WhatsAppShareComposer : IShareView
    {
        public string Text { get; set; }
    }

    /// <summary>Every service reports available; every view is answered at once as closed by the user.</summary>
    public class Sharing
    {
        public bool IsFBShareServiceAvailable() => true;
        public bool IsTwitterShareServiceAvailable() => true;
        public bool IsMailServiceAvailable() => true;
        public bool IsMessagingServiceAvailable() => true;
        public bool IsWhatsAppServiceAvailable() => true;

        public void ShowView(IShareView shareView, SharingCompletion onCompletion)
        {
            onCompletion?.Invoke(eShareResult.CLOSED);
        }
    }

    // UI and utility

    public delegate void AlertDialogCompletion(string buttonPressed);

    public class UI
    {
        /// <summary>Answered at once with its button.</summary>
        public void ShowAlertDialogWithSingleButton(string title, string message, string button, AlertDialogCompletion onCompletion)
        {
            onCompletion?.Invoke(button);
        }

        /// <summary>
        /// This stub ignores the call, where the plugin anchors the next popover on a tablet at the
        /// last touch.
        /// </summary>
        public void SetPopoverPointAtLastTouchPosition()
        {
        }
    }

    public class Utility
    {
        public RateMyApp RateMyApp { get; } = new RateMyApp();
    }

    /// <summary>Never asks: the review prompt is not here.</summary>
    public class RateMyApp
    {
        public void AskForReview()
        {
        }

        public void UpdateParameters()
        {
        }
    }
}
