using System;
using UnityEngine;

namespace Game.Model.Shared
{
    /// <summary>
    /// (Shop) Pack Slot.
    /// </summary>
    [Serializable] // MUST be serializable for unity, otherwise list collections serialization won't work
    public sealed class PackSlot
    {
        /// <summary>
        /// Index is the slot position; time and seconds together drive the unlock countdown.
        /// </summary>
        [SerializeField] private int index;
        [SerializeField] private PackType type;
        [SerializeField] private long time;
        [SerializeField] private int seconds;
        [SerializeField] private State state;
        [SerializeField] private LeagueId league;

        internal PackSlot(int index, PackType type, long time, int seconds, State state, LeagueId league)
        {
            this.index = index;
            this.type = type;
            this.time = time;
            this.seconds = seconds;
            this.state = state;
            this.league = league;
        }

        public int Index => index;

        public PackType PackType => type;

        public long UnlockTime => time;

        public int TotalUnlockSeconds => seconds;

        public State CurrentState => state;

        public LeagueId League => league;

        /// <summary>
        /// An empty slot keeps its index but has no pack, zero times and the tutorial league.
        /// </summary>
        internal static PackSlot CreateEmpty(int slotIndex)
        {
            return new PackSlot(slotIndex, PackType.Empty, 0, 0, State.Empty, LeagueId.TutorialLeague);
        }

        /// <summary>
        /// Values start at 1, so a default of 0 matches no state; keep these numbers stable because
        /// they are serialized.
        /// </summary>
        public enum State
        {
            /// <summary>
            /// This slot was not unlocked yet.
            /// </summary>
            Empty = 1,
            /// <summary>
            /// The slot can be unlocked (if there aren't unlocked after first select).
            /// </summary>
            Locked = 2,
            /// <summary>
            /// The pack was started unlocking and checkout from start time.
            /// </summary>
            Unlocking = 3,
            /// <summary>
            /// The pack is unlocked and showname in the shop.
            /// </summary>
            Unlocked = 4
        }
    }
}
