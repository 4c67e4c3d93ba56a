/*
 * Shows the outcome of the last played game and routes the player onward. Each time the scene is
 * enabled, OnEnable resets the widgets and flags. It then asks the game manager for the stored
 * results and runs LoadResults as a coroutine. LoadResults fills the header, message, rewards and
 * XP bar, waits for any new-season popup, and then animates the XP gain. It also sets leveledUp
 * and leagueChanged, which OnContinueButtonPressed reads later to choose between the level-up
 * overlay, the Leagues scene, Competitions or Home.
 */
using System.Collections;
using Commons.Unity.UI;
using DG.Tweening;
using Game.Localization;
using Game.Logic;
using Game.Model;
using Game.Model.Client;
using Game.Model.Shared;
using Game.Services;
using Scripts.Tutorial;
using Scripts.UI;
using UnityEngine;
using UnityEngine.Assertions;
using UnityEngine.UI;
using GameManager = Game.Services.GameManager;

namespace Scripts {

    public class ResultsScene : MultiScene {

        [Header("Header")]
        public GameObject OpponentHeaderLayout;
        public AvatarScript PlayerAvatar;
        public AvatarScript OpponentAvatar;
        public Text PlayerName;
        public Text OpponentName;
        public Text PlayerScore;
        public Text OpponentScore;

        [Header("Scene Bindings")]
        public LevelUpScript LevelUpScript;
        public Canvas SceneCanvas;
        public RectTransform ContentLayout;
        public GameObject VictoryMessageLayout;
        public GameObject DefeatMessageLayout;
        public Text VictoryMessageLine1;
        public Text VictoryMessageLine2;
        public Text DefeatMessageLine1;
        public Text DefeatMessageLine2;
        public ProgressBarScript XpProgressBar;
        public Text LevelUpMessage;
        public GameObject TrophiesLayout;
        public Text TrophiesAmount;
        public GameObject XpLayout;
        public Text XpAmount;
        public Text ShareButtonText;
        public Text ContinueButtonText;
        public GameObject ShareButton;

        [Header("Reward Slots")]
        public GameObject RewardSlotsLayout;
        public GameObject AllFullSlot;
        public Text AllFullMessageText;
        public GameObject RewardedPackSlot;
        public Image RewardedPackImage;
        public GameObject RewardedCoinsSlot;
        public Text RewardedCoinsAmountText;

        /// <summary>
        /// These are resolved from the Services locator when the component instance is created, so
        /// the services must already exist at that point.
        /// </summary>
        private readonly GameModel gameModel = Services.Current.GameModel;
        private readonly GameSounds gameSounds = Services.Current.GameModel.GameSounds;
        private readonly SoundManager soundManager = Services.Current.SoundManager;
        private readonly GameManager gameManager = Services.Current.GameManager;
        /// <summary>
        /// Set by LoadResults and possibly null. The Continue handler reads XpOld and XpNew from it
        /// only when leveledUp is true, and LoadResults sets that flag only when results are not
        /// null.
        /// </summary>
        private PlayedGameResults results;
        private bool leagueChanged;
        private bool leveledUp;

