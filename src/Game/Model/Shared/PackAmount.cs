using System;
using UnityEngine;

namespace Game.Model.Shared
{
    /// <summary>
    /// (Shared) Class over an amount of packs of one type.
    /// </summary>
    [Serializable]
    public sealed class PackAmount
    {
        /// <summary>
        /// Pairs a count with one pack type inside a reward summary.
        /// </summary>
        [SerializeField] private int amount;
        [SerializeField] private PackType type;

        internal PackAmount(int amount, PackType type)
        {
            this.amount = amount;
            this.type = type;
        }

        public int Amount => amount;

        public PackType Type => type;
    }
}
