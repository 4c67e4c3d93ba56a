/*
 * Maps each powerup id to the localized label for its category, so a powerup can be shown as an
 * assist, attack or defense powerup.
 */
using Game.Localization;
using System;
using UnityEngine;

namespace Game.Model.Shared
{
    public static class PowerupIdExtensions
    {
        /// <summary>
        /// Three ids map to each of the assist, attack and defense labels. Any other value, such as
        /// a cast integer or an id with no case here, throws ArgumentOutOfRangeException, so each
        /// new PowerupId member needs a case.
        /// </summary>
        public static LocalizedString ToLocalizedTypeString(this PowerupId powerupId) =>
            powerupId switch
            {
                PowerupId.AssistRemoveOne => LocalizedString.ASSIST_POWERUP,
                PowerupId.AssistRemoveTwo => LocalizedString.ASSIST_POWERUP,
                PowerupId.AssistSecondChance => LocalizedString.ASSIST_POWERUP,
                PowerupId.AttackFreeze => LocalizedString.ATTACK_POWERUP,
                PowerupId.AttackBlackout => LocalizedString.ATTACK_POWERUP,
                PowerupId.AttackTimewarp => LocalizedString.ATTACK_POWERUP,
                PowerupId.DefenseShield => LocalizedString.DEFENSE_POWERUP,
                PowerupId.DefenseDuplicate => LocalizedString.DEFENSE_POWERUP,
                PowerupId.DefenseReflect => LocalizedString.DEFENSE_POWERUP,
                _ => throw new ArgumentOutOfRangeException(nameof(powerupId), powerupId, null)
            };
    }
    
}
