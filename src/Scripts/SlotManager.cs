/*
 * Drives the home-screen pack slots: a free slot, a daily slot and four numbered slots whose state
 * is Empty, Locked, Unlocking or Unlocked. Start binds each numbered slot to this manager and to
 * its model data, and Update ticks all six slots about ten times a second. Requests come in
 * through the public Request methods and go to the game manager, whose callbacks push new slot
 * data back with SetPack. After each change UpdateShowTapTounlock rechecks the four numbered
 * slots, and unlock requests open a shared popup that mirrors the slot's timer until it closes.
 */
using System;
using System.Linq;
using Game.Localization;
using Game.Model;
using Game.Model.Client;
using Game.Model.Shared;
using Game.Services;
using Scripts.Tutorial;
using Scripts.UI;
using UnityEngine;
using PackSlot = Scripts.UI.PackSlot;

namespace Scripts
{
	public class SlotManager : MonoBehaviour
	{
		public FreeSlot FreeSlot;
		public DailySlot DailySlot;
		public PackSlotPopup PackSlotPopup;
		public PackSlot Slot1;
		public PackSlot Slot2;
		public PackSlot Slot3;
		public PackSlot Slot4;

		private readonly GameModel gameModel = Services.Current.GameModel;
		private readonly GameManager gameManager = Services.Current.GameManager;
		private readonly UnityServices unityServices = Services.Current.UnityServices;
		private readonly AnalyticsManager analyticsManager = Services.Current.AnalyticsManager;

		// i don't want to mess with initializing slots in a custom editor
		private readonly PackSlot[] slots = new PackSlot[4];

		/// <summary>
		/// Real-time stamp of the last tick batch, used by Update to keep ticks at least 0.1 s
		/// apart.
		/// </summary>
		private float lastUpdateTime;

		/// <summary>
		/// Null outside the tutorial; a non-null value suppresses the unlock popup and the
		/// Unlocking-slot shortcut.
		/// </summary>
		private TutorialScript tutorial => TutorialScript.Current;

		private void Start()
		{
			// The popup starts hidden and is only shown by RequestUnlock.
			PackSlotPopup.gameObject.SetActive(false);

			// order of assignment is important, don't change
			slots[0] = Slot1;
			slots[1] = Slot2;
			slots[2] = Slot3;
			slots[3] = Slot4;

			// The numbers 1 to 4 match each slot's position in slots plus one, which the
			// NewPackSlotIndex lookup below relies on.
			Slot1.RegisterSlotManager(1, this);
			Slot2.RegisterSlotManager(2, this);
			Slot3.RegisterSlotManager(3, this);
			Slot4.RegisterSlotManager(4, this);

			// The free and daily slots are ticked but are not in slots, so UpdateShowTapTounlock
			// and the Unlocking checks never look at them.
			FreeSlot.SetPack(gameModel.FreePackSlot, false);
			DailySlot.SetPack(gameModel.DailyPackSlot);
			Slot1.SetPack(gameModel.PackSlot1, true);
			Slot2.SetPack(gameModel.PackSlot2, true);
			Slot3.SetPack(gameModel.PackSlot3, true);
			Slot4.SetPack(gameModel.PackSlot4, true);

			// NewPackSlotIndex is one-based, with 0 meaning no new pack; for example 3 plays the
			// arrival animation on Slot3, and the other slot animations wait until it finishes. It
			// is cleared right away so a later Start does not replay it.
			if (gameManager.NewPackSlotIndex > 0)
			{
				slots[gameManager.NewPackSlotIndex - 1].AnimateAsNew(() =>
				{
					UpdateShowTapTounlock(true);
					Slot1.StartAnimations();
					Slot2.StartAnimations();
					Slot3.StartAnimations();
					Slot4.StartAnimations();
				});
				gameManager.NewPackSlotIndex = 0;
			}
			else
			{
				UpdateShowTapTounlock(false);
				Slot1.StartAnimations();
				Slot2.StartAnimations();
				Slot3.StartAnimations();
				Slot4.StartAnimations();
			}
		}

