/*
 * Extension helpers that turn an achievement's ascending progress thresholds into a level number,
 * the size of the current level's span, the next target and the progress made within the current
 * level. They also look up a localized title for an achievement.
 */
using Game.Localization;

namespace Game.Model.Shared {
	public static class AchievementExtension
	{
		private const int LOCALIZED_STRING_ACHIEVEMENT_TITLE_BASE = 200000;

		public static string GetTitle(this AchievementId achievementId)
		{
			// The string key is the base plus the enum's integer value, so id 3 uses key 200003.
			return ((LocalizedString)(LOCALIZED_STRING_ACHIEVEMENT_TITLE_BASE + (int)achievementId)).Get();
		}

		public static int GetCurrentLevel(this AchievementProgress achievement)
		{
			return GetLevel(achievement.CurrentProgress, achievement.ProgressLevels);
		}
		/// <summary>
		/// Counts the thresholds already reached. With thresholds {10, 25, 50}: 0 gives 0, 10 gives
		/// 1, 30 gives 2, and 50 or more gives 3.
		/// </summary>
		public static int GetLevel(this int value, int[] progressLevels)
		{
			for (int i = 0; i < progressLevels.Length; ++i)
			{
				if (value < progressLevels[i]) return i;
			}
			return progressLevels.Length;
		}
		/// <summary>
		/// Gives the width of the level that progress is in. With {10, 25, 50} and progress 30, the
		/// result is 50 - 25 = 25; below 10 it is 10.
		/// </summary>
		public static int GetNextLevelRelativeValue(AchievementProgress achievement)
		{
			for (int i = 0; i < achievement.ProgressLevels.Length; ++i)
			{
				if (achievement.CurrentProgress < achievement.ProgressLevels[i])
				{
					return achievement.ProgressLevels[i] - (i == 0 ? 0 : achievement.ProgressLevels[i - 1]);
				}
			}

			// Once every threshold is reached, the last span is repeated, which needs at least two
			// thresholds.
			return achievement.ProgressLevels[achievement.ProgressLevels.Length - 1] - achievement.ProgressLevels[achievement.ProgressLevels.Length - 2];
		}
		public static int GetNextLevelRelativeValue(this int currentValue, int[] progressLevels)
		{
			for (int i = 0; i < progressLevels.Length; ++i)
			{
				if (currentValue < progressLevels[i])
				{
					return progressLevels[i] - (i == 0 ? 0 : progressLevels[i - 1]);
				}
			}

			return progressLevels[progressLevels.Length - 1] - progressLevels[progressLevels.Length - 2];
		}
		/// <summary>
		/// Returns the first threshold above value, or the last threshold once all have been
		/// reached.
		/// </summary>
		public static int GetNextLevelValue(this int value, AchievementProgress achievement)
		{
			for (int i = 0; i < achievement.ProgressLevels.Length; ++i)
			{
				if (value < achievement.ProgressLevels[i])
				{
					return achievement.ProgressLevels[i];
				}
			}
			return achievement.ProgressLevels[achievement.ProgressLevels.Length - 1];
		}
		/// <summary>
		/// Measures from the previous threshold. With {10, 25, 50}, 30 gives 5; at or past 50 it
		/// measures from 25, so 60 gives 35.
		/// </summary>
		public static int GetRelativeProgress(this int value, int[] progressLevels)
		{
			for (int i = 0; i < progressLevels.Length; ++i)
			{
				if (value < progressLevels[i])
				{
					return value - (i == 0 ? 0 : progressLevels[i - 1]);
				}
			}
			return value - progressLevels[progressLevels.Length - 2];
		}

	}
	
}
