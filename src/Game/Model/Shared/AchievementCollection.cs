/*
 * Serializable wrapper whose "achievements" field lets JsonUtility, which cannot parse a top-level
 * JSON array, read a list of AchievementProgress entries.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Game.Model.Shared
{
	[System.Serializable]
	public sealed class AchievementCollection
	{
		[SerializeField] private List<AchievementProgress> achievements;

		internal AchievementCollection(List<AchievementProgress> achievements)
		{
			this.achievements = achievements;
		}
		public List<AchievementProgress> Achievements
		{
			get { return achievements; }
		}
	}
}
