using System;
using System.Linq;
using System.Text.RegularExpressions;
using Game.Localization;
using Game.Model.Client;
using Game.Model.Shared;
using Game.Protocol.Inbound;
using Game.Services;
using Scripts;
using Scripts.Quiz;
using UnityEngine;
using Xunit;

namespace Game.Tests.ServiceTests
{
    /// <summary>
    /// Jobs the server stand-in opens: a season that ends (6 s long here) and an opponent that attacks.
    /// </summary>
    public class StandInJobsTests : ServerTest
    {
        public StandInJobsTests() : base(GameServer.Server.Start(tutorialStep: 3, seasonMinutes: 0.1))
        {
        }

        /// <summary>Wins a one-round duel over the game's protocol: the player works out the sum asked; the opponent answers wrong.</summary>
        private void WinDuel()
        {
            var settings = Server.Quiz;
            (settings.Rounds, settings.IntermissionMs, settings.OpponentCorrectPercent, settings.OpponentSilentPercent) = (1, 200, 0, 0);
            (settings.OpponentMinMs, settings.OpponentMaxMs, settings.OpponentAttackPercent) = (100, 100, 0);
            var game = Await<ActiveGame>(done => Game.StartNewMultiPlayerGame(done));
            var protocol = new GameProtocolManager();
            protocol.StartProtocol(game.EndpointUri.Host, game.EndpointUri.Port, game.GameId, game.PlayerId);
            for (IInboundMessage message = null; message?.Type != InboundMessageType.OVER;)
            {
                Assert.True(EngineLoop.RunUntil(() => protocol.MessagesAvailable > 0, 10), "no message");
                message = protocol.Receive();
                if (message is QuizMessage quiz)
                {
                    var sum = Regex.Matches(quiz.Question, @"\d+").Skip(1).Sum(m => int.Parse(m.Value));
                    protocol.Send(new Protocol.Outbound.AnswMessage(quiz.Round, Array.IndexOf(quiz.Answers, sum.ToString())));
                }
            }
            protocol.EndProtocol();
        }

        [Fact]
        public void EndedSeasonShowsTheNewSeasonPopupOnHomeAndItsRewardIsClaimedOnce()
        {
            LogIn();
            WinDuel();
            LoadServerData();
            var endsOn = Model.SeasonState.EndsOn;
            Assert.True(EngineLoop.RunUntil(() => DateTimeOffset.UtcNow.ToUnixTimeMilliseconds() > endsOn, 10));
            LoadServerData();
            var ending = Model.SeasonState.SeasonEnding;
            Assert.Equal((30, 30), (ending.TrophiesOld, ending.TrophiesNew));
            var gems = Model.Currency.Gems;

            // Home, as Loading leaves for it (with the store listener it made), shows the popup.
            Make<PurchaseManager>();
            Services.SceneManager.ChangeSceneNoBack(Scene.Home);
            var popup = Services.UnityServices.NewSeasonPopup;
            Assert.True(Frames(() => popup.gameObject.activeSelf && popup.SeasonCompletedText.text.Length > 0));
            Assert.Equal(string.Format(LocalizedString.NEW_SEASON_TITLE.Get(), ending.Name), popup.SeasonCompletedText.text);
            Assert.Equal((ending.Position.ToString(), "30"), (popup.RankValueText.text, popup.TrophiesValueText.text));

            popup.OnConfirmPressed();
            Assert.True(Frames(() => Services.SceneManager.CurrentScene == Scene.PackOpening));
            Assert.Equal(ending.Reward.Pack, Model.PendingRewardPack.Type);
            Assert.True(Model.Currency.Gems >= gems + ending.Reward.Currency.Gems);
            Assert.Null(Model.SeasonState.SeasonEnding);
            // A second claim answers the game's conflict, and the ended season is no longer reported.
            Assert.False(Await<bool>(done => Game.ConfirmNewSeasonPopupSeenByPlayer(() => done(true), () => done(false))));
            LoadServerData();
            Assert.Null(Model.SeasonState.SeasonEnding);
        }

        [Fact]
        public void OpponentsAttackIsShownAndBlockedByProtect()
        {
            LogIn();
            // Three wins reach level 2, where PROTECT can be bought and chosen.
            WinDuel();
            WinDuel();
            WinDuel();
            LoadServerData();
            Assert.True(Await<bool>(done => Game.RestockPowerup(PowerupId.DefenseShield, () => done(true), () => done(false), _ => done(false))));
            Assert.True(Await<bool>(done => Game.SelectPowerup(PowerupId.DefenseShield, () => done(true))));
            var settings = Server.Quiz;
            (settings.Rounds, settings.RoundSeconds, settings.OpponentMinMs, settings.OpponentMaxMs, settings.OpponentAttackPercent) = (2, 3, 2000, 2000, 100);
            Game.StartNewMultiPlayerGame(game => Services.SceneManager.ChangeScene(Scene.Quiz, Scene.Home));

            // Round 1: the attack lands halfway to the opponent's answer and shows on the player.
            QuizManager quiz = null;
            Assert.True(Frames(() => (quiz = UnityEngine.Object.FindObjectOfType<QuizManager>()) != null
                && quiz.AnswersLayout.activeSelf && quiz.PlayerDebuff.gameObject.activeSelf));
            string Question(int round) => string.Format(LocalizedString.QUESTION_X0_OF_X1.Get(), round, 7); // the game counts 7
            Assert.Equal(Question(1), quiz.QuestionTitle.text);

            // Round 2: PROTECT is up before the attack comes, takes it and goes.
            var protect = quiz.PowerupButton2;
            Assert.True(Frames(() => quiz.QuestionTitle.text == Question(2) && quiz.AnswersLayout.activeSelf && protect.GetState() == PowerupButton.State.Normal));
            protect.OnClickCallback(protect);
            Assert.True(Frames(() => quiz.PlayerShield.gameObject.activeSelf));
            Assert.True(Frames(() => !quiz.PlayerShield.gameObject.activeSelf));
            Assert.True(quiz.AnswersLayout.activeSelf);
            Assert.False(quiz.PlayerDebuff.gameObject.activeSelf);
            Assert.Equal(PowerupButton.State.Waiting, protect.GetState());
        }
    }
}
