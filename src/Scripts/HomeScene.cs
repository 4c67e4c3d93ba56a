/*
 * Drives the home screen: every time it is enabled it refreshes trophies, mentor, league, tutorial
 * progress, the season timer, the special offer button and the competition notification from the
 * shared game model, branching on whether a tutorial is running. The offer button and the
 * competition notification are instantiated once, kept in fields and reused on later refreshes,
 * being hidden rather than destroyed. The achievements badge is fed by an in-game notification
 * listener added in OnEnable and removed in OnDisable, and callers can shift it with
 * UpdateAchievementsBadgeValue. Buttons move to other scenes through the scene manager, passing
 * Home as the scene to return to.
 */
using System.Collections;
using Commons;
using Commons.Unity;
using Commons.Unity.UI;
using DG.Tweening;
using Facebook.Unity;
using Game.Logic;
using Game.Localization;
using Game.Model;
using Game.Model.Client;
using Game.Model.Shared;
using Game.Services;
using JetBrains.Annotations;
using Scripts.Debugging;
using Scripts.Tutorial;
using Scripts.UI;
using UnityEngine;
using UnityEngine.UI;
using Screen = UnityEngine.Screen;

namespace Scripts
{
    public sealed class HomeScene : MultiScene
    {
        /// <summary>
        /// These initializers run when the component object is constructed, so Services.Current
        /// must already be set up by then; the references are captured once and never re-read.
        /// </summary>
        private readonly GameModel gameModel = Services.Current.GameModel;
        private readonly GameSounds gameSounds = Services.Current.GameModel.GameSounds;
        private readonly SoundManager soundManager = Services.Current.SoundManager;
        private readonly GameManager gameManager = Services.Current.GameManager;
        private readonly SceneManager sceneManager = Services.Current.SceneManager;

        /// <summary>
        /// Read on every access rather than cached, so each check sees the current tutorial; null
        /// means no tutorial is running, which decides most branches below.
        /// </summary>
        private TutorialScript tutorial => TutorialScript.Current;

        /// <summary>
        /// Created on the first refresh that finds an unexpired pack offer, then kept and toggled
        /// active on later refreshes.
        /// </summary>
        private GameObject specialOfferButton;

        private CompetitionNotification competitionNotification;
        /// <summary>
        /// The notification timer callback reads this field when it fires, so a later refresh that
        /// stores a new end time also moves that callback's target.
        /// </summary>
        private System.DateTime competitionEndTime;

        // Scene Bindings
        [Header("Scene Bindings")]
        public Text TrophiesAmount;
        public GameObject LeagueButton;
        public GameObject SubHeaderBackground;
        public GameObject SubHeaderLayout;
        public GameObject TutorialLayout;
        public Text TutorialProgressLine1;
        public Text TutorialProgressLine2;
        public ProgressBarScript TutorialProgress;
        public GameObject TutorialSettingButton;
        public Image AchievementsBcgImage;
        public GameObject AchievementsHex;
        public Text AchievementsHexText;
        public Sprite AchievementsHexNoClaim;
        public Sprite AchievementsHexClaim;
        public GameObject SettingsHex;
        public Image CompetitionsBcgImage;
        public Sprite CompetitionsHexInactive;
        public Sprite CompetitionsHexActive;
        public GameObject FreePack;
        public GameObject DailyPack;
        public Image LeagueIcon;
        public Text LeagueText;
        public Image MentorImage;
        public Text MentorName;
        public MentorStatText MentorStat1;
        public MentorStatText MentorStat2;
        public GameObject MentorBubble;
        public Text MentorBubbleText;
        public Transform ScreenTransform;
        public GameObject SpecialOfferButtonPrefab;
        public GameObject CompetitionNotificationPrefab;
        public SeasonEndTimer SceneSeasonEndTimer;
        public AspectManager SceneAspectManager;

        /// <summary>
        /// Mirrors the number shown on the achievements hex; the methods that change it never leave
        /// it below zero.
        /// </summary>
        private int currentAchievementsBadgeValue;
        /// <summary>
        /// Season end time, in milliseconds, for which the season timer last fired; while the
        /// season state keeps that EndsOn, no new timer is started.
        /// </summary>
        private long lastRefresh;