        /// <summary>
        /// The checks run in priority order: a tutorial heading to the Nickname scene comes first,
        /// then a level-up, then a league change, then the default. A ScenesFlag of
        /// "CompetitionQuiz" sends the player to Competitions instead of Home, and the flag is
        /// cleared before the switch so it applies only once.
        /// </summary>
        public void OnContinueButtonPressed() {
            var tutorial = TutorialScript.Current;
            if (tutorial != null && tutorial.GetTargetScene() == Scene.Nickname) {
                Services.Current.SceneManager.ChangeSceneNoBack(Scene.Nickname);
            } else {
                if (leveledUp) {
                    // With a level-up, the next scene is chosen inside the callback handed to the
                    // overlay, not here. The league sound in that callback plays whatever the
                    // game's outcome was.
                    LevelUpScript.Show(results.XpOld, results.XpNew, () => {
                        if (leagueChanged) {
                            Game.Services.SceneManager.ScenesFlag = string.Empty;
                            soundManager.PlaySFX(gameSounds.LeagueUp);
                            Services.Current.SceneManager.ChangeScene(Scene.Leagues, Scene.Home, reload: false);
                        }
                        else if (Game.Services.SceneManager.ScenesFlag.Equals("CompetitionQuiz"))
                        {
                            Game.Services.SceneManager.ScenesFlag = string.Empty;
                            Services.Current.SceneManager.ChangeSceneNoBack(Scene.Competitions);
                        }
                        else {
                            multiSceneManager.RequestSwitch(Scene.Home);
                        }
                    });
                    SceneCanvas.sortingOrder = 1;
                } else if (leagueChanged) {
                    // Without a level-up, the league sound plays only for a won game.
                    if (results != null && results.Outcome == GameOutcome.Won) {
                        soundManager.PlaySFX(gameSounds.LeagueUp);
                    }

                    Game.Services.SceneManager.ScenesFlag = string.Empty;
                    Services.Current.SceneManager.ChangeScene(Scene.Leagues, Scene.Home, reload: false);                    
                }
                else
                {
                    // Only this plain path calls StopMusic.
                    soundManager.StopMusic();
                    if (Game.Services.SceneManager.ScenesFlag.Equals("CompetitionQuiz"))
                    {
                        Game.Services.SceneManager.ScenesFlag = string.Empty;
                        Services.Current.SceneManager.ChangeSceneNoBack(Scene.Competitions);
                    }
                    else
                    {
                        multiSceneManager.RequestSwitch(Scene.Home);
                    }
                }
            }
        }

        #region Lifecycle Methods

        /// <summary>
        /// The reward slots, the messages and the XP bar from a previous game are hidden here, and
        /// LoadResults switches them back on according to the new outcome.
        /// </summary>
        private void OnEnable() {            
            multiSceneManager.HideFooter();
            // Restores the device's normal screen sleep timeout.
            Screen.sleepTimeout = SleepTimeout.SystemSetting;
            XpProgressBar.gameObject.SetActive(false);
            VictoryMessageLayout.SetActive(false);
            DefeatMessageLayout.SetActive(false);
            RewardSlotsLayout.SetActive(false);
            AllFullSlot.SetActive(false);
            RewardedPackSlot.SetActive(false);
            RewardedCoinsSlot.SetActive(false);
            LevelUpMessage.text = string.Empty;
            AllFullMessageText.text = LocalizedString.PACK_SLOTS_ARE_FULL.Get();
            ShareButtonText.text = LocalizedString.SHARE.Get();
            ContinueButtonText.text = LocalizedString.CONTINUE.Get();
            // Cleared before loading so that flags from an earlier game cannot steer the Continue
            // button while the new results are pending or if they come back null.
            leveledUp = leagueChanged = false;
            // The results arrive through a callback. LoadResults runs as a coroutine so it can
            // wait on popups, delays and tweens.
            gameManager.GetLastPlayedGameResults(results => { StartCoroutine(LoadResults(results)); });
        }

        private void OnDisable() {
            // Pairs with HideFooter in OnEnable.
            multiSceneManager.ShowFooter();
        }

        #endregion