		private void Update()
		{
			var t = Time.realtimeSinceStartup;
			// realtimeSinceStartup ignores time scale, so ticks keep their 0.1 s spacing even when
			// the game is slowed or paused.
			if (t - lastUpdateTime > 0.1f)
			{
				lastUpdateTime = t;
				FreeSlot.UpdateTick();
				DailySlot.UpdateTick();
				Slot1.UpdateTick();
				Slot2.UpdateTick();
				Slot3.UpdateTick();
				Slot4.UpdateTick();
			}
		}

		/// <summary>
		/// Only a slot that is Unlocking may advance; any other state, or a rejection from the game
		/// manager, runs conflict instead.
		/// </summary>
		public void RequestAdvanceToUnlocked(PackSlot slot, Action conflict)
		{
			var slotState = slot.GetState();
			if (slotState != PackSlot.State.Unlocking)
			{
				conflict.Invoke();
				return;
			}

			gameManager.RequestSlotAdvance(slot.SlotIndexOneBased,
				packSlot =>
				{
					slot.SetPack(packSlot, false);
					UpdateShowTapTounlock(true);
				}, conflict);
		}

		public void RequestAdvanceOrUnlock(PackSlot slot)
		{
			// Read before any request so the analytics in the callbacks label the pack that was
			// tapped, even after SetPack has replaced the slot data.
			var packType = gameModel.PackSlots[slot.SlotIndexZeroBased].PackType;

			// don't do anything until pack is advanced
			switch (slot.GetState())
			{
				case PackSlot.State.Empty:
					break;
				case PackSlot.State.Locked:
					// The tutorial skips this check, so during it a Locked tap always goes
					// straight to a slot advance.
					if (tutorial == null)
					{
						// if any of the other slot is unlocking, request unlock
						if (slots.Any(s => s.GetState() == PackSlot.State.Unlocking))
						{
							RequestUnlock(slot);
							break;
						}
					}

					// Failures are ignored here; on success the slot is redrawn and the start of
					// unlocking is logged only if the new state really is Unlocking.
					gameManager.RequestSlotAdvance(slot.SlotIndexOneBased,
						packSlot =>
						{
							slot.SetPack(packSlot, false);

							if (slot.GetState() == PackSlot.State.Unlocking)
							{
								// analytics
								var packLabel = packType.ToAnalyticsString();
								var hourOfDay = DateTime.Now.ToString("HH");
								analyticsManager.LogEvent("Pack", "StartUnlocking", "Pack_" + packLabel, 1);
								analyticsManager.LogEvent("Pack", "StartUnlocking", "HourOfDay_" + hourOfDay, 1);
							}

							UpdateShowTapTounlock(true);
						},
						() => { });

					break;
				case PackSlot.State.Unlocking:
					RequestUnlock(slot);
					break;
				case PackSlot.State.Unlocked:
					// Claiming redraws the slot with the returned data, logs the opening and
					// switches to the pack-opening scene.
					gameManager.ClaimSlotReward(slot.SlotIndexOneBased,
						(packSlot, rewardPack) =>
						{
							slot.SetPack(packSlot, false);
							// analytics
							var packLabel = packType.ToAnalyticsString();
							var hourOfDay = DateTime.Now.ToString("HH");
							analyticsManager.LogEvent("Pack", "Open", "Pack_" + packLabel, 1);
							analyticsManager.LogEvent("Pack", "Open", "HourOfDay_" + hourOfDay, 1);
							Services.Current.SceneManager.ChangeScene(Scene.PackOpening, Scene.Home, reload: false);
						});
					break;
				default:
					// Reached only if State gains a value not handled above.
					throw new ArgumentOutOfRangeException();
			}
		}

