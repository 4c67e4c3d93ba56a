/*
 * Holds two ProfileInConflict values side by side as left and right. Unlike most types here its
 * constructor is public, so code outside this assembly can build one.
 */
using System;
using UnityEngine;

namespace Game.Model.Shared
{
    /// <summary>
    /// (Resolution) Conflict Resolution.
    /// </summary>
    [Serializable]
    public sealed class ConflictResolution
    {
        [SerializeField] private ProfileInConflict leftProfile;
        [SerializeField] private ProfileInConflict rightProfile;

        public ConflictResolution(ProfileInConflict leftProfile, ProfileInConflict rightProfile)
        {
            this.leftProfile = leftProfile;
            this.rightProfile = rightProfile;
        }

        public ProfileInConflict LeftProfile => leftProfile;

        public ProfileInConflict RightProfile => rightProfile;
    }
}
