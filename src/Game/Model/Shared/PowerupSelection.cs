/*
 * Holds the three powerups picked for play, one per role: offense, defence and assistance.
 * PowerupInventory exposes it as Selected. SelectedPowerups holds the same three roles under other
 * names and in another order.
 */
using System;
using UnityEngine;

namespace Game.Model.Shared
{
    [Serializable]
    public sealed class PowerupSelection
    {
        [SerializeField] private PowerupId offense;
        [SerializeField] private PowerupId defence;
        [SerializeField] private PowerupId assistance;
        
        internal PowerupSelection(
            PowerupId offense,
            PowerupId defence,
            PowerupId assistance
        )
        {
            this.offense = offense;
            this.defence = defence;
            this.assistance = assistance;
        }
        
        public PowerupId Offense => offense;
        public PowerupId Defence => defence;
        public PowerupId Assistance => assistance;
    }
}
