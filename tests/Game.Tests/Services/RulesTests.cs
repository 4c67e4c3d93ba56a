/*
 * Checks the rules the services hold on their own: scene changes and back navigation, notification
 * IDs kept in PlayerPrefs, scheduled actions, the sound switches and ordinal formatting. The
 * purchase test instead logs in against the server, creates a PurchaseManager scene object and
 * runs it through StandInStore, which pays a purchase only after PayNextPurchase. Each test builds
 * its own objects and reads the results back through the services and PlayerPrefs.
 */
using System.Collections.Generic;
using Game.Localization;
using Game.Services;
using Scripts;
using UnityEngine;
using UnityEngine.Purchasing;
using Xunit;

namespace Game.Tests.ServiceTests
{
    /// <summary>
    /// The rules the services rest on: back navigation, notification keys, sound switches, ordinals.
    /// </summary>
    public class RulesTests : ServicesTest
    {
        /// <summary>
        /// Records every back call and requested scene switch in Calls; CanGo decides whether it
        /// takes a back press, and Register and Unregister are left empty.
        /// </summary>
        private sealed class Handler : IBackNavigationHandler, ISwitcher<Scene>
        {
            public bool CanGo;
            public readonly List<string> Calls = new List<string>();

            public bool CanGoBack() => CanGo;

            public bool GoBack()
            {
                Calls.Add("back");
                // Returning true tells the scene manager the back press was handled.
                return true;
            }

            public void RequestSwitch(Scene key) => Calls.Add(key.ToString());

            public void Register(Scene key, ISwitchable switchable)
            {
            }

            public void Unregister(Scene key, ISwitchable switchable)
            {
            }
        }

        [Fact]
        public void SceneChangesLoadTheHoldingSceneAndGoBackHandlersFirst()
        {
            var scenes = Services.SceneManager;
            var changes = new List<string>();
            var handler = new Handler();
            // Logs every change as from>to, so the final list pins both the order and which calls
            // really changed the scene.
            scenes.OnSceneChanged += (from, to) => changes.Add(from + ">" + to);

            // The first logged change is Loading>Home.
            scenes.ChangeSceneNoBack(Scene.Home);
            scenes.RegisterBackNavigationHandler(handler);
            scenes.ChangeScene(Scene.Shop, Scene.Home, reload: false);
            // Only Shop has reached RequestSwitch at this point.
            Assert.Equal(new[] { "Shop" }, handler.Calls);
            scenes.ChangeScene(Scene.PackOpening, Scene.Home);
            handler.CanGo = true;
            // The handler takes the back press: GoBack returns true while the scene stays
            // PackOpening.
            Assert.True(scenes.GoBack());
            Assert.Equal(Scene.PackOpening, scenes.CurrentScene);
            handler.CanGo = false;
            // With the handler declining, the manager goes back itself, PackOpening>Home; a
            // further GoBack then returns false.
            Assert.True(scenes.GoBack());
            Assert.False(scenes.GoBack());

            Assert.Equal(new[] { "Shop", "back" }, handler.Calls);
            Assert.Equal(new[] { "Loading>Home", "Home>Shop", "Shop>PackOpening", "PackOpening>Home" }, changes);
            // Shop's Holder is a key into Scenes, and the entry under it carries the scene name
            // ParentHome.
            Assert.Equal("ParentHome", scenes.Scenes[scenes.Scenes[Scene.Shop].Holder].SceneName);
            // Setting the flag to null reads back as an empty string.
            SceneManager.ScenesFlag = null;
            Assert.Equal("", SceneManager.ScenesFlag);
        }

        [Fact]
        public void NotificationIdIsKeptUnderItsKeyUntilCancelled()
        {
            var notifications = Services.NotificationManager;

            // Rescheduling under the same key must replace the stored ID; the second cancel, on a
            // key already removed, must neither throw nor put the key back.
            notifications.ScheduleCancelableLocalNotification("N_PackSlot2", "t", "b", System.DateTime.Now.AddHours(1), VoxelBusters.NativePlugins.eNotificationRepeatInterval.NONE);
            string first = PlayerPrefs.GetString("N_PackSlot2");
            notifications.ScheduleCancelableLocalNotification("N_PackSlot2", "t", "b", System.DateTime.Now.AddHours(2), VoxelBusters.NativePlugins.eNotificationRepeatInterval.NONE);
            Assert.NotEqual("", first);
            Assert.NotEqual(first, PlayerPrefs.GetString("N_PackSlot2"));
            notifications.CancelLocalNotification("N_PackSlot2");
            notifications.CancelLocalNotification("N_PackSlot2");
            Assert.False(PlayerPrefs.HasKey("N_PackSlot2"));

            // Pausing stores the play reminder under its key, and resuming removes it.
            notifications.OnApplicationPause(true);
            Assert.True(PlayerPrefs.HasKey("N_PlayReminder"));
            notifications.OnApplicationPause(false);
            Assert.False(PlayerPrefs.HasKey("N_PlayReminder"));
        }

