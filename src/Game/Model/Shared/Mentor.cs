/*
 * Holds one mentor's id, state, unlock level and price. Update copies the state, unlock level and
 * price of another instance onto this one, and Unlock moves a locked mentor to available.
 */
using System;
using UnityEngine;

namespace Game.Model.Shared
{
    /// <summary>
    /// Class description for mentors.
    /// </summary>
    [Serializable]
    public sealed class Mentor
    {
        [SerializeField] private MentorId id;
        [SerializeField] private Mentor_State state;
        [SerializeField] private int unlockLvl;
        [SerializeField] private SingleCurrencyPrice price;

        internal Mentor(MentorId id, Mentor_State state, int unlockLvl, SingleCurrencyPrice price)
        {
            this.id = id;
            this.state = state;
            this.unlockLvl = unlockLvl;
            this.price = price;
        }

        public MentorId Id => id;
        
        public Mentor_State State => state;
        
        public int UnlockLvl => unlockLvl;
        
        public SingleCurrencyPrice Price => price;

        /// <summary>
        /// Keeps this object's own id whatever the argument's id is, and shares the argument's
        /// price reference afterward. The argument must not be null.
        /// </summary>
        internal void Update(Mentor mentor)
        {
            state = mentor.State;
            unlockLvl = mentor.UnlockLvl;
            price = mentor.Price;
        }

        /// <summary>
        /// Only a Locked mentor changes. Any other state is left as it is, so a second call does
        /// nothing.
        /// </summary>
        internal void Unlock()
        {
            if (state == Mentor_State.Locked)
            {
                state = Mentor_State.Available;
            }
        }
    }
}
