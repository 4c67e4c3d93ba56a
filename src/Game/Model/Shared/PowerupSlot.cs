/*
 * Describes a powerup entry by its id, count and order. RewardPack lists these as its powerups,
 * and the class implements IOrderedSlot. All values are read-only after the internal constructor
 * sets them.
 */
using System;
using UnityEngine;

namespace Game.Model.Shared
{
    [Serializable]
    public sealed class PowerupSlot : IOrderedSlot
    {
        [SerializeField] private PowerupId id;
        [SerializeField] private int count;
        [SerializeField] private int order;
        
        internal PowerupSlot(
            PowerupId id,
            int count,
            int order)
        {
            this.id = id;
            this.count = count;
            this.order = order;
        }
        
        public PowerupId Id => id;
        public int Count => count;
        public int Order => order;
    }
}
