/*
 * Keeps one badge per in-game location and sends it to listeners registered for that location.
 * Each location has a flag that gates sending. While the flag is off, badge changes are stored but
 * not sent, and turning it on sends the stored badge at once. A new listener is called straight
 * away with the current badge, or with an empty one while its location is disabled. BadgeData is
 * the value passed to listeners: a badge type plus a count used by numeric badges.
 */
using System;
using System.Collections.Generic;
using Commons;
using Commons.Logging;

namespace Game.Services
{
	public struct BadgeData
	{
		/// <summary>
		/// Starting badge for every location, and what a new listener gets while its location is
		/// disabled.
		/// </summary>
		public static readonly BadgeData Empty = new BadgeData(BadgeType.None);
		
		public readonly BadgeType Type;
		public readonly int Value;

		public BadgeData(BadgeType type)
		: this(type, 0)
		{
		}

		public BadgeData(BadgeType type, int value)
		{
			this.Type = type;
			this.Value = value;
		}
	}

	public class IngameNotificationManager
	{
		private const string TAG = "Badges";

		private readonly DebugLogger logger;

		private IDictionary<IngameNotificationLocation, NotificationLocation> notificationLocations = new Dictionary<IngameNotificationLocation, NotificationLocation>();
		private ListenerMap<IngameNotificationLocation, BadgeData> listenerMap = new ListenerMap<IngameNotificationLocation, BadgeData>();

		public IngameNotificationManager(DebugLogger logger)
		{
			this.logger = logger;
			// Only these six locations are keys; any other location makes the dictionary indexer
			// throw KeyNotFoundException.
			notificationLocations.Add(IngameNotificationLocation.Museum, new NotificationLocation(true, BadgeData.Empty));
			notificationLocations.Add(IngameNotificationLocation.Powerups, new NotificationLocation(true, BadgeData.Empty));
			notificationLocations.Add(IngameNotificationLocation.Shop, new NotificationLocation(true, BadgeData.Empty));
			notificationLocations.Add(IngameNotificationLocation.Mentors, new NotificationLocation(true, BadgeData.Empty));
			notificationLocations.Add(IngameNotificationLocation.Achievements, new NotificationLocation(true, BadgeData.Empty));
			notificationLocations.Add(IngameNotificationLocation.Settings, new NotificationLocation(true, BadgeData.Empty));
		}

		public void EnableNotifications(IngameNotificationLocation location)
		{
			// Only a change from off to on sends the stored badge, so repeated enables do not
			// notify again.
			if (!notificationLocations[location].NotifyListeners)
			{
				notificationLocations[location].NotifyListeners = true;
				NotifyListeners(location);
			}
		}

		public void EnableNotifications()
		{
			EnableNotifications(true);
		}

		public void DisableNotifications()
		{
			EnableNotifications(false);
		}

		public void EnableNotifications(bool enable)
		{
			// Calls the manager held by Services.Current, not necessarily this instance, and
			// applies the chosen action to all six locations.
			var action = enable ? (Action<IngameNotificationLocation>) Services.Current.IngameNotificationManager.EnableNotifications : Services.Current.IngameNotificationManager.DisableNotifications;
			
			action(IngameNotificationLocation.Museum);
			action(IngameNotificationLocation.Powerups);
			action(IngameNotificationLocation.Shop);
			action(IngameNotificationLocation.Mentors);
			action(IngameNotificationLocation.Achievements);
			action(IngameNotificationLocation.Settings);
		}

		public void DisableNotifications(IngameNotificationLocation location)
		{
			// Stops future sends only; listeners keep the last badge they received.
			notificationLocations[location].NotifyListeners = false;
		}

		public void UnsetBadge(IngameNotificationLocation location)
		{
			SetBadge(location, new BadgeData(BadgeType.None));
		}

		public void SetBadge(IngameNotificationLocation location)
		{
			SetBadge(location, new BadgeData(BadgeType.Exclamation));
		}

		public void SetBadge(IngameNotificationLocation location, int value)
		{
			// Zero or negative counts clear the badge: a value of 3 shows Number 3, while 0 or -2
			// shows None.
			if (value > 0)
			{
				SetBadge(location, new BadgeData(BadgeType.Number, value));
			}
			else
			{
				SetBadge(location, new BadgeData(BadgeType.None));
			}
		}

		private void SetBadge(IngameNotificationLocation location, BadgeData badgeData)
		{
			// Stored even while notifications are off, so a later EnableNotifications reports it.
			notificationLocations[location].BadgeData = badgeData;
			NotifyListeners(location);
		}

		public void AddListener(IngameNotificationLocation location, Action<BadgeData> listener)
		{
			// Registered before being invoked, so the listener receives the current badge and
			// every later change.
			this.listenerMap.AddListener(location, listener);
			
			if (notificationLocations != null)
			{
				var badgeData = notificationLocations[location].NotifyListeners ? notificationLocations[location].BadgeData : BadgeData.Empty;
				listener.Invoke(badgeData);
			}
		}

		public void RemoveListener(IngameNotificationLocation location, Action<BadgeData> listener)
		{
			this.listenerMap.RemoveListener(location, listener);
		}

		private void NotifyListeners(IngameNotificationLocation location)
		{
			if (notificationLocations[location].NotifyListeners)
			{
				listenerMap.NotifyListeners(location, notificationLocations[location].BadgeData);
			}
		}

		private class NotificationLocation
		{
			public bool NotifyListeners;
			public BadgeData BadgeData;
			
			public NotificationLocation(bool notifyListeners, BadgeData badgeData)
			{
				this.NotifyListeners = notifyListeners;
				this.BadgeData = badgeData;
			}
		}
	}
}
