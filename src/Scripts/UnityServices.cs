/*
 * Keeps one persistent instance that owns the shared UI layers (overlay, bottom overlay, spinner,
 * popups) and a real-time action scheduler. The first instance to awake registers itself in
 * Services.Current and survives scene loads, and later copies destroy themselves. Popups share the
 * single Overlay: their Show methods cancel any pending delayed hide, set a tap handler and
 * activate the overlay, while the Hide methods clear the handler and deactivate it. Scheduled
 * actions sit in a priority queue, and only the head has a running wait coroutine, which
 * ScheduleNext retargets after each insert, cancel or firing.
 */
using System;
using System.Collections;
using Commons;
using Game;
using Game.Logic;
using Game.Model.Shared;
using Game.Services;
using Scripts.Tutorial;
using Scripts.UI;
using Commons.Unity;
using UnityEngine;
using UnityEngine.Audio;
		
namespace Scripts
{
	public class UnityServices : MonoBehaviour
	{
#pragma warning disable 649
        public AudioSource[] SoundAudioSource;
        public AudioSource MusicAudioSource;
        public AudioMixerGroup AudioMixerMusic;
        public AudioMixerGroup AudioMixerSFX;
        public TutorialScript TutorialScriptInstance;

        public int Debug1 = 1;
        public int Debug2 = 1;

        public GameObject BottomOverlay;
        public GameObject Overlay;
        public GameObject ScreenOverlay;
        public MessagePopup MessagePopup;
        public MessagePopup GetMorePopup;
        public NewSeasonPopup NewSeasonPopup;
        public MessageToast MessageToast;
        public GameObject SpinnerScreen;
        public GameObject ConnectionErrorPopup;
        public GameObject PlainBackground;
        public AchievementNotification AchievementNotification;
        public GameObject AchievementsScreen;
        [SerializeField] private HeaderScript header;
#pragma warning restore 649

        /// <summary>
        /// Handlers run by the two OnXPressed methods; while one is null, taps on that overlay do
        /// nothing.
        /// </summary>
        private Action OnBottomOverlayPressedHandler;
        private Action OnOverlayPressedHandler;

	    /// <summary>
	    /// Pending DelayHideOverlay run. The Show methods stop it, so a hide started for the
	    /// previous popup cannot close the overlay that was just reopened.
	    /// </summary>
	    private Coroutine delayHideOverlay;

		public Camera MainCamera { get; private set; }
        public HeaderScript Header { get; private set; }
        
        public void OnBottomOverlayPressed()
        {
            if (OnBottomOverlayPressedHandler != null)
            {
                OnBottomOverlayPressedHandler();
            }
        }

        public void OnOverlayPressed()
        {
            if (OnOverlayPressedHandler != null)
            {
                OnOverlayPressedHandler();
            }
        }

	    public void ShowMessagePopup(String messageText, String hilightText, String priceText, bool showGemsCurrency, Action onConfirm, Action onDismiss)
	    {
            if (delayHideOverlay != null)
            {
                StopCoroutine(delayHideOverlay);
                delayHideOverlay = null;
            }

            // A tap on the overlay counts as dismissing: the popup hides and onDismiss runs.
            this.OnOverlayPressedHandler = delegate
	        {
                this.HideMessagePopup();
                onDismiss();
	        };

            MessagePopup.SetTexts(messageText, hilightText, priceText, showGemsCurrency);
            MessagePopup.Show(delegate
            {
                // Confirming keeps the overlay for 0.05 s more, whereas dismissing hides it with
                // no delay.
                this.HideMessagePopup(0.05f);
                onConfirm();
            });

			Overlay.SetActive(true);
		}
		
