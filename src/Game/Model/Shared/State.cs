/*
 * Gathers the player's state: unread count, unlock cost per hour, currency, mentors, pack reward
 * specifications, powerup inventory, summary profile, pack slots and season. No code here sets
 * these fields, so Unity serialization fills them and the getters only read them.
 */
using System;
using UnityEngine;

namespace Game.Model.Shared
{
    [Serializable]
    public sealed class State
    {
        [SerializeField] private int unread;
        [SerializeField] private int unlockCostPerHour;
        [SerializeField] private Currency currency;
        [SerializeField] private MentorCollection mentors;
        [SerializeField] private RewardSpecificationCollection packRewards;
        [SerializeField] private PowerupInventory powerups;
        [SerializeField] private PlayerProfile_Base profile;
        [SerializeField] private State_Slots slots;
        [SerializeField] private SeasonState season;
        
        public int Unread => unread;
        public int UnlockCostPerHour => unlockCostPerHour;
        public Currency Currency => currency;
        public MentorCollection Mentors => mentors;
        public RewardSpecificationCollection PackRewards => packRewards;
        public PowerupInventory Powerups => powerups;
        public PlayerProfile_Base Profile => profile;
        public State_Slots Slots => slots;
        /// <summary>
        /// Returned as stored; SeasonState.Validate can rebuild it so a zero-trophy season ending
        /// is dropped.
        /// </summary>
        public SeasonState Season => season;
    }
}
