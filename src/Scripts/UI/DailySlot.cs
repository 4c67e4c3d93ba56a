/*
 * One daily pack slot with four states, which decide the visible texts and background and feed the
 * Animator's "State" integer. SetPack classifies the slot data. Enough wins make it Unlocked; a
 * start time still ahead on the server clock makes it Empty with a countdown; anything else makes
 * it Locked with a wins bar. UpdateTick is called from outside and refreshes the countdown only
 * while the slot is Empty. It reports seconds, text and price through OnTimerUpdated and
 * re-applies the slot data at zero. Tapping an Unlocked slot logs the hour and claims the pack.
 */
using System;
using Commons;
using Commons.Unity;
using Commons.Unity.UI;
using DG.Tweening;
using Game.Localization;
using Game.Model;
using Game.Model.Client;
using Game.Model.Shared;
using Game.Services;
using JetBrains.Annotations;
using UnityEngine;
using UnityEngine.UI;

namespace Scripts.UI
{
	[ExecuteInEditMode]
	public class DailySlot : MonoBehaviour
	{
		public enum State
		{
			Uninitialized,
			Empty,
			Locked,
			Unlocked
		}

		#region PrefabBindings
		/// <summary>
		/// The enum's integer is what the Animator's State parameter receives, so reordering the
		/// members changes which animation each state picks.
		/// </summary>
		[SerializeField] private State state;

		[Header("Prefab Bindings")]
		public Image DefaultBackground;
		public Image EffectBackground;
		public Image TapToUnlockImage;
		public Text TapToUnlockText;

		public Text TimerText;
		public Text CollectText;
		
		public Image Pack;
		public Text PackText;
		public Text LeagueText;
		public Text DurationText;
		public Text MessageText;

		public ProgressBarScript ProgressBar;

		[Header("Sprites")]
		public Sprite EmptySlotIcon;
		
		public Sprite UnlockingBackground;
		public Sprite UnlockedBackground;
		
		#endregion
		
		#region Fields
		[SerializeField] private Animator Animator;
		private SlotManager slotManager;
		
		private int price;
		private int secondsLeft;
		private DateTime UnlockTime = DateTime.MaxValue;
		private Retry slotUnlockRequest;
		private bool showTapToUnlock;
		
		private Sprite packSprite;
		#endregion
		
		#region Properties

		public int SlotIndexOneBased { get; private set; }

		public int SlotIndexZeroBased {
			get { return SlotIndexOneBased - 1; }
		}
		public DailyPackSlot PackSlotData { get; private set; }
		public RectTransform PackRectTransform { get; private set; }

		public Action<int, string, string> OnTimerUpdated { get; set; }
		#endregion

		#region Texts

		/// <summary>
		/// Unit labels are localized once, when the component instance is constructed.
		/// </summary>
		readonly string H = LocalizedString.H.Get();
		readonly string M = LocalizedString.M.Get();
		readonly string S = LocalizedString.S.Get();

		#endregion
		
		/// <summary>
		/// Read from Services.Current at construction, so the services must exist before any
		/// DailySlot is created or loaded.
		/// </summary>
		readonly GameModel gameModel = Services.Current.GameModel;
		readonly GameManager gameManager = Services.Current.GameManager;

		#region Functions

		public void ShowTapToUnlock(bool show, bool animate)
		{
			// The badge shows only while the slot is Locked and show is true. The pop-in from
			// scale 0 to 1 over 0.4 s plays only when the request changes from false to true.
			TapToUnlockImage.gameObject.SetActive(state == State.Locked && show);
			
			if (!showTapToUnlock && show && animate)
			{
				TapToUnlockImage.rectTransform.localScale = new Vector3(0, 0, 0);
				TapToUnlockImage.rectTransform.DOScale(1, 0.4f).SetEase(Ease.OutQuad);
			}
			
			showTapToUnlock = show;
		}

		private void Awake()
		{
			// The Animator stays off until StartAnimations.
			Animator.enabled = false;

			PackRectTransform = Pack.rectTransform;
			CollectText.text = LocalizedString.COLLECT.Get();
			PackText.text = LocalizedString.PACK_SLOT.Get();
			TimerText.text = string.Empty;
			
			ChangeState(State.Uninitialized);
		}

		private void OnEnable()
		{
			Animator.SetInteger("State", (int) state);
		}

		public State GetState()
		{
			return state;
		}

		public void RegisterSlotManager(int slotIndex, SlotManager slotManager)
		{
			SlotIndexOneBased = slotIndex;
			this.slotManager = slotManager;
		}

		public void SetPack(DailyPackSlot packSlot)
		{
			PackSlotData = packSlot;

			TimerText.text = string.Empty;
			
			// StartTime is in milliseconds; the resulting time is compared with the server clock,
			// not the device clock.
			UnlockTime = packSlot.StartTime.ToDateTimeFromMilliseconds();
			packSprite = packSlot.Type.GetSprite();

			// Wins are checked first, so a slot with Current >= Total is Unlocked even if its
			// start time is still ahead.
			if (packSlot.Current >= packSlot.Total)
			{
				ChangeState(State.Unlocked);
			}
			else if (UnlockTime > gameManager.ServerTimeNow)
			{
				ChangeState(State.Empty);
			}
			else
			{
				// The range is set only for Locked, the only state that shows the bar.
				ProgressBar.SetRange(0, packSlot.Total, packSlot.Current, (start, value, end) => value + " / " + end);
				ChangeState(State.Locked);
			}
		}