        /// <summary>
        /// Runs on every enable and again from the season timer callback, so each step here must
        /// work on repeated calls with the same objects already in place.
        /// </summary>
        private void OnEnable()
        {
            // Hands screen dimming back to the device setting while on this scene.
            Screen.sleepTimeout = SleepTimeout.SystemSetting;
            TrophiesAmount.text = gameModel.Profile.Trophies.ToString();

            // League and sub-header are shown only outside the tutorial, while the tutorial layout
            // below is shown only inside it.
            LeagueButton.SetActive(tutorial == null);
            SubHeaderBackground.SetActive(tutorial == null);
            SubHeaderLayout.SetActive(tutorial == null);

            // Tutorial
            TutorialLayout.SetActive(tutorial != null);
            TutorialSettingButton.SetActive(tutorial != null);

            // Mentor Stats
            var mentor = gameModel.MentorsData.Get(gameModel.MentorsCollection.CurrentMentor);
            MentorImage.sprite = mentor.Sprite;
            MentorName.text = mentor.Name;
            MentorStat1.UpdateStat(mentor.Stat1Type, mentor.Stat1Value);
            MentorStat2.UpdateStat(mentor.Stat2Type, mentor.Stat2Value);

            // Update Player League
            var leagueId = gameModel.Profile.LeagueId;
            LeagueIcon.sprite = gameModel.Leagues.Get(leagueId).Data.Sprite;
            LeagueText.text = leagueId.ToLocalizedString().Get();

            if (tutorial != null)
            {
                TutorialProgressLine1.text = LocalizedString.TRAINING_PROGRESS.Get();
                TutorialProgressLine2.text = LocalizedString.TO_UNLOCK_MULTIPLAYER_GAMES.Get();
                // The formatter gets (start, value, end) and shows value over end, e.g. 3 of 10
                // required steps reads "3/10".
                TutorialProgress.SetRange(0, tutorial.RequiredProgress, tutorial.CurrentProgress,
                    (start, value, end) => value + "/" + end);

                // Called after the progress bar is filled, so the tutorial sees the scene already
                // set up.
                tutorial.OnSceneEnter(this);
            }
            else
            {
                // There are pending purchases that we never confirmed.
                Services.Current.PurchaseManager.ProcessPendingPurchases();
            }

            // To support switching to shop scene after the app has been crashed or has been killed
            if (SceneManager.ScenesFlag.Equals("ShowShopCoins") ||
                SceneManager.ScenesFlag.Equals("ShowShopGems"))
                StartCoroutine(RequestSceneSwitch(Scene.Shop));


            // Update Competition button
            CompetitionsButtonUpdateState();

            // Seasons
            var seasonState = gameModel.SeasonState;
            // A new season popup takes priority; otherwise the end timer starts only if this
            // EndsOn has not fired yet and the server clock is still before it, and when it fires
            // the whole refresh runs again.
            if (tutorial == null && Seasons.NewSeasonAvailable)
                Seasons.ShowNewSeasonPopup();
            else if (tutorial == null)
                if (seasonState.EndsOn != lastRefresh &&
                    gameManager.ServerTimeNow < UnixEpoch.ToDateTimeFromMilliseconds(seasonState.EndsOn))
                    SceneSeasonEndTimer.StartTimer(() =>
                    {
                        // Stored before re-running OnEnable so the re-run sees the same EndsOn and
                        // does not start the timer again.
                        lastRefresh = gameModel.SeasonState.EndsOn;
                        OnEnable();
                    });


            //Update Special Offer
            var shopSpec = gameModel.ShopSpec.Value;
            if (shopSpec.Offers.Count > 0 && tutorial == null)
            {
                // -1 marks "no pack offer"; the loop keeps the earliest Expires among offers with
                // a PackOffer, e.g. 500 and 300 give 300, and offers without a PackOffer are
                // skipped.
                var endsOn = -1L;
                foreach (var o in shopSpec.Offers)
                {
                    if (o.PackOffer != null)
                        if (endsOn == -1 || endsOn > o.Expires)
                            endsOn = o.Expires;
                }


                // The existing button is hidden first and shown again below only if an unexpired
                // offer is still found.
                if (specialOfferButton != null)
                {
                    // Stop the timer and hide the button until it is refreshed
                    specialOfferButton.GetComponent<SpecialOfferButton>().Timer.IsRunning = false;

                    specialOfferButton.SetActive(false);
                }

                if (endsOn != -1L)
                {
                    // Offer expiry is in seconds, unlike the season and competition times, which
                    // are in milliseconds.
                    var expiredDate = UnixEpoch.ToDateTimeFromSeconds(endsOn);
                    // An offer ending within one second counts as over: no button is shown and the
                    // slide-in flag is cleared.
                    if (gameManager.ServerTimeNow.AddSeconds(1d) > expiredDate)
                    {
                        gameModel.SpecialOfferSlideIn = false;
                    }
                    else
                    {
                        // Built once; its timer callback hides the button and clears the slide-in
                        // flag when the countdown runs out.
                        if (specialOfferButton == null)
                        {
                            specialOfferButton = Instantiate(SpecialOfferButtonPrefab, ScreenTransform);
                            var buttonScript = specialOfferButton.GetComponent<SpecialOfferButton>();
                            buttonScript.SceneAspectManager = SceneAspectManager;
                            buttonScript.AdjustTextToRatio();
                            buttonScript.Timer.OnElapsed = () =>
                            {
                                buttonScript.Timer.IsRunning = false;
                                specialOfferButton.SetActive(false);
                                gameModel.SpecialOfferSlideIn = false;
                            };
                        }

                        // Restarts the countdown from the earliest expiry found on this refresh.
                        specialOfferButton.GetComponent<SpecialOfferButton>().UpdateData(endsOn);

                        specialOfferButton.SetActive(true);

                        // Several Triggers reset sometimes, so we need to call it manually
                        if (gameModel.SpecialOfferSlideIn)
                        {
                            specialOfferButton.GetComponent<Animator>().SetTrigger("slidein");
                            gameModel.SpecialOfferSlideIn = false;
                        }
                        else
                        {
                            specialOfferButton.GetComponent<Animator>().SetTrigger("shining");
                        }
                    }
                }
            }

            // Ingame Notifications Achievements
            Services.Current.IngameNotificationManager.AddListener(IngameNotificationLocation.Achievements,
                AchievementBadge);


            // The settings hex is shown only when the key exists and holds 0; a missing key leaves
            // it as the scene set it.
            if (PlayerPrefs.HasKey("RulesSeen") && PlayerPrefs.GetInt("RulesSeen") == 0)
                SettingsHex.SetActive(true);
        }