		public void ShowGetMorePopup(String messageText, String buttonText, bool weTalkingAboutGems, Action onConfirm, Action onDismiss)
	    {
            if (delayHideOverlay != null)
            {
                StopCoroutine(delayHideOverlay);
                delayHideOverlay = null;
            }

            this.OnOverlayPressedHandler = delegate
	        {
                this.HideGetMorePopup();
                onDismiss();
	        };

            // This popup has no highlight text, and weTalkingAboutGems also selects which currency
            // it shows.
            GetMorePopup.SetTexts(messageText, string.Empty, buttonText, weTalkingAboutGems);
            GetMorePopup.Show(delegate
            {
                this.HideGetMorePopup();
                onConfirm();
                // After confirming, runs the header's gems or coins action matching the currency
                // the popup was about.
                if (weTalkingAboutGems)
                {
                    Services.Current.UnityServices.Header.OnGemsClicked();
                }
                else
                {
                    Services.Current.UnityServices.Header.OnCoinsClicked();
                }
            });

			Overlay.SetActive(true);
		}

        public void ShowNewSeasonPopup(String seasonCompletedText, int rank, int trophies, int rewardPacksAmount, int rewardGemsAmount, int rewardLegendaryTrophiesAmount, int trophyCap, Action onClaimReward)
        {
            if (delayHideOverlay != null)
            {
                StopCoroutine(delayHideOverlay);
                delayHideOverlay = null;
            }

            // Unlike the other popups, this leaves OnOverlayPressedHandler unchanged; closing goes
            // through the claim callback.
            NewSeasonPopup.SetTexts(seasonCompletedText, rank, trophies, rewardPacksAmount, rewardGemsAmount, rewardLegendaryTrophiesAmount, trophyCap);
            NewSeasonPopup.Show(delegate
            {
                HideNewSeasonPopup();
                onClaimReward();
            });

            Overlay.SetActive(true);
        }
	     
		public void ShowBottomOverlay(Transform content, Action onBottomOverlayTapped)
		{
            this.OnBottomOverlayPressedHandler = onBottomOverlayTapped;

            // Passing true keeps the content's world position while it moves under the bottom
            // overlay.
            content.SetParent(BottomOverlay.transform, true);

            BottomOverlay.SetActive(true);
		}
		
		public void ShowOverlay(Transform content, Action onOverlayTapped)
		{
            if (delayHideOverlay != null)
            {
                StopCoroutine(delayHideOverlay);
                delayHideOverlay = null;
            }

            this.OnOverlayPressedHandler = onOverlayTapped;

			content.SetParent(Overlay.transform, true);

			Overlay.SetActive(true);
		}
   
        public void ShowSpinnerScreen(bool fadeIn = true, bool showDefaultBackground = false, bool showFadedDefaultBackground = false)
        {
	        // Starts transparent; when fadeIn is false, the Animator's nofade flag is set, and its
	        // effect lies in the animator controller.
	        SpinnerScreen.GetComponent<CanvasGroup>().alpha = 0;

            PlainBackground.gameObject.SetActive(showDefaultBackground);
            // Find returns null when the child is absent, so the faded background is optional.
            Transform faded = SpinnerScreen.transform.Find("DefaultBackground");

            if (faded != null)
            {
                faded.gameObject.SetActive(showFadedDefaultBackground);
            }

            SpinnerScreen.SetActive(true);
            if (!fadeIn)
                SpinnerScreen.GetComponent<Animator>().SetBool("nofade", true);
	    }
		
		/// <summary>
		/// The popup hides at once; the overlay and its handler are cleared after the delay, and
		/// the coroutine is stored so a following Show can cancel it.
		/// </summary>
		public void HideMessagePopup(float delay = 0f)
	    {
			MessagePopup.Hide();
			delayHideOverlay = StartCoroutine(DelayHideOverlay(delay));
		}
        
        public void ShowConnectionErrorPopup()
        {
            ConnectionErrorPopup.SetActive(true);
        }
		
		/// <summary>
		/// Waits in scaled time, unlike the scheduler below, which uses real time.
		/// </summary>
		private IEnumerator DelayHideOverlay(float delay)
		{
			yield return new WaitForSeconds(delay);
			OnOverlayPressedHandler = null;
			Overlay.SetActive(false);

			yield return null;
		}

