/*
 * Each test logs in, loads the server's data and changes scene from Home to the screen under test,
 * then drives it through the same public handlers its buttons call. Open<T> polls engine frames
 * until an active T exists and hands that instance to the test. The country test checks the popup,
 * the settings button and the country the server now reports for the player. The spinner test
 * points commands at an address where no server is expected to answer, and waits only for the
 * spinner to hide.
 */
using System.Linq;
using Game.Services;
using Game.Tests.ServiceTests;
using Scripts;
using Scripts.UI;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests.Screens
{
    /// <summary>
    /// A screen as the player program joins it (Player.Scenes), opened by a scene change from Home, against the
    /// game server stand-in: the parts its scene holds let its job through.
    /// </summary>
    public class ScenePartsTests : ServerTest
    {
        /// <summary>
        /// LogIn and LoadServerData come before ChangeScene so the screen finds its model data when
        /// it starts; Assert.True fails the test if no active T appears within the frame limit.
        /// </summary>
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
        public void CountryIsChosenInSettings()
        {
            var settings = Open<SettingScene>(Scene.Settings);
            settings.ShowCountriesPopup();
            var popup = settings.CountryPopup.GetComponent<CountrySelect>();
            // The rows fill from the server's answer, and the spinner covers the popup until that
            // answer lands, so both must hold before a row is clicked.
            Assert.True(Frames(() => popup.CountriesContent.childCount == 7 && !Services.UnityServices.SpinnerScreen.activeSelf));

            // Single throws unless exactly one row's label reads "Germany"; the click only marks
            // the row, and OnChooseButtonPressed is what sends it.
            popup.CountriesContent.GetComponentsInChildren<Button>().Single(row => row.GetComponentInChildren<Text>().text == "Germany").onClick.Invoke();
            popup.OnChooseButtonPressed();
            Assert.True(Frames(() => settings.SetCountry.ButtonText.text == "DE"));
            Assert.False(popup.gameObject.activeSelf);
            // Read back through Game, so the check covers what the server stored rather than only
            // the button label.
            Assert.Equal("DE", Await<string>(done => Game.GetLocalPlayerInfo(info => done(info.Country.Code))));
        }

        [Fact]
        public void CountryPopupLetsGoOfTheSpinnerWhenTheServerIsGone()
        {
            var settings = Open<SettingScene>(Scene.Settings);
            // Only the command server is switched, and only after Open, so login and the data load
            // have already succeeded.
            Services.SwitchCommandServer(new System.Uri("http://127.0.0.1:1/v1"));
            settings.ShowCountriesPopup();
            Assert.True(Frames(() => !Services.UnityServices.SpinnerScreen.activeSelf, 10));
        }
    }
}