        private void OnDisable()
        {
            // Stops badge updates from reaching this scene while it is disabled.
            Services.Current.IngameNotificationManager.RemoveListener(IngameNotificationLocation.Achievements,
                AchievementBadge);
        }

        /// <summary>
        /// Polls every 0.05 s, for at most 5 s, until the multi-scene manager reports its scenes
        /// loaded, then goes on anyway, waits a further 0.1 s, hides the spinner and requests the
        /// switch.
        /// </summary>
        private IEnumerator RequestSceneSwitch(Scene scene)
        {
            float timeout = Time.time + 5f;
            MultiSceneManager multiSceneManager = FindObjectOfType<MultiSceneManager>();
            if (multiSceneManager != null)
                while (Time.time < timeout)
                {
                    if (multiSceneManager.AreScenesLoaded())
                        break;
                    yield return new WaitForSeconds(0.05f);
                }

            yield return new WaitForSeconds(0.1f);
            Services.Current.UnityServices.HideSpinnerScreen();
            multiSceneManager.RequestSwitch(scene);
            yield return null;
        }

        /// <summary>
        /// Runs once per instance; music starts only if the main menu track is not already playing,
        /// so it is not restarted.
        /// </summary>
        private void Start()
        {
            if (tutorial == null)
            {
                if (!soundManager.IsPlayingMusicSpecific(gameSounds.MainMenuMusic)) soundManager.PlayMainMenuMusic();

                Services.Current.UnityServices.ShowAchievementNotifications();
            }
        }

