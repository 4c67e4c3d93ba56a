/*
 * Top-level JSON wrapper holding the reward tiers for every achievement as one array.
 */
using UnityEngine;
using System;
namespace Game.Model.Shared
{
	[System.Serializable]
	public sealed class AchievementRewards
	{
		[SerializeField] private AchievementRewardLevels[] achievements;

		internal AchievementRewards(AchievementRewardLevels[] achievements)
		{
			this.achievements = achievements;
		}
		public AchievementRewardLevels[] Achievements
		{
			get{ return achievements; }
		}
	}
}
