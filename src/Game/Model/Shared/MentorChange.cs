using System;
using UnityEngine;

namespace Game.Model.Shared
{
    /// <summary>
    /// (Mentors) Is the result of most operations and the entity.
    /// </summary>
    [Serializable]
    public sealed class MentorChange
    {
        /// <summary>
        /// The constructor never sets id, so it is filled only by deserialization.
        /// </summary>
        [SerializeField] private MentorId id;
        [SerializeField] private Mentor mentor;
        [SerializeField] private Currency currency;

        /// <summary>
        /// Currency is the balance after the operation.
        /// </summary>
        internal MentorChange(Mentor mentor, Currency currency)
        {
            this.mentor = mentor;
            this.currency = currency;
        }

        public MentorId Id => id;

        public Mentor Mentor => mentor;

        public Currency Currency => currency;
    }
}
