/*
 * Drives the game's REST, model and quiz calls against a locally started server, with most tests
 * logging in first. Each call is started with callbacks and finished by Await, which runs engine
 * frames until a callback fires. As a result, every assertion sees the state after the response
 * was applied. The tests cover where the login token is kept, loading the model, status codes that
 * raise flags and return to Loading, cached competitions, one-at-a-time request order, transport
 * failures, gem purchases, pack slots, and a one-round quiz over TCP.
 */
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using CI.HttpClient;
using Game.Model.Client;
using Game.Model.Shared;
using Game.Protocol.Inbound;
using Game.Services;
using UnityEngine;
using Xunit;

namespace Game.Tests.ServiceTests
{
    /// <summary>
    /// The game's REST and quiz calls, made through Services.Current against the server stand-in.
    /// </summary>
    public class ServerTests : ServerTest
    {
        [Fact]
        public void LogInKeepsTheTokenAndSendsItOnLaterRequests()
        {
            // The token returned by login must also be stored in PlayerPrefs under AppToken and
            // set as the X-Authenticate header that every later request carries.
            var online = LogIn();

            Assert.False(string.IsNullOrEmpty(online.AppToken));
            Assert.Equal(online.AppToken, PlayerPrefs.GetString("AppToken"));
            Assert.Equal(online.AppToken, Services.RESTManager.Client.CustomHeaders["X-Authenticate"]);
            // The server answers /state only to a known token.
            Assert.True(Await<bool>(done => Game.GetState(() => done(true), _ => done(false))));
        }

        [Fact]
        public void LoadServerDataFillsTheModel()
        {
            LogIn();
            LoadServerData();

            Assert.True(Game.ServerDataLoaded);
            Assert.Equal((2000, 100), (Model.Currency.Coins, Model.Currency.Gems));
            Assert.Equal(1, Model.Profile.Level);
            Assert.Equal(PackSlot.State.Locked, Model.PackSlot1.CurrentState);
            Assert.Equal(2, Model.Cards.Get(1106).Progress.Count);
            Assert.Equal("gems1", Model.ShopSpec.Value.Gems.Gems1.IapId);
            Assert.NotNull(Model.Competitions.Version);
            Assert.NotNull(Model.Competitions.Data.Last);
            // Server and client run on the same machine, so the clock offset only has to fall
            // within five seconds either way.
            Assert.InRange(Game.ServerTimeOffset.TotalSeconds, -5, 5);
        }

        /// <summary>
        /// Each status is forced on every path under the root. A plain /state GET must then return
        /// that status, send the scene back to Loading and raise only the matching flag.
        /// </summary>
        [Theory]
        [InlineData(412)]
        [InlineData(423)]
        [InlineData(503)]
        public void StatusTurnsOnItsFlagAndReturnsToLoading(int status)
        {
            LogIn();
            // Home is entered first, so ending on Loading shows that the status caused the scene
            // change.
            Services.SceneManager.ChangeSceneNoBack(Scene.Home);
            Server.ForceStatus("/", status);

            var response = Await<HttpResponseMessage<string>>(done => Services.RESTManager.Get("/state", done));

            Assert.Equal(status, (int)response.StatusCode);
            Assert.Equal(Scene.Loading, Services.SceneManager.CurrentScene);
            // All three flags are compared at once. For 423 the expected pattern is false, true,
            // false: only WaitingForSession is set.
            Assert.Equal(new[] { status == 412, status == 423, status == 503 }, new[] { Game.UpdateRequired, Game.WaitingForSession, Game.MaintenanceMode });
        }

        [Fact]
        public void UnchangedCompetitionsAnswerNotModifiedAndKeepTheCache()
        {
            LogIn();
            // The first call has no cached version, so the data arrives through the first
            // callback. The other two callbacks map to null, so any other outcome fails the
            // NotNull check.
            var fresh = Await<LastCompetitions>(done => Game.GetCompetitions(done, _ => done(null), _ => done(null)));
            Assert.NotNull(fresh);

            // Only the second callback yields true here, and it must hand back the very object the
            // first call cached, not a new copy.
            var cached = Await<(bool NotModified, LastCompetitions Data)>(done =>
                Game.GetCompetitions(_ => done((false, null)), data => done((true, data)), _ => done((false, null))));

            Assert.True(cached.NotModified);
            Assert.Same(fresh, cached.Data);
            // The conditional header must not stay on the shared client, or every later request
            // would be sent conditionally too.
            Assert.False(Services.RESTManager.Client.CustomHeaders.ContainsKey("If-None-Match"));
        }

        [Fact]
        public void SequentialRequestsStartOnlyAfterThePreviousCallback()
        {
            var rest = Services.RESTManager;
            var answers = new List<string>();
            // Requests 2 and 3 are asked for at once but sent only after callback 1 has moved the
            // base to a closed port, so they fail; sent at once, they would have succeeded.
            rest.Get("/time", r =>
            {
                answers.Add("1 " + r.IsSuccessStatusCode);
                rest.ChangeBaseUri(ClosedPort());
            });
            rest.Get("/time", r => answers.Add("2 " + r.IsSuccessStatusCode));
            rest.Get("/time", r => answers.Add("3 " + r.IsSuccessStatusCode));

            // The wait is capped at ten seconds of real time, and the answers must arrive in the
            // order the requests were made.
            Assert.True(EngineLoop.RunUntil(() => answers.Count == 3, 10));
            Assert.Equal(new[] { "1 True", "2 False", "3 False" }, answers);
        }