		/// <summary>
		/// Opens the speed-up popup for a slot. The popup, the overlay and the slot's timer
		/// callback are tied together: every way of closing it (timer reaching zero, overlay tap,
		/// confirm) first clears OnTimerUpdated so the slot stops writing into a hidden popup.
		/// </summary>
		public void RequestUnlock(PackSlot slot)
		{
			if (tutorial != null)
			{
				return;
			}

			// setup popup
			var reward = gameModel.PackRewards.GetRewardSpecification(slot.PackSlotData.PackType, slot.PackSlotData.League);
			PackSlotPopup.SetPackInfo(slot.PackSlotData.PackType, reward, slot.GetState() == PackSlot.State.Unlocking);
			// An Unlocking slot leaves the time text empty for the timer callback to fill; a
			// Locked slot shows its full duration.
			PackSlotPopup.TimeLeftText.text = slot.GetState() == PackSlot.State.Unlocking ? string.Empty : slot.DurationText.text;
			PackSlotPopup.OpenNowCostText.text = slot.AmountText.text;
			PackSlotPopup.LeagueText.text = slot.LeagueText.text;
			// Keeps the popup's time and gem cost in step with the slot; when the countdown
			// reaches 0 there is nothing left to buy, so the popup closes itself.
			slot.OnTimerUpdated = (secondsLeft, timerText, costText) =>
			{
				PackSlotPopup.TimeLeftText.text = timerText;
				PackSlotPopup.OpenNowCostText.text = costText;
				if (secondsLeft == 0)
				{
					slot.OnTimerUpdated = null;
					HidePopupAndOverlay();
				}
			};

			// setup overlay action to close popup
			unityServices.ShowOverlay(PackSlotPopup.transform, () =>
			{
				slot.OnTimerUpdated = null;
				HidePopupAndOverlay();
			});

			// show popup
			PackSlotPopup.Show(() =>
			{
				slot.OnTimerUpdated = null;
				var packType = gameModel.PackSlots[slot.SlotIndexZeroBased].PackType;
				var hcAmount = 0;
				// The cost is read from the displayed text for analytics only; if it does not
				// parse, hcAmount stays 0.
				int.TryParse(slot.AmountText.text, out hcAmount);
				HidePopupAndOverlay(0.05f);
				// execute action
				gameManager.RequestSlotUnlock(slot.SlotIndexOneBased,
					packSlot =>
					{
						slot.SetPack(packSlot, false);

						// Only a slot that actually ended up Unlocked counts as a speed-up for
						// analytics.
						if (slot.GetState() == PackSlot.State.Unlocked)
						{
							// analytics
							var packLabel = packType.ToAnalyticsString();
							var hourOfDay = DateTime.Now.ToString("HH");
							analyticsManager.LogEvent("Pack", "SpeedUp", "Pack_" + packLabel, 1);
							analyticsManager.LogEvent("Pack", "SpeedUp", "HourOfDay_" + hourOfDay, 1);
							analyticsManager.LogEvent("Pack", "SpeedUp", "HC_Amount", hcAmount);
						}

						UpdateShowTapTounlock(true);
					},
					// not enough money
					() =>
					{
						// Closing the not-enough-gems popup hands control back to the slot through
						// OnUserAction.
						unityServices.ShowGetMorePopup(
							LocalizedString.YOU_DO_NOT_HAVE_ENOUGH_GEMS.Get(),
							LocalizedString.GET_MORE.Get(),
							true,
							// do nothing
							() => { },
							// on close
							() => { slot.OnUserAction(); });
					});
			});
		}

		private void HidePopupAndOverlay(float delay = 0f)
		{
			unityServices.HideOverlay(delay);
			PackSlotPopup.Hide();
		}

		/// <summary>
		/// Tap-to-unlock hints show on every numbered slot while none is Unlocking and hide on all
		/// of them once one is; animate picks whether the change is animated.
		/// </summary>
		private void UpdateShowTapTounlock(bool animate)
		{
			// show or hide tap to unlock text
			var noneUnlocking = slots.All(s => s.GetState() != PackSlot.State.Unlocking);
			foreach (var packSlot in slots)
			{
				packSlot.ShowTapToUnlock(noneUnlocking, animate);
			}
		}
	}
}
