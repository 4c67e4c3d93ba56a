/*
 * Each test starts the whole player program against its own game server, built at tutorial step 3,
 * runs it to Home, then triggers a game call or a UI handler and checks the effect in screens,
 * PlayerPrefs or currency. The constructor clears InitializationScript's static flag before
 * Player.Scenes.Start, so every test starts a fresh run. Dispose stops the server before the base
 * cleanup. AtHome and AtLoading poll frames for the scene the program should settle on.
 */
using System.Reflection;
using Game.Services;
using Game.Settings;
using Scripts;
using UnityEngine;
using Xunit;

namespace Game.Tests.ServiceTests
{
    /// <summary>
    /// Rules mended in the game's own code, through the services as the program joins them: the game started
    /// through Player.Scenes against the server stand-in, to Home (the tutorial done).
    /// </summary>
    public class MendsTests : ServicesTest
    {
        /// <summary>
        /// A field initializer runs before the constructor body, so the server is up when Start is
        /// given its BaseUri.
        /// </summary>
        private readonly GameServer.Server server = GameServer.Server.Start(tutorialStep: 3);

        public MendsTests()
        {
            // A new app run: InitializationScript hands the game data on once per run.
            typeof(InitializationScript).GetField("initialized", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, false);
            Player.Scenes.Start(server.BaseUri);
            // A program that never reaches Home fails the test during construction, before any
            // test body runs.
            Assert.True(AtHome(), "not at Home");
        }

        public override void Dispose()
        {
            server.Dispose();
            base.Dispose();
        }

        /// <summary>
        /// Requires both the manager's current scene and a loaded HomeScene object, so a scene
        /// change still loading does not count.
        /// </summary>
        private bool AtHome() => Frames(() => Services.SceneManager.CurrentScene == Scene.Home && Object.FindObjectOfType<HomeScene>() != null);

        private bool AtLoading() => Frames(() => Object.FindObjectOfType<LoadingScene>() != null, 5);

        [Fact]
        public void MaintenanceThatClearedBeforeTheNextLoginReturnsToLoadingAgainOnTheNextOne()
        {
            // ForceStatus makes /state answer 503 until ClearForcedStatus; GetState's callbacks
            // are empty because only the scene the program moves to is checked.
            server.ForceStatus("/state", 503);
            Game.GetState(() => { }, _ => { });
            Assert.True(AtLoading());
            server.ClearForcedStatus();
            Assert.True(AtHome());

            // The second round checks that handling a maintenance still works after a first one
            // has cleared.
            server.ForceStatus("/state", 503);
            Game.GetState(() => { }, _ => { });
            Assert.True(AtLoading(), "a second maintenance left the player on Home");
        }

        [Fact]
        public void WelcomeOffersReminderIsScheduledFromTheShopTheServerSent()
        {
            // Precondition: without the welcome pack offer in the server's shop there is no expiry
            // to schedule a reminder for.
            Assert.Contains(Model.ShopSpec.Value.Offers, o => o.Type == GameManager.OFFER_WELCOME_PACK_1);

            // Pausing the app is the point where notifications are scheduled.
            Services.NotificationManager.OnApplicationPause(true);

            Assert.NotEmpty(PlayerPrefs.GetString(PlayerPreferences.NotificationOfferExpiresIn24Hours));
        }

        [Fact]
        public void HeaderShowsTheBalanceAfterTheCompetitionFee()
        {
            var header = Services.UnityServices.Header;
            Assert.Equal("100", header.GemsCurrency.text);

            // Each failure callback hands back null, so NotNull fails on any error; the header
            // must show 90 with no further refresh.
            Assert.NotNull(Await<Game.Model.Shared.LastCompetitions>(done => Game.JoinCompetition(2, null, done, _ => done(null), _ => done(null))));

            Assert.Equal("90", header.GemsCurrency.text);
        }

        [Fact]
        public void PackSlotsOpenNowPriceIsWhatTheServerTakes()
        {
            // Slot 1 holds a locked three-hour pack; 6 gems an hour.
            var slots = Object.FindObjectOfType<SlotManager>();
            // The amount text fills only after slot data arrives, so it is waited for before
            // int.Parse reads it.
            Assert.True(Frames(() => slots.Slot1.AmountText.text.Length > 0));
            var shown = int.Parse(slots.Slot1.AmountText.text);
            var gems = Model.Currency.Gems;

            slots.RequestUnlock(slots.Slot1);
            // The price shown on the slot, in the popup and taken from gems must all be the same
            // number.
            Assert.Equal(shown.ToString(), slots.PackSlotPopup.OpenNowCostText.text);
            slots.PackSlotPopup.OnOpenNowPressed();

            Assert.True(Frames(() => Model.Currency.Gems != gems));
            Assert.Equal(shown, gems - Model.Currency.Gems);
        }

        [Fact]
        public void SlotPopupOpenedFromAMessagePopupsConfirmKeepsItsOverlay()
        {
            var slots = Object.FindObjectOfType<SlotManager>();
            var services = Services.UnityServices;
            Assert.True(Frames(() => slots.Slot1.AmountText.text.Length > 0));
            // The confirm callback opens the slot popup while the message popup closes; two frames
            // later the overlay must still be on under the new popup.
            services.ShowMessagePopup("", "", "", false, () => slots.RequestUnlock(slots.Slot1), () => { });
            services.MessagePopup.OnConfirmPressed();
            EngineLoop.RunFrame(0.1f);
            EngineLoop.RunFrame(0.1f);
            Assert.True(services.Overlay.activeSelf && slots.PackSlotPopup.gameObject.activeSelf);
        }
    }
}
