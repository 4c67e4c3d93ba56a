/*
 * Numbers the eleven achievement kinds 1 to 11 with explicit values, so renaming a member does not
 * change its stored number.
 */
using System;

namespace Game.Model.Shared
{
    [Serializable]
    public enum AchievementId
    {
        playXDuels = 1,
        winXDuels = 2,
        winXDuelsBackToBack = 3,
        winXPerfectDuels = 4,
        useXPowerups = 5,
        collectXCards = 6,
        collectXCardTypes = 7,
        upgradeCardsXTimes = 8,
		upgradeXCardsToMax = 9,
		
		connectXFriends = 10,

		completeXLevel3Achievements = 11,
    }
}
