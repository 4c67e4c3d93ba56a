/*
 * Holds the mentor list and the id of the current mentor. UpdateCurrentMentor replaces the id in
 * place, and Mentors returns the stored list instance.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Game.Model.Shared
{
    /// <summary>
    /// (Mentors) List of Mentors and current selected.
    /// </summary>
    [Serializable]
    public sealed class MentorCollection
    {
        [SerializeField] private MentorId currentMentor; //< Initial mentor
        [SerializeField] private List<Mentor> mentors; //< initial List of mentors

        internal MentorCollection(MentorId currentMentor, List<Mentor> mentors)
        {
            this.currentMentor = currentMentor;
            this.mentors = mentors;
        }

        public MentorId CurrentMentor => currentMentor;

        public IList<Mentor> Mentors => mentors;

        /// <summary>
        /// Stores whatever id is given, without checking that it appears in Mentors.
        /// </summary>
        public void UpdateCurrentMentor(MentorId currentMentor)
        {
            this.currentMentor = currentMentor;
        }
    }
}
