/*
 * The reward tiers of a single achievement.
 */
using UnityEngine;
using System;
namespace Game.Model.Shared
{
	[System.Serializable]
	public sealed class AchievementRewardLevels
	{
		/// <summary>
		/// Not set by the constructor; only deserialization fills it, so a constructed instance
		/// keeps the enum's default value.
		/// </summary>
		[SerializeField] private AchievementId id;
		[SerializeField] private AchievementReward[] progressLevels;

		internal AchievementRewardLevels(AchievementReward[] progressLevels)
		{
			this.progressLevels = progressLevels;
		}
		public AchievementId Id
		{
			get{ return id; }
		}
		public AchievementReward[] ProgressLevels
		{
			get { return progressLevels; }
		}
	}
}
