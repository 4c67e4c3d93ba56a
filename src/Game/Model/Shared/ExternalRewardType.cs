/*
 * Numbers the physical rewards 1 to 5; None is 0, the default.
 */
using System;

namespace Game.Model.Shared
{
    [Serializable]
	public enum ExternalRewardType
	{
		None = 0,
		Ball = 1,
		Shirt = 2,
		SignedBall = 3,
		SignedShirt = 4,
		AnfieldStone = 5
	}
}
