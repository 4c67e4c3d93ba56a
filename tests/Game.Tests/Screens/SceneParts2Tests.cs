using System;
using System.Linq;
using System.Reflection;
using Game.Localization;
using Game.Model.Client;
using Game.Model.Shared;
using Game.Services;
using Game.Tests.ServiceTests;
using Scripts;
using Scripts.PowerupSelection;
using Scripts.UI;
using UnityEngine;
using Xunit;

namespace Game.Tests.Screens
{
    /// <summary>
    /// Screens whose parts the player's scenes hold (achievements, powerups, the level-up popup), reached from Home
    /// as the program joins them, against the game server stand-in.
    /// </summary>
    public class ScenePartsMoreTests : ServerTest
    {
        /// <summary>
        /// Logs in as a player past the tutorial, lets prepare change their state on the server, then starts the
        /// program (which logs in with the kept token; its own UnityServices takes the blank one's place) and runs
        /// it to Home.
        /// </summary>
        private HomeScene StartAtHome(Action prepare = null)
        {
            LogIn();
            Game.TutorialStepCompleted(2);
            LoadServerData();
            prepare?.Invoke();
            // This app run has handed the game data on already (ServerTest).
            typeof(InitializationScript).GetField("initialized", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, true);
            UnityEngine.Object.DestroyImmediate(Services.UnityServices.gameObject);
            Player.Scenes.Start(Server.BaseUri);
            HomeScene home = null;
            Assert.True(Frames(() => (home = UnityEngine.Object.FindObjectOfType<HomeScene>()) != null && home.gameObject.activeInHierarchy));
            return home;
        }

        [Fact]
        public void AchievementIsClaimedFromHomesAchievementsScreen()
        {
            // A first card upgrade reaches level 1 of "upgrade cards".
            var home = StartAtHome(() => Assert.NotNull(Await<CardUpgraded>(done =>
                Game.UpgradeCard(Model.Cards.Get(1106), done, () => done(null), () => done(null), _ => done(null)))));
            // Home shows the notifications of the achievements moved on, one at a time.
            var notification = Services.UnityServices.AchievementNotification;
            Assert.True(Frames(() => notification.achievementName.text != ""));

            home.OnAchievementsButtonPressed();
            var screen = Services.UnityServices.AchievementsScreen.GetComponent<AchievementsInfoScreen>();
            Assert.True(Frames(() => screen.ScrollContent.childCount == 11));
            var upgrades = screen.ScrollContent.GetComponentsInChildren<AchievementInfo>()
                .Single(a => a.TitleText.text == AchievementId.upgradeCardsXTimes.GetTitle().ToUpper());
            Assert.True(upgrades.CollectReward.activeSelf);

            Assert.Equal("5", upgrades.GemsText.text);

            upgrades.ClaimAchievement();
            Assert.True(Frames(() => Model.Currency.Gems == 105));
            // The animation's event then shows the next level's reward.
            upgrades.ShowNewSkin();
            Assert.False(upgrades.CollectReward.activeSelf);
            Assert.Equal("10", upgrades.GemsText.text);
            screen.OnCloseButtonPressed();
            Assert.True(Frames(() => !screen.gameObject.activeSelf));
        }

        [Fact]
        public void AchievementNotificationQueuedWhileAnotherShowsWaitsItsTurn()
        {
            LogIn();
            var all = Await<AchievementCollection>(done => Game.GetAchievements(done, _ => done(null))).Achievements;
            var notification = Services.UnityServices.AchievementNotification;
            notification.EnqueueNotification(all[0]);
            notification.EnqueueNotification(all[1]);
            // The slide-out's animation event shows the next one.
            notification.ShowNextNotification();
            notification.EnqueueNotification(all[2]);
            Assert.Equal(all[1].Id.GetTitle().ToUpper(), notification.achievementName.text);
            notification.ShowNextNotification();
            Assert.Equal(all[2].Id.GetTitle().ToUpper(), notification.achievementName.text);
        }

