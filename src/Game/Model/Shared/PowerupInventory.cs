/*
 * Pairs the player's chosen powerups with the list of owned powerup quantities; State keeps one as
 * its Powerups.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Game.Model.Shared
{
    [Serializable]
    public sealed class PowerupInventory
    {
        [SerializeField] private PowerupSelection selected;
        [SerializeField] private List<PowerupQuantity> owned;
        
        internal PowerupInventory(
            PowerupSelection selected,
            List<PowerupQuantity> owned
        )
        {
            this.selected = selected;
            this.owned = owned;
        }
        
        public PowerupSelection Selected => selected;
        /// <summary>
        /// Returns the stored list itself, so edits made through this IList change the inventory.
        /// </summary>
        public IList<PowerupQuantity> Owned => owned;
    }
}