		/// <summary>
		/// Hides synchronously and leaves delayHideOverlay alone.
		/// </summary>
		public void HideGetMorePopup()
		{
			OnOverlayPressedHandler = null;
			GetMorePopup.Hide();
			Overlay.SetActive(false);
		}

        public void HideNewSeasonPopup()
        {
            OnOverlayPressedHandler = null;
            NewSeasonPopup.Hide();
            Overlay.SetActive(false);
        }

	    public void HideBottomOverlay()
	    {
			OnBottomOverlayPressedHandler = null;
			BottomOverlay.SetActive(false);
		}
		
		/// <summary>
		/// Only clears the handler and deactivates the overlay; content reparented under Overlay
		/// stays there.
		/// </summary>
		public void HideOverlay(float delay = 0f)
		{
			delayHideOverlay = StartCoroutine(DelayHideOverlay(delay));
        }
        
        public void HideSpinnerScreen()
        {
            SpinnerScreen.SetActive(false);
            PlainBackground.gameObject.SetActive(false);
        }

        public void ShowAchievementsScreen(bool show = true)
        {
            AchievementsScreen.SetActive(show);
        }

        /// <summary>
        /// After the delay, fetches achievements and queues a notification for each one whose
        /// LastSeenProgress is below its CurrentProgress.
        /// </summary>
        public void ShowAchievementNotifications(float delay = 0f)
        {
            CallWithDelay(delay, delegate
            {
                Services.Current.GameManager.Parallel.GetAchievements(delegate (AchievementCollection achievementCollection)
                {
                    for (int i = 0; i < achievementCollection.Achievements.Count; i++)
                    {
                        if (achievementCollection.Achievements[i].LastSeenProgress < achievementCollection.Achievements[i].CurrentProgress)
                        {
                            AchievementNotification.EnqueueNotification(achievementCollection.Achievements[i]);
                        }
                    }
                }, delegate (string error)
                {
                    Debug.LogError("ERROR: " + error);
                });
            });
        }

        public void UpdateAchievements()
        {
            Services.Current.GameManager.GetAchievements(delegate (AchievementCollection achievementCollection)
            {
                // Do nothing, it is only for updating the achievements
            }, delegate (string error)
            {
                Debug.LogError("ERROR: " + error);
            });
        }

        /// <summary>
        /// Returns the coroutine, so a caller can stop it before the action runs.
        /// </summary>
        public Coroutine CallWithDelay(float delay, Action action)
        {
            return StartCoroutine(WithDelay(delay, action));
        }

        private IEnumerator WithDelay(float delay, Action action)
        {
            yield return Cached.WaitForSeconds(delay);

            action();
        }

        /// <summary>
        /// ScheduleNext treats Peek as the action to wait for next; entries are compared by Time.
        /// </summary>
        private Commons.PriorityQueue<ScheduledAction> scheduledActions = new Commons.PriorityQueue<ScheduledAction>(); 

	    private void Awake()
	    {
            // Singleton guard: only the first instance registers itself.
            if (Services.Current.UnityServices == null)
            {
                DontDestroyOnLoad(gameObject);

                Commons.Unity.Routine.SetManager(this);

                MainCamera = GetComponent<Camera>();
                Header = this.header;
                // The overlay and the spinner start hidden.
                Overlay.SetActive(false);
                SpinnerScreen.SetActive(false);

                Services.Current.UnityServices = this;
            }
            else
            {
                // Removes the duplicate in the same frame and keeps the registered instance.
                DestroyImmediate(gameObject);
            }
	    }

        /// <summary>
        /// Ordered by due Time on the real-time clock; equal times compare as 0. Cancelling matches
        /// by reference, so keep the returned object.
        /// </summary>
        public class ScheduledAction : IComparable<ScheduledAction>
        {
            public ScheduledAction(float time, Action action)
            {
                Time = time;
                Action = action;
            }