		public void StartAnimations()
		{
			Animator.enabled = true;
		}

		[UsedImplicitly]
		public void OnUserAction()
		{
			if (state == State.Unlocked)
			{
				// The hour comes from the device's local clock, unlike the countdown; "HH" gives
				// two 24-hour digits, such as "HourOfDay_07". Both callbacks passed to
				// ClaimDailyPack do nothing.
				string hourOfDay = DateTime.Now.ToString("HH");
				Services.Current.AnalyticsManager.LogEvent("Pack", "OpenDailyPack", "HourOfDay_" + hourOfDay);
				
				gameManager.ClaimDailyPack(() => { },
					() => { });
			}
		}

		public void UpdateTick()
		{
			if (state == State.Empty)
			{
				UpdateTimer();
			}
		}

		private void ChangeState(State newState)
		{
			MessageText.gameObject.SetActive(newState == State.Locked || newState == State.Empty);
			ProgressBar.gameObject.SetActive(newState == State.Locked);
			TimerText.gameObject.SetActive(newState == State.Empty);
			CollectText.gameObject.SetActive(newState == State.Unlocked);

			// Only Unlocked uses the effect background.
			bool isDefaultBackground = newState == State.Uninitialized || newState == State.Empty || newState == State.Locked;
			
			DefaultBackground.gameObject.SetActive(isDefaultBackground);
			EffectBackground.gameObject.SetActive(!isDefaultBackground);

			// The Uninitialized change in Awake runs before any SetPack, while packSprite is still
			// null, so Pack's sprite is left untouched.
			if (packSprite != null)
			{
				Pack.sprite = packSprite;
			}

			switch (newState)
			{
				case State.Uninitialized:
					break;
				case State.Empty:
					MessageText.text = "NEXT IN";
					break;
				case State.Locked:
					MessageText.text = "WINS\nTO OPEN";
					break;
				case State.Unlocked:
					MessageText.text = string.Empty;
					break;
				default:
					throw new ArgumentOutOfRangeException();
			}

			state = newState;
			Animator.SetInteger("State", (int) newState);
		}

		private void UpdateTimer()
		{
			float timeLeftInSeconds = (float)(UnlockTime - gameManager.ServerTimeNow).TotalSeconds;

			// Ceiling shows 1 until the time has fully elapsed, so 12.3 s reads as 13; Max clamps
			// an overdue slot to 0.
			int newSecondsLeft = (int) Math.Max(0, Math.Ceiling(timeLeftInSeconds));

			if (newSecondsLeft != secondsLeft)
			{
				secondsLeft = newSecondsLeft;
				string timeLeft = FormatTimerText(secondsLeft);
				TimerText.text = timeLeft;
				
				// The price is charged per started minute: with UnlockCostPerHour 60 and 125 s
				// left, the minutes are ceil(2.08) = 3, giving a price of 1 * 3 = 3.
				int newPrice = (int) Math.Ceiling(gameModel.UnlockCostPerHour / 60f * (Math.Ceiling(secondsLeft / 60f)));
				// OnTimerUpdated fires once per whole-second change, carrying the current price in
				// both branches.
				if (newPrice != price)
				{
					price = newPrice;
					string priceText = price.ToString();
					if (OnTimerUpdated != null)
					{
						OnTimerUpdated(newSecondsLeft, timeLeft, priceText);
					}
				}
				else
				{
					if (OnTimerUpdated != null)
					{
						OnTimerUpdated(newSecondsLeft, timeLeft, price.ToString());
					}
				}
			}

			// Ticks only call this while the state is Empty; at 0 the slot is applied again, which
			// shows it Locked with its wins bar, or Unlocked with enough wins.
			if (secondsLeft == 0 && state == State.Empty)
			{
				SetPack(PackSlotData);
			}
		}

		/// <summary>
		/// Shows the two largest units, each label wrapped in a size-28 rich-text tag. For example,
		/// 3725 s gives 1 hour 2 minutes with the seconds dropped, 3600 gives hours only, 125 gives
		/// 2 minutes 5 seconds, and 59 gives seconds only.
		/// </summary>
		private string FormatTimerText(int timeLeft)
		{
			int hours = timeLeft / 3600;
			timeLeft -= hours * 3600;
			int minutes = timeLeft / 60;
			int seconds = timeLeft - minutes * 60;

			if (hours > 0)
			{
				if (minutes > 0)
				{
					return hours + "<size=28>" + H + "</size> " + minutes + "<size=28>" + M + "</size>";
				}
				return hours + "<size=28>" + H + "</size>";
			}

			if (minutes > 0)
			{
				return minutes + "<size=28>" + M + "</size> " + seconds + "<size=28>" + S + "</size>";
			}
			return seconds + "<size=28>" + S + "</size>";
		}
		
		#endregion
	}
}
