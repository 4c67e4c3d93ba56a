/*
 * Numbers seven leagues 1 to 7, with TutorialLeague lowest and LegendaryLeague highest.
 */
using System;

namespace Game.Model.Shared
{
    [Serializable]
    public enum LeagueId
    {
        TutorialLeague = 1,
        TalentLeague = 2,
        ContenderLeague = 3,
        RisingStarLeague = 4,
        FirstLeague = 5,
        StarLeague = 6,
        LegendaryLeague = 7
    }
}
