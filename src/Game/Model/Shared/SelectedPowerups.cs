/*
 * Holds a chosen set of assist, attack and defense powerups. It carries the same three roles as
 * PowerupSelection, under other names and in another order, and its constructor is public.
 */
using System;
using UnityEngine;

namespace Game.Model.Shared
{
    [Serializable]
    public sealed class SelectedPowerups
    {
        [SerializeField] private PowerupId assist;
        [SerializeField] private PowerupId attack;
        [SerializeField] private PowerupId defense;
        
        /// <summary>
        /// The argument order is assist, attack, defense, not PowerupSelection's offense, defence,
        /// assistance.
        /// </summary>
        public SelectedPowerups(
            PowerupId assist,
            PowerupId attack,
            PowerupId defense
        )
        {
            this.assist = assist;
            this.attack = attack;
            this.defense = defense;
        }
        
        public PowerupId Assist => assist;
        public PowerupId Attack => attack;
        public PowerupId Defense => defense;
    }
}
