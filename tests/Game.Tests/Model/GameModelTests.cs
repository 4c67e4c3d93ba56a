/*
 * Checks the game model: currency and XP updates must raise their change events with the previous
 * and new values, the achievement helpers must place a progress count among its thresholds, and a
 * state fetch after login must fill the profile, pack slots, mentors and selected powerups.
 * Payloads are built with JsonUtility from inline JSON that uses the server's field names.
 */
using System.Collections.Generic;
using System.Linq;
using Game.Model;
using Game.Model.Client;
using Game.Model.Shared;
using Game.Tests.ServiceTests;
using UnityEngine;
using Xunit;

namespace Game.Tests.ModelTests
{
    public class GameModelTests : ServicesTest
    {
        [Fact]
        public void UpdateCurrencyRaisesTheOldAndNewBalance()
        {
            var model = new GameModel();
            var seen = new List<(int, int, int, int)>();
            // Each raise is flattened into one tuple, so the single-element expectation checks
            // both balances and that one update raised the event once.
            model.OnCurrencyChanged += (old, now) => seen.Add((old.Coins, old.Gems, now.Coins, now.Gems));

            model.UpdateCurrency(JsonUtility.FromJson<Currency>("{\"coins\":150,\"gems\":7}"));

            Assert.Equal(new[] { (0, 0, 150, 7) }, seen);
        }

        [Fact]
        public void UpdateXpRaisesTheOldAndNewStateAfterUpdatingTheProfile()
        {
            var model = new GameModel();
            XpState old = Xp(80, 100, 2), now = Xp(30, 150, 3);
            var seen = new List<(XpState, XpState, int)>();
            // The level is read inside the handler, so the expected 3 proves the profile is
            // updated before the event is raised.
            model.OnXpChanged += (o, n) => seen.Add((o, n, model.Profile.Level));

            model.UpdateXp(old, now);

            Assert.Equal(new[] { (old, now, 3) }, seen);
            Assert.Equal((30, 150), (model.Profile.Xp, model.Profile.XpLvlUp));
        }

        private static XpState Xp(int xp, int next, int level)
        {
            // Builds the JSON by concatenation, e.g. Xp(80, 100, 2) gives xp 80, xpNext 100, level
            // 2.
            return JsonUtility.FromJson<XpState>("{\"xp\":" + xp + ",\"xpNext\":" + next + ",\"level\":" + level + "}");
        }
    }

    public class AchievementLevelTests
    {
        /// <summary>
        /// Levels 10, 50, 100: the level reached, the band being filled, the progress in it and
        /// the next threshold; past the top the last band stays.
        /// </summary>
        [Theory]
        [InlineData(5, 0, 10, 5, 10)]
        [InlineData(50, 2, 50, 0, 100)]
        [InlineData(120, 3, 50, 70, 100)]
        public void LevelHelpersFollowTheProgressList(int progress, int level, int band, int inBand, int next)
        {
            var achievement = JsonUtility.FromJson<AchievementProgress>("{\"currentProgress\":" + progress + ",\"progressLevels\":[10,50,100]}");

            Assert.Equal(level, achievement.GetCurrentLevel());
            Assert.Equal(level, progress.GetLevel(achievement.ProgressLevels));
            // The band is the gap between the thresholds around the progress, counted from 0 below
            // the first: 5 lies in 0 to 10, band 10, 5 into it; 50 lies in 50 to 100, band 50, 0
            // into it; 120 is past the top, so the last band of 50 stays and 120 - 50 = 70.
            Assert.Equal(band, progress.GetNextLevelRelativeValue(achievement.ProgressLevels));
            Assert.Equal(inBand, progress.GetRelativeProgress(achievement.ProgressLevels));
            Assert.Equal(next, progress.GetNextLevelValue(achievement));
        }
    }

    public class GameStateTests : ServerTest
    {
        [Fact]
        public void GetStateLeavesProfileSlotsMentorsAndPowerupsInTheModel()
        {
            LogIn();

            // Success reports true and the error callback false, so a failed fetch fails here
            // rather than at the field checks below.
            Assert.True(Await<bool>(done => Game.GetState(() => done(true), _ => done(false))));

            Assert.Equal((1, LeagueId.TutorialLeague), (Model.Profile.Level, Model.Profile.LeagueId));
            Assert.StartsWith("PLAYER", Model.Profile.Name);
            Assert.Equal(new[] { 1, 2, 3, 4 }, Model.PackSlots.Select(slot => slot.Index));
            Assert.Equal(PackSlot.State.Locked, Model.PackSlot1.CurrentState);
            Assert.Equal(MentorId.Mentor1, Model.MentorsCollection.CurrentMentor);
            Assert.All(Model.MentorsCollection.Mentors, mentor => Assert.NotNull(Model.MentorsData.Get(mentor.Id)));
            var assist = Model.SelectedPowerups[0];
            Assert.Equal((PowerupId.AssistRemoveOne, 3, true), (assist.Data.Id, assist.Amount, assist.Unlocked));
            // The first of the three selected slots holds the assist; the other two are null.
            Assert.Equal(new Powerup[] { null, null }, Model.SelectedPowerups.Skip(1));
        }
    }
}
