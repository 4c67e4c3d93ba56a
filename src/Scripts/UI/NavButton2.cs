/*
 * A navigation button that registers with the scene's MultiSceneManager under its Scene, asks it
 * to switch when clicked, and is told the outcome through OnSwitchedTo and OnSwitchedFrom, which
 * toggle whether it can be pressed. For the Museum, Powerups and Shop scenes it also listens to
 * the in-game notification manager and shows a badge. Start registers and subscribes, and
 * OnDestroy undoes both, keyed by the same scene value.
 */
using Game.Localization;
using Game.Model;
using Game.Model.Client;
using Game.Services;
using JetBrains.Annotations;
using UnityEngine;
using UnityEngine.UI;

namespace Scripts.UI
{
	[RequireComponent(typeof(Button))]
	public sealed class NavButton2 : MonoBehaviour, ISwitchable
	{
		public LocalizedString ButtonText;

		public Color normalColor;

		public Color activeColor;

		public Graphic icon;

		public Text text;

		public Graphic badgeIcon;

		public Text badgeText;

		public Scene scene = Scene.None;

		public bool NavigationEnabled = true;

		private readonly SceneManager SceneManager = Services.Current.SceneManager;

		private readonly SoundManager soundManager = Services.Current.SoundManager;

		private readonly GameSounds gameSounds = Services.Current.GameModel.GameSounds;

		private Button button;

		private MultiSceneManager multiSceneManager;

		private int badgeValue;

		/// <summary>
		/// True only between Start and OnDestroy; badge updates that arrive outside that window are
		/// dropped.
		/// </summary>
		private bool started;
		
		void Start()
		{
			button = GetComponent<Button>();
			text.text = ButtonText.Get();
			multiSceneManager = FindObjectOfType<MultiSceneManager>();
			multiSceneManager.Register(scene, this);
            started = true;
            // Subscribed after started is set, so a listener call made straight away still reaches
            // UpdateBadge.
            AddBadgeListener();
        }

        void OnDestroy()
        {
            started = false;
            RemoveBadgeListener();
            multiSceneManager.Unregister(scene, this);
        }

		[UsedImplicitly]
		public void OnClick()
		{
			if (scene != Scene.None && NavigationEnabled)
			{
				soundManager.PlaySFX(gameSounds.NavMenuButton, 0f, -1f);
				multiSceneManager.RequestSwitch(scene);
			}
		}

		public void OnSwitchedTo()
		{
			UpdateState(true);
		}

		public void OnSwitchedFrom()
		{
			UpdateState(false);
		}

		/// <summary>
		/// Only interactivity changes here: the active button cannot be clicked, so the current
		/// scene cannot be requested again.
		/// </summary>
		private void UpdateState(bool active)
		{
			if (active)
			{
				button.interactable = false;
			}
			else
			{
				button.interactable = true;
			}
		}

		private void AddBadgeListener()
		{
			IngameNotificationManager manager = Services.Current.IngameNotificationManager;
			// Other scenes get no badge listener; RemoveBadgeListener uses the same mapping, so
			// each add has a matching remove.
			switch (scene)
			{
				case Scene.Museum:
				manager.AddListener(IngameNotificationLocation.Museum, OnBadgeDataChanged);
				break;
				case Scene.Powerups:
				manager.AddListener(IngameNotificationLocation.Powerups, OnBadgeDataChanged);
				break;
				case Scene.Shop:
				manager.AddListener(IngameNotificationLocation.Shop, OnBadgeDataChanged);
				break;
			}
		}

        private void RemoveBadgeListener()
        {
            IngameNotificationManager manager = Services.Current.IngameNotificationManager;
            switch (scene)
            {
                case Scene.Museum:
                manager.RemoveListener(IngameNotificationLocation.Museum, OnBadgeDataChanged);
                break;
                case Scene.Powerups:
                manager.RemoveListener(IngameNotificationLocation.Powerups, OnBadgeDataChanged);
                break;
                case Scene.Shop:
                manager.RemoveListener(IngameNotificationLocation.Shop, OnBadgeDataChanged);
                break;
            }
        }

		/// <summary>
		/// Reduces the badge data to one int: the Number value, -1 for Exclamation, and 0 for None
		/// or any other type.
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
            if (!started)
            {
                return;
            }
			// -1 shows "!" and any other value shows its digits; 0 hides the badge icon, so for
			// example 3 shows "3" with the icon on.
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
