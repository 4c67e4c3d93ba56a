using System;
using UnityEngine;

namespace Game.Model.Shared
{
    /// <summary>
    /// (Shop) DailyPackSlot Slot.
    /// </summary>
    [Serializable] // MUST be serializable for unity, otherwise list collections serialization won't work
    public sealed class DailyPackSlot
    {
        /// <summary>
        /// Current and total give progress through the daily pack; startTime is a raw long
        /// timestamp taken as sent.
        /// </summary>
        [SerializeField] private PackType type;
        [SerializeField] private int current;
        [SerializeField] private int total;
        [SerializeField] private long startTime;

        internal DailyPackSlot(PackType type, int current, int total, long startTime)
        {
            this.type = type;
            this.current = current;
            this.total = total;
            this.startTime = startTime;
        }

        public PackType Type => type;

        public int Current => current;

        public int Total => total;

        public long StartTime => startTime;
    }
}
