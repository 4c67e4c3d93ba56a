/*
 * Holds two lists, mentor ids and powerup ids, given together to the internal constructor. Both
 * getters return the stored lists, so callers share them with this object.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Game.Model.Shared
{
    [Serializable]
    public sealed class LevelUpUnlocks
    {
        [SerializeField] private List<MentorId> mentors;
        [SerializeField] private List<PowerupId> powerups;

        internal LevelUpUnlocks(List<MentorId> mentors, List<PowerupId> powerups)
        {
            this.mentors = mentors;
            this.powerups = powerups;
        }

        public IList<MentorId> Mentors => mentors;

        public IList<PowerupId> Powerups => powerups;
    }
}
