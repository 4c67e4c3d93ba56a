/*
 * One reward tier: the progress value that earns it, plus the gems and pack type it grants.
 * JsonUtility fills the fields by name, and they cannot be changed afterwards.
 */
using UnityEngine;
using System;

namespace Game.Model.Shared
{
	[System.Serializable]
	public sealed class AchievementReward
	{
		[SerializeField]private int progress;
		[SerializeField]private int rewardGems;
		[SerializeField]private PackType rewardPack;

		internal AchievementReward(int progress, int rewardGems, PackType rewardPack)
		{
			this.progress = progress;
			this.rewardGems = rewardGems;
			this.rewardPack = rewardPack;
		}
		public int Progress
		{
			get { return progress; }
		}
		public int RewardGems
		{
			get { return rewardGems; }
		}
		public PackType RewardPack
		{
			get { return rewardPack; }
		}
	}
}
