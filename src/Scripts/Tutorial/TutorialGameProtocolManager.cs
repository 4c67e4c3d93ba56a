/*
 * Runs a quiz game locally for the tutorial behind the IGameProtocolManager interface: nothing is
 * sent anywhere, and every reply is built here and placed on receiveQueue for the caller to read
 * through MessagesAvailable and Receive. StartGame queues the game message and the first round;
 * the caller then calls StartRound, which in a bot game hands the question to Bot and starts a 15
 * s timeout. Player answers come in through Send and the bot's through HandleBotMessage, both
 * scored by answer time, and EndRound either schedules the next round after 2 s or queues the
 * end-of-game message.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Commons.Logging;
using Commons.Unity;
using Game.Model;
using Game.Model.Client;
using Game.Protocol.Inbound;
using Game.Protocol.Inbound.Powerups;
using Game.Protocol.Outbound;
using Game.Services;

namespace Scripts.Tutorial
{
	public sealed class TutorialGameProtocolManager : IGameProtocolManager
	{
		private const string TAG = "TutorialGameProtocol";

		private readonly CoroutineWrapper timer;

		private readonly UnityServices unityServices = Services.Current.UnityServices;

		private readonly Queue<IInboundMessage> receiveQueue = new Queue<IInboundMessage>(5);

		private readonly GameModel gameModel = Services.Current.GameModel;

		private static readonly Encoding encodingUtf8 = Encoding.UTF8;

		private static readonly DebugLogger Log = Services.Current.DebugLogger;

		private enum GameState
		{
			Init,
			Running,
			Error
		}

		private volatile GameState state;
		private Exception exception;

		private DateTime timeMessageDateTime = DateTime.MinValue;

		private readonly DisplayLanguage language;

		private readonly QA[] questions;

		/// <summary>
		/// Supplies the clock for answer timing; round time is its value minus the value read when
		/// the round began.
		/// </summary>
		private readonly Func<float> timeProvider;

		private readonly Bot bot;

		private float roundStartTime;
		private bool roundEnded;
		private bool playerAnswered;
		private bool botAnswered;
		private int playerScore;
		private int botScore;
		private int lastBotAnswer = -1;
		/// <summary>
		/// Starts at -1 so the first NextRound moves to round 0; CorrectAnswerIdx and
		/// questions[round] are valid only while it is below TotalRounds.
		/// </summary>
		private int round = -1;

		public TutorialGameProtocolManager(DisplayLanguage language, QA[] questions, Func<float> timeProvider, bool botGame)
		{
			this.language = language;
			this.questions = questions;
			this.timeProvider = timeProvider;
			timer = new CoroutineWrapper(unityServices);
			if (botGame)
			{
				bot = new Bot(this, 4);
			}
		}

		public bool Ready => state == GameState.Running;
		public bool Error => false;
		public bool IsBotGame => bot != null;
		public string BotName => "MENTOR";
		public string BotAvatarUrl => "avatar://tutorial";

		public Exception Exception => null;

		/// <summary>
		/// Host, port and ids are ignored; starting the protocol just starts the local game.
		/// </summary>
		public void StartProtocol(string hostname, int port, long gameId, long playerId)
		{
			StartGame();
		}

		public void StartGame()
		{
			// Only the first call after construction or EndProtocol does anything.
			if (state != GameState.Init)
			{
				return;
			}

			state = GameState.Running;
			Enqueue(new GameMessage(gameModel.Profile.Name, gameModel.Profile.Avatar, 0, BotName, BotAvatarUrl, 0));
			NextRound();
		}

		public void EndProtocol()
		{
			state = GameState.Init;
		}

		public int MessagesAvailable => receiveQueue.Count;

		public IInboundMessage Receive()
		{
			// Queue.Dequeue throws on an empty queue, so callers check MessagesAvailable first.
			return receiveQueue.Dequeue();
		}

		public void Send(IOutboundMessage firstMessage, IOutboundMessage secondMessage = null)
		{
			HandleMessage(firstMessage);
			if (secondMessage != null)
			{
				HandleMessage(secondMessage);
			}
		}

		public int TotalRounds => questions.Length;
		public int CorrectAnswerIdx => questions[round].CorrectAnswerIdx;

		private void NextRound()
		{
			roundEnded = false;
			// Flags are reset and the round clock restarted before the range check, so past the
			// last question EndRound sees round equal to TotalRounds and queues the end-of-game
			// message.
			round++;
			playerAnswered = false;
			botAnswered = false;
			roundStartTime = GetTime();
			if (round < TotalRounds)
			{
				var question = questions[round];
				Enqueue(new PrepMessage(round, DateTime.UtcNow, 15, 0, 3, 0, 0));
				Enqueue(new QuizMessage(round, question.QuestionId, question.Question.Get(language), question.Answers.Get(language)));
			}
			else
			{
				EndRound();
			}
		}

		public void StartRound()
		{
			// Without a bot there is no timeout; a solo round ends only on a correct answer.
			if (bot != null)
			{
				var question = questions[round];
				bot.OnRoundStarted(round, question);
				timer.Wrap(unityServices.CallWithDelay(15, OnTimerElapsed));
			}
		}

		private void OnTimerElapsed()
		{
			if (bot != null)
			{
				// Timeout: the player is reported with answer -1, and the round ends so a late
				// answer is dropped.
				roundEnded = true;
				var message = new TrueMessage(round, CorrectAnswerIdx, -1, playerScore);
				Enqueue(message);
				// This runs only in a bot game, so the wait is 3 s; going through NextRound rather
				// than EndRound means a timeout on the last round still ends the game, as
				// NextRound then steps past it.
				unityServices.CallWithDelay(IsBotGame ? 3 : 2, NextRound);
			}
		}

		private void Enqueue(IInboundMessage response, float delay = 0f)
		{
			receiveQueue.Enqueue(response);
		}

		private void EndRound()
		{
			roundEnded = true;
			// Stopping the timeout keeps it from firing into the next round.
			timer.Stop();
			if (round < TotalRounds - 1)
			{
				unityServices.CallWithDelay(2, NextRound);
			}
			else
			{
				Enqueue(default(OverMessage));
				if (bot != null)
				{
					bot.ProcessMessage(default(OverMessage));
				}
			}
		}

		private void HandleMessage(IOutboundMessage message)
		{
			if (roundEnded)
			{
				return;
			}

			switch (message.Type)
			{
				case OutboundMessageType.ANSW:
					var answ = (Game.Protocol.Outbound.AnswMessage) message;
					if (bot != null)
					{
						playerAnswered = true;
						var time = GetRoundTime();
						// A wrong answer scores nothing but still counts as the player's answer.
						if (answ.Answer == CorrectAnswerIdx)
						{
							playerScore += GetScore(time);
						}

						// The bot hears the player's time and running score so it can choose its
						// next move.
						bot.ProcessMessage(new Game.Protocol.Inbound.AnswMessage(round, true, (int) time, playerScore));

						Enqueue(new TrueMessage(round, CorrectAnswerIdx, answ.Answer, playerScore));
						// The round ends only once both sides have answered; the bot's choice is
						// revealed then.
						if (botAnswered)
						{
							Enqueue(new TheyMessage(round, lastBotAnswer));
							EndRound();
						}
					}
					else if (answ.Answer == CorrectAnswerIdx)
					{
						playerAnswered = true;
						playerScore += 20;
						Enqueue(new TrueMessage(round, CorrectAnswerIdx, CorrectAnswerIdx, playerScore));
						EndRound();
					}

					break;
				case OutboundMessageType.PUxx:
					// The hint tells the client which answer to remove for this question.
					var idx = questions[round].RemoveAnswerIdx;
					Enqueue(new SingleHintMessage(round, idx));
					break;
			}
		}

		public void HandleBotMessage(IOutboundMessage message)
		{
			if (roundEnded)
			{
				return;
			}

			switch (message.Type)
			{
				case OutboundMessageType.ANSW:
					var answ = (Game.Protocol.Outbound.AnswMessage) message;
					botAnswered = true;
					lastBotAnswer = answ.Answer;
					var time = GetRoundTime();
					if (answ.Answer == CorrectAnswerIdx)
					{
						botScore += GetScore(time);
					}

					// The bot's answer is queued for the player and echoed back to the bot so it
					// can update botScore.
					Enqueue(new Game.Protocol.Inbound.AnswMessage(round, true, (int) time, botScore));
					bot.ProcessMessage(new Game.Protocol.Inbound.AnswMessage(round, false, (int) time, botScore));
					if (playerAnswered)
					{
						Enqueue(new TheyMessage(round, lastBotAnswer));
						EndRound();
					}

					break;
				case OutboundMessageType.PUxx:
					// A bot power-up reaches the player as a freeze attack.
					Enqueue(new FreezeAttackMessage(round, DefenseType.None, 3));
					break;
			}
		}

		private float GetTime()
		{
			return timeProvider.Invoke();
		}

		private float GetRoundTime()
		{
			return timeProvider.Invoke() - roundStartTime;
		}

		/// <summary>
		/// Clamps time to 15 s, so points run from 20 at 0 s down to 5; the ceiling rounds partial
		/// seconds up, e.g. 3.2 s gives ceil(16.8) = 17.
		/// </summary>
		private int GetScore(float time)
		{
			if (time > 15)
			{
				time = 15;
			}

			return (int) Math.Ceiling(5 + (15 - time));
		}
	}
}
