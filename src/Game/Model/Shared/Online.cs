/*
 * Bundles session setup values: an app token, first-run and mentor-selected flags, a tutorial step
 * and completion flag, the league list and a player identifier. All of them are fixed at
 * construction and read through getters.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Game.Model.Shared
{
    /// <summary>
    /// (Online) Intial Configuration. Used after successful login, registration, or connect user.
    /// </summary>
    [Serializable]
    public sealed class Online
    {
        [SerializeField] private string appToken;
        [SerializeField] private bool firstRun;
        [SerializeField] private bool mentorSelected;
        [SerializeField] private int tutorialStep;
        [SerializeField] private bool tutorialComplete;
        [SerializeField] private List<LeagueSpec> leagues;
        [SerializeField] private string playerIdentifier;

        /// <summary>
        /// The argument order differs from the field order: tutorialStep comes before
        /// mentorSelected, and playerIdentifier comes before leagues. Positional calls must follow
        /// this signature, not the field list.
        /// </summary>
        internal Online(string appToken, bool firstRun, int tutorialStep, bool mentorSelected, bool tutorialComplete, string playerIdentifier,
            List<LeagueSpec> leagues)
        {
            this.appToken = appToken;
            this.firstRun = firstRun;
            this.tutorialStep = tutorialStep;
            this.mentorSelected = mentorSelected;
            this.tutorialComplete = tutorialComplete;
            this.playerIdentifier = playerIdentifier;
            // The list is kept by reference and Leagues returns it, so it stays shared with
            // whoever built it.
            this.leagues = leagues;
        }

        public string AppToken => appToken;

        public bool FirstRun => firstRun;

        public bool MentorSelected => mentorSelected;

        public int TutorialStep => tutorialStep;

        public bool TutorialComplete => tutorialComplete;

        public IList<LeagueSpec> Leagues => leagues;

        public string PlayerIdentifier => playerIdentifier;
    }
}
