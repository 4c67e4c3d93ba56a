/*
 * Holds the player's pack slots: a free slot, a daily slot and four numbered slots. Each is a
 * separate field and getter rather than a list, so the numbered slots are reached by name, not by
 * index.
 */
using System;
using UnityEngine;

namespace Game.Model.Shared
{
    [Serializable]
    public sealed class State_Slots
    {
        [SerializeField] private FreePackSlot free;
        [SerializeField] private DailyPackSlot daily;
        [SerializeField] private PackSlot slot1;
        [SerializeField] private PackSlot slot2;
        [SerializeField] private PackSlot slot3;
        [SerializeField] private PackSlot slot4;
        
        /// <summary>
        /// Six arguments in field order. Nothing is checked, so any slot may be stored as null.
        /// </summary>
        internal State_Slots(FreePackSlot free, DailyPackSlot daily, PackSlot slot1, PackSlot slot2, PackSlot slot3, PackSlot slot4)
        {
            this.free = free;
            this.daily = daily;
            this.slot1 = slot1;
            this.slot2 = slot2;
            this.slot3 = slot3;
            this.slot4 = slot4;
        }
        
        public FreePackSlot Free => free;
        public DailyPackSlot Daily => daily;
        public PackSlot Slot1 => slot1;
        public PackSlot Slot2 => slot2;
        public PackSlot Slot3 => slot3;
        public PackSlot Slot4 => slot4;
    }
}
