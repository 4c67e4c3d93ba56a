using System;
using System.Diagnostics;
using System.IO;
using Game.Model;
using Game.Model.Shared;
using Game.Services;
using Scripts;
using UnityEngine;
using Xunit;
using GameServices = Game.Services.Services;

namespace Game.Tests.ServiceTests
{
    /// <summary>
    /// A fresh Services.Current, as the program makes it, with UnityServices in the scene; the
    /// engine and PlayerPrefs are emptied for each test.
    /// </summary>
    public abstract class ServicesTest : IDisposable
    {
        protected readonly IServices Services;

        protected ServicesTest()
        {
            Environment.SetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH", Path.Combine(Path.GetTempPath(), "game-tests-" + Environment.ProcessId));
            PlayerPrefs.DeleteAll();
            EngineLoop.Reset();
            GameServices.Current = null;
            Services = GameServices.Current;
            // UnityServices as the player's Loading scene holds it; the tests register the other scenes they load.
            Player.Scenes.Register(Player.Scenes.LoadGameData());
            EngineLoop.CreateSceneObject("Loading", typeof(UnityServices));
        }

        protected GameManager Game => Services.GameManager;

        protected GameModel Model => Services.GameModel;

        public virtual void Dispose()
        {
            EngineLoop.Reset();
            GameServices.Current = null;
        }

        /// <summary>
        /// Runs frames of 0.1 s game time, as fast as they go, until done or the real timeout.
        /// </summary>
        protected static bool Frames(Func<bool> done, double seconds = 20)
        {
            var clock = Stopwatch.StartNew();
            while (!done() && clock.Elapsed.TotalSeconds < seconds)
            {
                EngineLoop.RunFrame(0.1f);
            }
            return done();
        }

        protected static T Make<T>(Action<T> configure = null) where T : Component =>
            (T)EngineLoop.CreateSceneObject(typeof(T), c => configure?.Invoke((T)c));

        /// <summary>
        /// Starts a call and runs frames until it calls back (at most 10 s); returns what it gave.
        /// </summary>
        protected static T Await<T>(Action<Action<T>> start)
        {
            T result = default;
            bool done = false;
            start(value =>
            {
                result = value;
                done = true;
            });
            Assert.True(EngineLoop.RunUntil(() => done, 10), "no callback");
            return result;
        }
    }

    /// <summary>
    /// Also starts the game server stand-in on free loopback ports and points the services at it,
    /// with the game data handed over as the first scene does.
    /// </summary>
    public abstract class ServerTest : ServicesTest
    {
        protected readonly GameServer.Server Server;

        protected ServerTest() : this(GameServer.Server.Start())
        {
        }

        /// <summary>Against a server started with the test's own settings.</summary>
        protected ServerTest(GameServer.Server server)
        {
            Server = server;
            Services.SwitchCommandServer(Server.BaseUri);
            Game.OnGameDataLoaded(Player.Scenes.LoadGameData());
        }

        public override void Dispose()
        {
            Server.Dispose();
            base.Dispose();
        }

        protected Online LogIn()
        {
            var credentials = new PlayerCredentials(null, "device-1", null, null, null, null);
            var online = Await<Online>(done => Game.PostOnline(credentials, done, _ => done(null), _ => done(null)));
            Assert.NotNull(online);
            return online;
        }

        protected void LoadServerData()
        {
            Assert.True(Await<bool>(done => Game.LoadServerData(() => done(true), _ => done(false))));
        }
    }
}