            public float Time { get; private set; }
            public Action Action { get; private set; }

            public int CompareTo(ScheduledAction other)
            {
                if (Time < other.Time)
                {
                    return -1;
                }
                else if (Time > other.Time)
                {
                    return 1;
                }
                else
                {
                    return 0;
                }
            }
        }

	    /// <summary>
	    /// Quitting is reported to the notification manager as a pause.
	    /// </summary>
	    private void OnApplicationQuit()
	    {
            Services.Current.NotificationManager.OnApplicationPause(true);
	    }

        private void OnApplicationPause(bool pauseStatus)
        {
            Services.Current.NotificationManager.OnApplicationPause(pauseStatus);
	    }

        public ScheduledAction ScheduleActionWithDelay(float delayInSeconds, Action action)
        {
            // The unscaled clock is unaffected by time scale: at 12.0 with a delay of 3, the
            // action is due at 15.0.
            return ScheduleActionAtTime(Time.realtimeSinceStartup + delayInSeconds, action);
        }

        public ScheduledAction ScheduleActionAtTime(float time, Action action)
        {
            ScheduledAction scheduledAction = new ScheduledAction(time, action);
            scheduledActions.Enqueue(scheduledAction);
            // Only a new head needs the wait retargeted; otherwise the running wait still targets
            // an earlier action.
            if (scheduledAction == scheduledActions.Peek())
            {
                ScheduleNext();
            }
            return scheduledAction;
        }

        /// <summary>
        /// Returns false on an empty queue. Removing the head restarts the wait for the new head;
        /// other entries are removed from the queue directly.
        /// </summary>
        public bool CancelScheduledAction(ScheduledAction scheduledAction)
        {
            if (scheduledActions.Count > 0)
            {
                if (scheduledAction == scheduledActions.Peek())
                {
                    scheduledActions.Dequeue();
                    ScheduleNext();
                    return true;
                }
                else
                {
                    return scheduledActions.Remove(scheduledAction);
                }
            }
            return false;
        }

        /// <summary>
        /// The running wait coroutine and the action it waits for.
        /// </summary>
        Coroutine nextCoroutine;
        ScheduledAction nextScheduledAction;

        private void ScheduleNext()
        {
            ScheduledAction scheduled = null;
            if (scheduledActions.Count > 0)
                scheduled = scheduledActions.Peek();

            // If the head is unchanged, the running wait is kept.
            if (nextScheduledAction != scheduled)
            {
                if (nextCoroutine != null)
                {
                    StopCoroutine(nextCoroutine);
                    nextCoroutine = null;
                }

                nextScheduledAction = scheduled;

                if (nextScheduledAction != null)
                {
                    // Negative if the time has already passed. In that case WaitForNextAction does
                    // not yield and runs the action immediately inside StartCoroutine, whose own
                    // ScheduleNext may already have started the next wait: that one is kept.
                    float delay = nextScheduledAction.Time - Time.realtimeSinceStartup;
                    Coroutine started = StartCoroutine(WaitForNextAction(delay));
                    if (nextScheduledAction == scheduled)
                    {
                        nextCoroutine = started;
                    }
                }
            }
        }

        private IEnumerator WaitForNextAction(float delay)
        {
            if (delay > 0)
            {
                yield return new WaitForSecondsRealtime(delay);
            }

            // Cleared first, so a ScheduleNext run from inside the action does not stop this
            // coroutine as it finishes.
            nextCoroutine = null;

            if (nextScheduledAction != null)
            {
                ScheduledAction dueAction = nextScheduledAction;

                // Cleared so the ScheduleNext below sees a change and starts a wait for the new
                // head.
                nextScheduledAction = null;
                // Removed before it runs, so an action that schedules or cancels sees a queue
                // without itself.
                scheduledActions.Remove(dueAction);

                dueAction.Action();
            }

            // Starts the wait for whichever action is now at the head, if any.
            ScheduleNext();
        }

    }

}