        [Fact]
        public void FailedTransportStillReachesTheCallback()
        {
            // Nothing listens on this port, so the connection itself fails instead of returning an
            // HTTP error status.
            Services.SwitchCommandServer(ClosedPort());

            var response = Await<HttpResponseMessage<string>>(done => Services.RESTManager.Get("/time", done));
            // The success callback gives null, which would fail the reason check below. Only the
            // failure callback supplies a reason string.
            var reason = Await<string>(done => Game.GetServerTime(() => done(null), done));

            Assert.False(response.IsSuccessStatusCode);
            // A transport failure comes back as a response with the exception attached and a
            // non-empty reason phrase, not as a thrown error, so the callback still runs.
            Assert.NotNull(response.Exception);
            Assert.False(string.IsNullOrEmpty(response.ReasonPhrase));
            Assert.False(string.IsNullOrEmpty(reason));
        }

        [Fact]
        public void CoinsAreBoughtWithGemsAndRefusedWithTooFew()
        {
            LogIn();

            // Pack 1 turns 2000 coins and 100 gems into 2100 coins and 90 gems.
            Assert.True(Await<bool>(done => Game.BuyCoinsPack(1, () => done(true), () => done(false))));
            Assert.Equal((2100, 90), (Model.Currency.Coins, Model.Currency.Gems));
            // Pack 6 is refused with 90 gems left, and the refusal leaves both balances exactly as
            // they were.
            Assert.False(Await<bool>(done => Game.BuyCoinsPack(6, () => done(true), () => done(false))));
            Assert.Equal((2100, 90), (Model.Currency.Coins, Model.Currency.Gems));
        }

        [Fact]
        public void SlotIsAdvancedUnlockedWithGemsAndClaimed()
        {
            LogIn();
            LoadServerData();

            // Advancing slot 1 starts it unlocking and stores a non-empty value under N_PackSlot1.
            // Unlocking with gems finishes it early, spends gems and clears that key.
            var advanced = Await<PackSlot>(done => Game.RequestSlotAdvance(1, done, () => done(null)));
            Assert.Equal(PackSlot.State.Unlocking, advanced.CurrentState);
            Assert.NotEqual("", PlayerPrefs.GetString("N_PackSlot1"));

            var unlocked = Await<PackSlot>(done => Game.RequestSlotUnlock(1, done, () => done(null)));
            Assert.Equal(PackSlot.State.Unlocked, unlocked.CurrentState);
            Assert.True(Model.Currency.Gems < 100);
            Assert.Equal("", PlayerPrefs.GetString("N_PackSlot1"));

            // Claiming gives the pack to the model as the pending reward, empties the slot and
            // switches to the pack-opening scene.
            var pack = Await<RewardPack>(done => Game.ClaimSlotReward(1, (slot, reward) => done(reward)));
            Assert.Same(pack, Model.PendingRewardPack);
            Assert.Equal(PackSlot.State.Empty, Model.PackSlot1.CurrentState);
            Assert.Equal(Scene.PackOpening, Services.SceneManager.CurrentScene);
        }

        [Fact]
        public void QuizMatchIsPlayedOverTcp()
        {
            // These settings make the match short and predictable: one round, 200 ms between
            // rounds, and an opponent who answers after exactly 100 ms, is never silent and never
            // attacks.
            Server.Quiz.Rounds = 1;
            Server.Quiz.IntermissionMs = 200;
            Server.Quiz.OpponentMinMs = Server.Quiz.OpponentMaxMs = 100;
            Server.Quiz.OpponentSilentPercent = Server.Quiz.OpponentAttackPercent = 0;
            LogIn();
            var game = Await<ActiveGame>(done => Game.StartNewMultiPlayerGame(done));
            var protocol = new GameProtocolManager();
            var received = new List<IInboundMessage>();

            protocol.StartProtocol(game.EndpointUri.Host, game.EndpointUri.Port, game.GameId, game.PlayerId);
            // Frames run until a message is queued, and messages are read one at a time until
            // OVER. Every QUIZ is answered with index 2 for round 0.
            while (received.LastOrDefault()?.Type != InboundMessageType.OVER)
            {
                Assert.True(EngineLoop.RunUntil(() => protocol.MessagesAvailable > 0, 10), "no message after " + string.Join(",", received.Select(m => m.Type)));
                received.Add(protocol.Receive());
                if (received.Last().Type == InboundMessageType.QUIZ)
                {
                    protocol.Send(new Protocol.Outbound.AnswMessage(0, 2));
                }
            }
            protocol.EndProtocol();

            // ANSW messages are dropped before the comparison, so the order of the other messages
            // is checked regardless of how many ANSW arrive or where they come.
            var types = received.Select(m => m.Type).Where(t => t != InboundMessageType.ANSW).ToArray();
            Assert.Equal(new[] { InboundMessageType.GAME, InboundMessageType.PREP, InboundMessageType.QUIZ, InboundMessageType.TRUE, InboundMessageType.THEY, InboundMessageType.OVER }, types);
            var scored = received.OfType<TrueMessage>().Single();
            Assert.Equal(2, scored.MyAnswer);
            // Score is positive exactly when the correct answer was index 2, whichever answer the
            // server chose.
            Assert.Equal(scored.CorrectAnswer == 2, scored.Score > 0);
        }

        private static System.Uri ClosedPort()
        {
            // Port 0 makes the system pick a free loopback port. Stopping the listener straight
            // away leaves nothing listening there, so connections to that port are refused.
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return new System.Uri("http://127.0.0.1:" + port + "/v1");
        }
    }
}