        [Fact]
        public void RescheduledActionWaitsForItsTimeAfterAnOverdueOneRan()
        {
            var services = Services.UnityServices;
            var ran = false;
            // A 0.2 delay, then an action at time 0, already due; after the first is cancelled, a
            // 10 delay must not run within a frame limit of 1.
            var first = services.ScheduleActionWithDelay(0.2f, () => { });
            services.ScheduleActionAtTime(0f, () => { });
            services.CancelScheduledAction(first);
            services.ScheduleActionWithDelay(10f, () => ran = true);
            Assert.False(Frames(() => ran, 1));
        }

        [Fact]
        public void SoundSwitchesAreSavedAndSilenceTheirSources()
        {
            var sound = Services.SoundManager;
            var sfx = new[] { new GameObject().AddComponent<AudioSource>() };
            var music = new GameObject().AddComponent<AudioSource>();
            var clip = new AudioClip();
            // Only sfx and music sources are given; the other two are null.
            sound.SetAudioSources(sfx, music, null, null);

            sound.PlayMusic(new SoundManager.PlayParams(clip, 0, start: 0, loop: true));
            Assert.True(sound.IsPlayingMusicSpecific(clip));
            // With both switches off, the PlayMusic and PlaySFX calls below change nothing, and
            // both switches are saved as 0.
            sound.TurnOffMusic();
            sound.TurnOffSound();
            sound.PlayMusic(new SoundManager.PlayParams(clip, 0, 0, true));
            sound.PlaySFX(clip);
            Assert.False(sound.IsPlayingMusic);
            Assert.Null(sfx[0].clip);
            Assert.Equal((0, 0), (PlayerPrefs.GetInt("MusicOn"), PlayerPrefs.GetInt("SoundOn")));

            // A new manager reads the saved switches in CheckSettings, so they hold across a
            // restart.
            var restarted = new SoundManager();
            restarted.CheckSettings();
            Assert.False(restarted.IsMusicOn || restarted.IsSoundOn);

            sound.TurnOnSound();
            // A null clip must not throw, and the next call still places the clip on the one sfx
            // source.
            sound.PlaySFX(null);
            sound.PlaySFX(clip, 0.4f, -1);
            Assert.Same(clip, sfx[0].clip);
        }

        [Fact]
        public void OrdinalIsEnglishBeforeALanguageIsLoaded()
        {
            // With no language loaded, 3 is formatted as 3rd.
            Assert.Equal("3rd", 3.FormatAsOrdinalNumber());
        }
    }

    /// <summary>
    /// The store listener: unpaid by default, delivered through the server when paid.
    /// </summary>
    public class PurchaseTests : ServerTest
    {
        [Fact]
        public void UnpaidPurchaseDeliversNothingAndAPaidOneIsConfirmedByTheServer()
        {
            LogIn();
            LoadServerData();
            // Creating the scene object is what makes it Services.PurchaseManager, as the Same
            // assert checks.
            var purchases = (PurchaseManager)EngineLoop.CreateSceneObject(typeof(PurchaseManager));
            var completed = new List<string>();
            purchases.OnPurchaseCompleted += (iapId, type, data) => completed.Add(iapId + " " + type);
            Assert.Same(purchases, Services.PurchaseManager);
            Assert.NotNull(purchases.GetProduct("gems1"));
            Assert.Null(purchases.GetProduct("unknown"));

            var toast = Services.UnityServices.MessageToast.MessageText;
            // An unpaid purchase reports false, leaves gems at 100 and shows the failure toast.
            Assert.False(Await<bool>(done => purchases.BuyProductID("gems1", done)));
            Assert.Equal(100, Model.Currency.Gems);
            Assert.Equal("PURCHASE FAILED", toast.text);

            // PayNextPurchase pays one purchase; with gems1 still pending when gems2 is asked for,
            // only gems1 completes, taking gems from 100 to 180.
            StandInStore.PayNextPurchase();
            bool? delivered = null;
            purchases.BuyProductID("gems1", d => delivered = d);
            purchases.BuyProductID("gems2", d => delivered = d);
            Assert.Equal("PURCHASE IN PROGRESS", toast.text);
            Assert.True(EngineLoop.RunUntil(() => delivered != null, 10));

            Assert.True(delivered);
            Assert.Equal(new[] { "gems1 gems_offer" }, completed);
            Assert.Equal(180, Model.Currency.Gems);
            Assert.Contains("gems1", Game.LastReceipt);
        }
    }
}
