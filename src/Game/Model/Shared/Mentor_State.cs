/*
 * Numbers mentor states: Locked 1, Available 2, Owned 3; no member is 0.
 */
using System;

namespace Game.Model.Shared
{
    [Serializable]
    public enum Mentor_State
    {
        Locked = 1,
        Available = 2,
        Owned = 3
    }
}