        [Fact]
        public void PowerupIsPickedAndRestockedOnThePowerupsScreen()
        {
            StartAtHome();
            Model.SelectedPowerups[0] = null;
            Services.SceneManager.ChangeScene(Scene.Powerups, Scene.Home);
            PowerupsManager screen = null;
            Assert.True(Frames(() => (screen = UnityEngine.Object.FindObjectOfType<PowerupsManager>())?.gameObject.activeInHierarchy == true));
            EngineLoop.RunFrame(0.1f);
            var removeOne = Model.Powerups.Get(PowerupId.AssistRemoveOne);
            int amount = removeOne.Amount, coins = Model.Currency.Coins;
            var assist = screen.Assists[0];
            // The reflecting defence, of level 6, is still locked.
            Assert.True(screen.Defences[2].UnlockText.gameObject.activeSelf);

            assist.OnClick();
            Assert.True(Frames(() => Model.SelectedPowerups[0] == removeOne));
            Assert.Equal(assist.PlateImage.sprite, assist.GetType().GetField("SelectedSprite", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(assist));

            assist.OnBuyClick();
            Services.UnityServices.MessagePopup.OnConfirmPressed();
            Assert.True(Frames(() => removeOne.Amount > amount));
            Assert.Equal(amount + removeOne.RestockAmount, removeOne.Amount);
            Assert.Equal(coins - removeOne.RestockPrice.Coins, Model.Currency.Coins);
        }

        [Fact]
        public void LevelUpOnResultsListsTheUnlocksAndContinueGoesHome()
        {
            StartAtHome();
            // A won match that reaches level 2, as the quiz leaves it and then goes to Results.
            Model.LastPlayedGameResults = JsonUtility.FromJson<PlayedGameResults>(
                "{\"outcome\":3,\"score\":120,\"coins\":50,\"xpOld\":{\"xp\":40,\"xpNext\":50,\"level\":1}," +
                "\"xpNew\":{\"xp\":10,\"xpNext\":100,\"level\":2,\"unlocks\":{\"mentors\":[2],\"powerups\":[4,7]}}," +
                "\"trophiesOld\":{\"trophies\":0,\"league\":1},\"trophiesNew\":{\"trophies\":30,\"league\":1}," +
                "\"opponent\":{\"name\":\"ROOKIE\",\"avatar\":\"\",\"score\":80}}");
            Services.SceneManager.ChangeScene(Scene.Results, Scene.Home);
            ResultsScene results = null;
            Assert.True(Frames(() => (results = UnityEngine.Object.FindObjectOfType<ResultsScene>())?.XpProgressBar.gameObject.activeInHierarchy == true));
            // The other screens load behind it before a switch away is taken.
            Assert.True(Frames(() => UnityEngine.Object.FindObjectOfType<MultiSceneManager>().AreScenesLoaded()));

            results.OnContinueButtonPressed();
            var popup = results.LevelUpScript;
            Assert.True(popup.gameObject.activeInHierarchy);
            Assert.Equal("2", popup.LevelText.text);
            Assert.Single(popup.UnlocksGrid.GetComponentsInChildren<MentorUnlock>());
            var powerups = popup.UnlocksGrid.GetComponentsInChildren<PowerupUnlock>();
            Assert.Equal(new[] { PowerupId.AttackFreeze, PowerupId.DefenseShield }.Select(id => Model.Powerups.Get(id).Data.Name), powerups.Select(p => p.NameText.text));
            Assert.Equal(PowerupId.AttackFreeze.ToLocalizedTypeString().Get(), powerups[0].TitleText.text);
            Assert.True(Model.Powerups.Get(PowerupId.AttackFreeze).Unlocked);

            popup.OnClose();
            Assert.True(Frames(() => Services.SceneManager.CurrentScene == Scene.Home && UnityEngine.Object.FindObjectOfType<HomeScene>()?.gameObject.activeInHierarchy == true));
            Assert.False(popup.gameObject.activeSelf);

            // Shown again with its results deleted: continue goes home with no level-up.
            // The results are deleted once the server answers the DELETE.
            Assert.True(Frames(() => Model.LastPlayedGameResults == null));
            UnityEngine.Object.FindObjectOfType<MultiSceneManager>().RequestSwitch(Scene.Results);
            Frames(() => false, 0.5);
            results.OnContinueButtonPressed();
            Assert.False(popup.gameObject.activeSelf);
            Assert.Equal(Scene.Home, Services.SceneManager.CurrentScene);
        }

        [Fact]
        public void TurkishResultsShowThePointsStillNeededToLevelUp()
        {
            // Turkish, as chosen on an earlier start.
            StartAtHome(() => PlayerPrefs.SetInt("DisplayLanguage", 2));
            Model.LastPlayedGameResults = JsonUtility.FromJson<PlayedGameResults>(
                "{\"outcome\":1,\"xpOld\":{\"xp\":10,\"xpNext\":50,\"level\":1},\"xpNew\":{\"xp\":20,\"xpNext\":50,\"level\":1}," +
                "\"trophiesOld\":{\"league\":1},\"trophiesNew\":{\"league\":1},\"opponent\":{\"name\":\"ROOKIE\"}}");
            Services.SceneManager.ChangeScene(Scene.Results, Scene.Home);
            ResultsScene results = null;
            Assert.True(Frames(() => (results = UnityEngine.Object.FindObjectOfType<ResultsScene>())?.XpProgressBar.gameObject.activeInHierarchy == true));
            Assert.Equal("KADEMENİ YÜKSELTMEK İÇİN 30 PUAN DAHA LAZIM", results.LevelUpMessage.text);
        }
    }
}