        [UsedImplicitly]
        public void OnTrophiesButtonPressed()
        {
            // Nothing happens if no multi-scene manager exists in the scene.
            var manager = FindObjectOfType<MultiSceneManager>();
            if (manager != null) manager.RequestSwitch(Scene.Leaderboards);
        }

        [UsedImplicitly]
        public void OnAchievementsButtonPressed()
        {
            Services.Current.UnityServices.ShowAchievementsScreen();
        }

        [UsedImplicitly]
        public void OnCompetitionButtonPressed()
        {
            // The event is logged before the scene changes.
            Services.Current.AnalyticsManager.LogEvent("Competitions", "OpenScene", "HomeButton");
            sceneManager.ChangeScene(Scene.Competitions, Scene.Home);
        }

        [UsedImplicitly]
        public void OnLeagueButtonPressed()
        {
            sceneManager.ChangeScene(Scene.Leagues, Scene.Home);
        }

        [UsedImplicitly]
        public void OnSettingsButtonPressed()
        {
            sceneManager.ChangeScene(Scene.Settings, Scene.Home);
        }

        [UsedImplicitly]
        public void OnMentorButtonPressed()
        {
            // The mentor screen cannot be opened during the tutorial.
            if (tutorial != null) return;

            sceneManager.ChangeScene(Scene.Mentor, Scene.Home);
        }

        [UsedImplicitly]
        public void OnPlayButtonPressed()
        {
            // The click sound plays before any branch, even when the press does nothing.
            soundManager.PlaySFX(gameSounds.PlayButton);

            // During the tutorial a press acts only when the tutorial overrides state, and the
            // active game is cleared before handing control to it.
            if (tutorial != null)
            {
                if (tutorial.OverridesState)
                {
                    gameModel.ActiveGame = null; // force clear
                    tutorial.OnPlayButtonPressed();
                }

                return;
            }

            // The quiz scene opens only when the callback gets a non-null result.
            gameManager.StartNewMultiPlayerGame(r =>
            {
                if (r != null) sceneManager.ChangeScene(Scene.Quiz, Scene.Home);
            });
        }

        [UsedImplicitly]
        public void OnPlayAgainstFriendsPressed()
        {
            // Single-player games start only when the debug setting allows them; otherwise the
            // press does nothing.
            if (DebugSettings.EnableSinglePlayer)
                gameManager.StartNewSinglePlayerGame(r =>
                {
                    if (r != null) sceneManager.ChangeScene(Scene.Quiz, Scene.Home);
                });
        }

