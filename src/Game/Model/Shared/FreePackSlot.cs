using System;
using UnityEngine;

namespace Game.Model.Shared
{
    [Serializable] // MUST be serializable for unity, otherwise list collections serialization won't work
    public sealed class FreePackSlot
    {
        /// <summary>
        /// Time is kept as the raw long value sent by the server.
        /// </summary>
        [SerializeField] private long time;

        internal FreePackSlot(long time)
        {
            this.time = time;
        }

        public long Time => time;
    }
}
