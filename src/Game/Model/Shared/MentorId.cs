/*
 * Numbers twelve mentors 1 to 12; each value equals the number in the member's name, e.g. Mentor7
 * is 7.
 */
using System;

namespace Game.Model.Shared
{
    [Serializable]
	public enum MentorId
	{
		Mentor1  = 1,
        Mentor2  = 2,
        Mentor3  = 3,
        Mentor4  = 4,
        Mentor5  = 5,
        Mentor6  = 6,
        Mentor7  = 7,
        Mentor8  = 8,
        Mentor9  = 9,
        Mentor10 = 10,
        Mentor11 = 11,
        Mentor12 = 12,
	}
}
