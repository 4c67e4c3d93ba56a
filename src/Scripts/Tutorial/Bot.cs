/*
 * Plays the opponent in the tutorial bot game, sending answers into TutorialGameProtocolManager
 * through HandleBotMessage and hearing back both its own and the player's answers through
 * ProcessMessage. Each round OnRoundStarted schedules an answer, and the player's answer may
 * change which answer that timer sends or restart it sooner, so the bot's pace and accuracy follow
 * the player's score.
 */
using System;
using Commons.Unity;
using Game.Protocol.Inbound;
using Game.Protocol.Outbound;
using Game.Services;

namespace Scripts.Tutorial
{
	internal class Bot
	{
		private readonly TutorialGameProtocolManager gameProtocolManager;

		private readonly Random rng = new Random();

		private readonly UnityServices unityServices = Services.Current.UnityServices;

		private readonly int lastRound;

		private int targetScore = 36;

		private int round;
		private QA qa;

		private int playerScore;
		private int botScore;

		private bool playerAnswered;
		private bool botAnswered;

		private int correctAnswers;

		/// <summary>
		/// Set from the score gap when the player answers after the bot; any positive value makes
		/// the next round's answer come after 1.7 s instead of 3 to 5 s.
		/// </summary>
		private float fastAnswer;

		private Action nextAnswer;

		private readonly CoroutineWrapper botAnswerTimer;
		private readonly CoroutineWrapper timer;

		public Bot(TutorialGameProtocolManager gameProtocolManager, int lastRound)
		{
			this.gameProtocolManager = gameProtocolManager;
			this.lastRound = lastRound;
			botAnswerTimer = new CoroutineWrapper(unityServices);
		}

		public void OnRoundStarted(int round, QA qa)
		{
			this.round = round;
			this.qa = qa;
			botAnswered = false;
			playerAnswered = false;
			// The delayed call invokes nextAnswer when it fires, not when it is scheduled, so
			// OnPlayerAnswer can still swap in a wrong answer.
			nextAnswer = AnswerCorrectly;

			if (fastAnswer > 0)
			{
				botAnswerTimer.Wrap(unityServices.CallWithDelay(1.7f, () => { nextAnswer.Invoke(); }));
			}
			else
			{
				// Random.Next excludes its upper bound, so the delay is 3, 4 or 5 seconds.
				botAnswerTimer.Wrap(unityServices.CallWithDelay(rng.Next(3, 6), () => { nextAnswer.Invoke(); }));
			}
		}

		public void ProcessMessage(IInboundMessage message)
		{
			switch (message.Type)
			{
				case InboundMessageType.ANSW:
					{
						var answ = (Game.Protocol.Inbound.AnswMessage) message;
						// IsOpponent marks the player's answer; the bot's own answer comes back
						// with it false and only updates botScore.
						if (answ.IsOpponent)
						{
							playerAnswered = true;
							playerScore = answ.Score;
							OnPlayerAnswer(answ.Time);
						}
						else
						{
							botAnswered = true;
							botScore = answ.Score;
						}

						break;
					}
			}
		}

		private void OnPlayerAnswer(int seconds)
		{
			if (botAnswered)
			{
				if (playerScore > botScore)
				{
					// Example: player 40, bot 30 gives 15 - 10 - 2 = 3, so next round is fast; a
					// lead of 13 or more gives 0 or less and keeps the slow random delay.
					fastAnswer = 15 - (playerScore - botScore) - 2;
				}
			}
			else
			{
				fastAnswer = 0;
				// The most the bot can still earn this round, the same 5 + (15 - time) used for
				// scoring; e.g. a player answer at 4 s gives 16. If the player leads by more than
				// that, the bot answers correctly in 1.5 s.
				var maxIncomeScore = 5 + (15 - seconds);
				if (playerScore > botScore + maxIncomeScore)
				{
					nextAnswer = AnswerCorrectly;
					botAnswerTimer.Stop();
					botAnswerTimer.Wrap(unityServices.CallWithDelay(1.5f, () => { nextAnswer.Invoke(); }));
				}
				else if (round - correctAnswers < 2)
				{
					nextAnswer = AnswerIncorrectly;
				}
				else
				{
					nextAnswer = AnswerCorrectly;
				}
			}
		}

		private void AnswerCorrectly()
		{
			correctAnswers++;
			gameProtocolManager.HandleBotMessage(new Game.Protocol.Outbound.AnswMessage(round, qa.CorrectAnswerIdx));
		}

		private void AnswerIncorrectly()
		{
			// Picks the index after the one the hint removes, wrapping over four answers, e.g. 3
			// gives 0.
			gameProtocolManager.HandleBotMessage(new Game.Protocol.Outbound.AnswMessage(round, (qa.RemoveAnswerIdx + 1) % 4));
		}
	}
}
