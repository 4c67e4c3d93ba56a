/*
 * One achievement's state as deserialized. Private fields carry the JSON key names for
 * JsonUtility, and the properties only read them.
 */
using UnityEngine;
using System;

namespace Game.Model.Shared
{
	[System.Serializable]
	public sealed class AchievementProgress
	{
		/// <summary>
		/// Compared against progressLevels by AchievementExtension to work out the level.
		/// </summary>
		[SerializeField] private int currentProgress;
		[SerializeField] private AchievementId id;
		[SerializeField] private int lastSeenProgress;
		[SerializeField] private int levelClaimed;
		/// <summary>
		/// Ascending thresholds; the level helpers assume this order.
		/// </summary>
		[SerializeField] private int[] progressLevels;

		internal AchievementProgress(int currentProgress,AchievementId id,int lastSeenProgress,int levelClaimed,int[] progressLevels)
		{
			this.currentProgress = currentProgress;
			this.id = id;
			this.lastSeenProgress = lastSeenProgress;
			this.levelClaimed = levelClaimed;
			this.progressLevels = progressLevels;
		}
		public int CurrentProgress
		{
			     get { return currentProgress;}
		}
		public AchievementId Id
		{
			get { return id; }
		}
		public int LastSeenProgress
		{
			get { return lastSeenProgress; }
		}
		public int LevelClaimed
		{
			get { return levelClaimed; }
		}
		public int[] ProgressLevels
		{
			get { return progressLevels; }
		}
	}
}