        /// <summary>
        /// Uses the last competition; Id 0 counts as none, as does a running tutorial, and all
        /// times are in milliseconds. The hex shows active only strictly between start and end;
        /// e.g. ten minutes before start the notification counts down to start, then its callback
        /// switches to the end.
        /// </summary>
        private void CompetitionsButtonUpdateState()
        {
            var data = Services.Current.GameModel.Competitions.Data;
            if (data != null && data.Last.Id != 0 && tutorial == null)
            {
                var startTime = UnixEpoch.ToDateTimeFromMilliseconds(data.Last.StartTime);
                var endTime = UnixEpoch.ToDateTimeFromMilliseconds(data.Last.EndTime);
                var now = Services.Current.GameManager.ServerTimeNow;
                if (startTime < now && now < endTime)
                    CompetitionsBcgImage.sprite = CompetitionsHexActive;
                else
                    CompetitionsBcgImage.sprite = CompetitionsHexInactive;

                // Within two seconds of the end the notification is not refreshed at all; only the
                // slide-in flag is cleared.
                if (now.AddSeconds(2d) > endTime)
                {
                    gameModel.CompetitionNotificationSlideIn = false;
                }
                else
                {
                    // Stored before the callback is created so it reads this competition's end.
                    competitionEndTime = endTime;
                    if (competitionNotification == null)
                    {
                        competitionNotification = Instantiate(CompetitionNotificationPrefab, ScreenTransform)
                            .GetComponent<CompetitionNotification>();
                        competitionNotification.SceneAspectManager = SceneAspectManager;
                        competitionNotification.AdjustTextToRatio();
                        // The end time is read from the field, so a later refresh for another
                        // competition moves it. More than 60 s left re-arms the countdown to the end,
                        // which also covers the switch from "starts in" to "ends in".
                        competitionNotification.Timer.OnElapsed = () =>
                        {
                            if (Services.Current.GameManager.ServerTimeNow.AddSeconds(60.0d) < competitionEndTime)
                            {
                                competitionNotification.GetComponent<Animator>().SetTrigger("flash");
                                competitionNotification.TimerText.text = LocalizedString.ENDS_IN.Get() + " ";
                                competitionNotification.UpdateData(competitionEndTime);
                            }
                            else
                            {
                                competitionNotification.Timer.IsRunning = false;
                                competitionNotification.gameObject.SetActive(false);
                                gameModel.CompetitionNotificationSlideIn = false;
                            }
                        };
                    }

                    // Before the start, the countdown targets the start time; from then on it
                    // targets the end.
                    if (now < startTime)
                    {
                        competitionNotification.TimerText.text = LocalizedString.STARTS_IN.Get() + " ";
                        competitionNotification.UpdateData(startTime);
                    }
                    else
                    {
                        competitionNotification.TimerText.text = LocalizedString.ENDS_IN.Get() + " ";
                        competitionNotification.UpdateData(endTime);
                    }

                    // The promo image follows whether the reward pool has physical rewards.
                    competitionNotification.SetPromoImage(data.Last.RewardPool.HasPhysicalRewards);

                    competitionNotification.gameObject.SetActive(true);

                    // Several Triggers reset sometimes, so we need to call it manually
                    if (gameModel.CompetitionNotificationSlideIn)
                    {
                        competitionNotification.GetComponent<Animator>().SetTrigger("slidein");
                        gameModel.CompetitionNotificationSlideIn = false;
                    }
                    else
                    {
                        competitionNotification.GetComponent<Animator>().SetTrigger("shining");
                    }
                }
            }
            else if (competitionNotification != null)
            {
                competitionNotification.Timer.IsRunning = false;
                competitionNotification.gameObject.SetActive(false);
            }
        }

        /// <summary>
        /// Only None (hidden) and Number change the display; any other badge type is ignored.
        /// </summary>
        private void AchievementBadge(BadgeData badgeData)
        {
            // None resets the stored value to 0; Number stores the value so later calls to
            // UpdateAchievementsBadgeValue adjust from it.
            if (badgeData.Type == BadgeType.None)
            {
                AchievementsHex.SetActive(false);
                AchievementsBcgImage.sprite = AchievementsHexNoClaim;
                currentAchievementsBadgeValue = 0;
            }
            else if (badgeData.Type == BadgeType.Number)
            {
                currentAchievementsBadgeValue = badgeData.Value;
                AchievementsHexText.text = currentAchievementsBadgeValue.ToString();
                AchievementsBcgImage.sprite = AchievementsHexClaim;
                AchievementsHex.SetActive(true);
            }
        }

        /// <summary>
        /// Adds a signed change to the stored value and hides the hex at zero or below, e.g. 2 with
        /// -3 gives -1, which hides it and stores 0.
        /// </summary>
        public void UpdateAchievementsBadgeValue(int modifierValue)
        {
            currentAchievementsBadgeValue = currentAchievementsBadgeValue + modifierValue;
            if (currentAchievementsBadgeValue <= 0)
            {
                AchievementsHex.SetActive(false);
                AchievementsBcgImage.sprite = AchievementsHexNoClaim;
                currentAchievementsBadgeValue = 0;
            }
            else
            {
                AchievementsHexText.text = currentAchievementsBadgeValue.ToString();
                AchievementsBcgImage.sprite = AchievementsHexClaim;
                AchievementsHex.SetActive(true);
            }
        }
    }
}
