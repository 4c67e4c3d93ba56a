/*
 * Result of claiming an achievement reward: a gem amount and a RewardPack, both fixed once
 * constructed or deserialized.
 */
using UnityEngine;
using System;

namespace Game.Model.Shared
{
	[System.Serializable]
	public sealed class AchievementRewardClaim
	{
		[SerializeField] private int gems;
		[SerializeField] private RewardPack rewardPack;

		internal AchievementRewardClaim(int gems,RewardPack rewardPack)
		{
			this.gems = gems;
			this.rewardPack = rewardPack;

		}
		public int Gems
		{
			get { return gems; }
		}
		public RewardPack RewardPack
		{
			get { return rewardPack; }
		}
	}
}
