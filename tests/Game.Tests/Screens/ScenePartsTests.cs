using System.Linq;
using Game.Services;
using Game.Tests.ServiceTests;
using Scripts;
using Scripts.Competitions;
using Scripts.Leaderboards;
using Scripts.Museum;
using Scripts.UI;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests.Screens
{
    /// <summary>
    /// The screens as the player program joins them (Player.Scenes), each opened by a scene change from Home,
    /// against the game server stand-in: the parts their scenes hold let their jobs through.
    /// </summary>
    public class ScenePartsTests : ServerTest
    {
        private T Open<T>(Scene scene) where T : Component
        {
            LogIn();
            LoadServerData();
            Services.SceneManager.ChangeScene(scene, Scene.Home);
            T screen = null;
            Assert.True(Frames(() => (screen = Object.FindObjectOfType<T>()) != null && screen.gameObject.activeInHierarchy));
            return screen;
        }

        [Fact]
        public void LeaderboardRowsShowAndARowOpensThatPlayersProfile()
        {
            var boards = Open<LeaderboardsScript>(Scene.Leaderboards);
            BoardRankScript[] rows = null;
            Assert.True(Frames(() => (rows = boards.GlobalLeaderboards.GetComponentsInChildren<BoardRankScript>()).Length == 11));
            Assert.Equal("QUIZ WIZARD", rows[0].PlayerNameText.text);

            rows[0].GetComponent<Button>().onClick.Invoke();
            PlayerInfoPanel profile = null;
            Assert.True(Frames(() => (profile = Object.FindObjectOfType<PlayerInfoPanel>())?.Content.activeSelf == true));
            Assert.Equal("QUIZ WIZARD", profile.PlayerName.text);
            Assert.Equal("30", profile.PlayerLevel.text);
            Assert.False(Services.UnityServices.SpinnerScreen.activeSelf);
        }

        [Fact]
        public void CompetitionIsJoinedAndThePreviousOnesRewardClaimed()
        {
            var screen = Open<CompetitionsScript>(Scene.Competitions);
            Assert.True(Frames(() => screen.JoinWithFeeButton.activeSelf));
            screen.OnJoinPressed();
            Services.UnityServices.MessagePopup.OnConfirmPressed();
            Assert.True(Frames(() => screen.PlayButton.gameObject.activeSelf));

            // The previous one: its reward pool shown, its reward claimed.
            screen.OnNextButtonPressed();
            Assert.Contains(screen.RewardSlots, slot => slot.gameObject.activeSelf && slot.Text.text != "");
            Assert.True(screen.ClaimRewardButton.gameObject.activeSelf && screen.ClaimRewardButton.interactable);
            screen.OnClaimRewardsPressed();
            Assert.True(Frames(() => Model.Competitions.Data.Previous.Claimed && Model.Currency.Coins == 2100));
        }

        [Fact]
        public void CountryIsChosenInSettings()
        {
            var settings = Open<SettingScene>(Scene.Settings);
            settings.ShowCountriesPopup();
            var popup = settings.CountryPopup.GetComponent<CountrySelect>();
            Assert.True(Frames(() => popup.CountriesContent.childCount == 7 && !Services.UnityServices.SpinnerScreen.activeSelf));

            popup.CountriesContent.GetComponentsInChildren<Button>().Single(row => row.GetComponentInChildren<Text>().text == "Germany").onClick.Invoke();
            popup.OnChooseButtonPressed();
            Assert.True(Frames(() => settings.SetCountry.ButtonText.text == "DE"));
            Assert.False(popup.gameObject.activeSelf);
            Assert.Equal("DE", Await<string>(done => Game.GetLocalPlayerInfo(info => done(info.Country.Code))));
        }

        [Fact]
        public void CardStoryIsShownAndItsUpgradeFillsTheHeadersXpBar()
        {
            var museum = Open<MuseumScript>(Scene.Museum);
            var view = museum.CardView;
            Assert.True(Frames(() => museum.CardSectionsTransform.GetComponentsInChildren<MuseumCard>(true).Length > 0));
            var tile = museum.CardSectionsTransform.GetComponentsInChildren<MuseumCard>(true).First(t => t.Card.Id == 1106);

            tile.OnClick();
            Assert.True(Frames(() => view.CardStory.transform.childCount == 1));
            Assert.Equal("Made-up story of card 1106, chapter 1.", view.LastAddedTextSection.Content.text);

            // The next chapter fades in to its last word; the header's bar counts up to the new XP.
            view.UpgradeCard();
            var xp = Services.UnityServices.Header.XpBar.ValueText;
            Assert.True(Frames(() => view.CardStory.transform.childCount == 2));
            Assert.True(Frames(() => view.UpgradeToLearnMore.GetComponent<Shadow>().enabled));
            Assert.Equal("Made-up story of card 1106, chapter 2. ", view.LastAddedTextSection.Content.text);
            Assert.True(Frames(() => xp.text == Model.Profile.Xp + "/" + Model.Profile.XpLvlUp));
            Assert.NotEqual(0, Model.Profile.Xp);
        }
    }
}