        /// <summary>
        /// With null results the method only stores the null, and the screen keeps the reset state
        /// from OnEnable.
        /// </summary>
        private IEnumerator LoadResults(PlayedGameResults results) {
            this.results = results;
            var tutorial = TutorialScript.Current;
            if (results != null) {
                // The stored results are deleted as soon as they are taken, before any display
                // work starts.
                gameManager.DeleteLastPlayedGameResults();
                // A game counts as multiplayer only when an opponent exists and has a non-empty
                // name. Otherwise the opponent header is hidden and its fields are left as they
                // were.
                var multiPlayer = results.Opponent != null && !string.IsNullOrEmpty(results.Opponent.Name);

                PlayerAvatar.SetAvatar(gameModel.Profile.Avatar);
                PlayerName.text = gameModel.Profile.Name;
                PlayerScore.text = results.Score.ToString();

                // A change that is not negative gets an explicit plus sign: a gain of 12 shows
                // "+12" and no change shows "+0", while a loss of 5 shows "-5" through ToString.
                var trophiesGained = results.TrophiesNew.Trophies - results.TrophiesOld.Trophies;

                if (trophiesGained >= 0) {
                    TrophiesAmount.text = "+" + trophiesGained;
                } else {
                    TrophiesAmount.text = trophiesGained.ToString();
                }
                    
                leveledUp = results.XpNew.Level > results.XpOld.Level;
                leagueChanged = results.TrophiesNew.League != results.TrophiesOld.League;
                // PreviousLeagueId is written on every load. It holds the old league on a change
                // and null otherwise, so a value from an earlier game does not linger.
                if(leagueChanged) {
                    gameManager.PreviousLeagueId = results.TrophiesOld.League;
                } else {
                    gameManager.PreviousLeagueId = null;
                }
                OpponentHeaderLayout.SetActive(multiPlayer);

                if (multiPlayer) {
                    OpponentAvatar.SetAvatar(results.Opponent.Avatar);
                    OpponentName.text = results.Opponent.Name;
                    OpponentScore.text = results.Opponent.Score.ToString();
                }

                if (results.Outcome == GameOutcome.Won) {
                    VictoryMessageLine1.text = LocalizedString.CONGRATULATIONS.Get();
                    VictoryMessageLine2.text = LocalizedString.YOU_WON.Get();
                    VictoryMessageLayout.SetActive(true);
                    DefeatMessageLayout.SetActive(false);
                    RewardSlotsLayout.SetActive(true);
                    // The coin amount text is set in any case, but its slot shows only when more
                    // than zero coins were won.
                    RewardedCoinsSlot.SetActive(results.Coins > 0);
                    RewardedCoinsAmountText.text = results.Coins.FormatAsLargeNumber();
                    soundManager.PlaySFX(gameSounds.Won);
                    // Without a level-up, the gain is the plain difference. With one, it is what
                    // was left to finish the old level plus the XP already earned in the new one:
                    // old 80 of 100 and new 30 gives 30 + (100 - 80) = 50.
                    var xpGained = results.XpNew.Xp - results.XpOld.Xp;
                    if (results.XpNew.Level > results.XpOld.Level) {
                        xpGained = results.XpNew.Xp + (results.XpOld.XpNext - results.XpOld.Xp);
                    }
                    XpAmount.text = "+" + xpGained;
                    XpLayout.SetActive(true);
                    // An Empty pack shows the slots-full message set in OnEnable. Any other pack
                    // shows its sprite, and the slot index from the results is stored on the game
                    // manager.
                    if (results.Pack == PackType.Empty) {
                        AllFullSlot.SetActive(true);
                    }
                    else {
                        RewardedPackImage.sprite = results.Pack.GetSprite();
                        RewardedPackSlot.SetActive(true);
                        gameManager.NewPackSlotIndex = results.Slot;
                    }

                    // These checks read the current profile, not the results.
                    if(gameModel.Profile.Level > 2 && gameModel.Profile.Xp > 50) {
                        NativePluginsManager.ShowRateMyApp();
                    }
                    // Once XP reaches 50 and the key is still absent, the rules are marked as not
                    // yet seen with 0. The settings screen later turns that 0 into 1.
                    if (gameModel.Profile.Xp >= 50 && !PlayerPrefs.HasKey("RulesSeen")) {
                        PlayerPrefs.SetInt("RulesSeen", 0);
                    }
                    // Sharing is offered only after a win and only outside the tutorial.
                    ShareButton.SetActive(tutorial == null);
                } else {
                    // Only a draw or a loss repositions the content from the top edge; the win
                    // branch does not touch it.
                    ContentLayout.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Top, 626, 1215);
                    XpLayout.SetActive(false);
                    if (results.Outcome == GameOutcome.Draw) {
                        DefeatMessageLine1.text = LocalizedString.DRAW.Get();
                        DefeatMessageLine2.text = string.Empty;
                        soundManager.PlaySFX(gameSounds.Draw);
                    } else {
                        DefeatMessageLine1.text = LocalizedString.YOU_LOST.Get();
                        DefeatMessageLine2.text = LocalizedString.BETTER_LUCK_NEXT_TIME.Get();
                        soundManager.PlaySFX(gameSounds.Lost);
                    }

                    
                    DefeatMessageLayout.SetActive(true);
                    VictoryMessageLayout.SetActive(false);
                    ShareButton.SetActive(false);
                }

                // Shows the points left in the new level: new XP 30 with XpNext 100 shows 70.
                LevelUpMessage.text = string.Format(LocalizedString.X_MORE_POINTS_TO_LEVEL_UP.Get(), results.XpNew.XpNext - results.XpNew.Xp);

                // The bar starts at the old level and the old XP, with the overlay marking where
                // the old XP ended, and the tweens below animate from there.
                XpProgressBar.gameObject.SetActive(true);
                XpProgressBar.SetLevel(results.XpOld.Level);
                XpProgressBar.SetRange(0, results.XpOld.XpNext, results.XpOld.Xp, gameModel.XpTextFormatter);
                XpProgressBar.SetOverlayValue(results.XpOld.Xp);

                Services.Current.UnityServices.Header.UpdatePlayerInfo();

                var popupOpen = false;

                // The popup's callback clears the flag, and the loop below waits one frame at a
                // time until it does, so achievement notifications come only after the popup
                // closes.
                if (Seasons.NewSeasonAvailable) {
                    popupOpen = true;
                    Seasons.ShowNewSeasonPopup(() => popupOpen = false);
                }

                while (popupOpen) {
                    yield return new WaitForEndOfFrame();
                }

                Services.Current.UnityServices.ShowAchievementNotifications();

                // Adds a one-second pause before the bar animates.
                yield return new WaitForSeconds(1f);
                var recolorBar = false;
                // On a level change, the bar first fills to the old level's end and then tweens
                // the level number. It then resets the range to the new level, with a plain
                // "value/end" label and an empty overlay, and fills to the new XP. Each earlier
                // tween is awaited so that the steps run in order.
                if (results.XpNew.Level != results.XpOld.Level) {
                    var t1 = XpProgressBar.TweenValue(results.XpOld.XpNext);
                    soundManager.PlaySFX(gameSounds.XpGain);
                    yield return t1.WaitForCompletion();
                    var t2 = XpProgressBar.TweenLevel(results.XpNew.Level);
                    yield return t2.WaitForCompletion();
                    XpProgressBar.SetRange(0, results.XpNew.XpNext, 0, (start, val, end) => val + "/" + end);
                    XpProgressBar.SetOverlayValue(0);
                    var t3 = XpProgressBar.TweenValue(results.XpNew.Xp);
                    if (recolorBar) {
                        yield return t3.WaitForCompletion();
                        yield return new WaitForSeconds(0.5f);
                        XpProgressBar.SetOverlayValue(results.XpNew.Xp);
                    }
                } else {
                    // Without a level change, the bar tweens straight to the new XP, and the gain
                    // sound plays only if the XP actually changed.
                    var t1 = XpProgressBar.TweenValue(results.XpNew.Xp);
                    if (results.XpNew.Xp != results.XpOld.Xp) {
                        soundManager.PlaySFX(gameSounds.XpGain);
                    }
                    if (recolorBar) {
                        yield return t1.WaitForCompletion();
                        yield return new WaitForSeconds(0.5f);
                        XpProgressBar.SetOverlayValue(results.XpNew.Xp);
                    }

                }
            }
        }

        /// <summary>
        /// Logs the share press, then opens the native share sheet with the localized results text.
        /// </summary>
        public void OnShareClick() {
            Services.Current.AnalyticsManager.LogEvent("Leaderboards", "SharePressed");
            NativePluginsManager.ShareViaShareSheet(LocalizedString.RESULTS_SHARE_BODY.Get());
        }

    }
}
