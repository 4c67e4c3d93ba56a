namespace Game.Model.Shared
{
    public enum PowerupId
    {
		None = 0,
        /// <summary>
        /// Values 1 to 9 sit 13 below the matching powerup text keys, e.g. AttackFreeze 4 maps to
        /// 17.
        /// </summary>
        AssistRemoveOne = 1,		// Remove One Answer
        AssistRemoveTwo = 2,		// Remove Any Two
        AssistSecondChance = 3,		// 2nd Chance
        AttackFreeze = 4,			// Freeze
        AttackBlackout = 5,			// Blackout
        AttackTimewarp = 6,			// Rush
        DefenseShield = 7, 		    // Protect
        DefenseDuplicate = 8,		// Duplicate
        DefenseReflect = 9			// Mirror
    }
}
