/*
 * Shows a badge for one in-game notification location, given in the inspector by its enum name, by
 * listening to the notification manager from Awake until OnDestroy.
 */
using System;
using Game.Services;
using UnityEngine;
using UnityEngine.UI;

namespace Scripts.UI
{
	public class NotificationBadge : MonoBehaviour
	{
		public string NotificationLocation;

		public Text badgeText;

		public Graphic badgeIcon;

		private bool initialized;

		private IngameNotificationLocation location;

		void Awake()
		{
			// Enum.Parse throws when the name matches no member; initialized then stays false, so
			// OnDestroy skips RemoveListener.
			location = (IngameNotificationLocation) Enum.Parse(typeof(IngameNotificationLocation), NotificationLocation);
			initialized = true;
			Services.Current.IngameNotificationManager.AddListener(location, OnBadgeDataChanged);
		}

		void OnDestroy()
		{
            if (initialized)
            {
                initialized = false;
                Services.Current.IngameNotificationManager.RemoveListener(location, OnBadgeDataChanged);
            }
		}

		/// <summary>
		/// None and any unknown type map to 0.
		/// </summary>
		private void OnBadgeDataChanged(BadgeData badgeData)
		{
			switch (badgeData.Type)
			{
				case BadgeType.Number:
					UpdateBadge(badgeData.Value);
					break;
				case BadgeType.Exclamation:
					UpdateBadge(-1);
					break;
				case BadgeType.None:
				default:
					UpdateBadge(0);
					break;
			}
		}

		private void UpdateBadge(int badgeValue)
		{
			if (!initialized)
			{
				return;
			}
			// -1 shows "!" and other values show their number; 0 hides the icon.
			if (badgeValue == -1)
			{ 
				badgeText.text = "!";
			}
			else
			{
				badgeText.text = badgeValue.ToString();
			}
			badgeIcon.gameObject.SetActive(badgeValue != 0);
		}
	}
}
