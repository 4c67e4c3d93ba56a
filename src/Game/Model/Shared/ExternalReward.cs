/*
 * Stores one reward type in a Unity-serialized private field, readable but not settable by other
 * code.
 */
namespace Game.Model.Shared
{
    using UnityEngine;

    [System.Serializable]
    public sealed class ExternalReward
    {
        [SerializeField]
        private ExternalRewardType type;

        /// <summary>
        /// Internal, so only code in this assembly can create rewards directly.
        /// </summary>
        internal ExternalReward(ExternalRewardType type)
        {
            this.type = type;
        }

        public ExternalRewardType Type { get { return this.type; } }
    }
}
