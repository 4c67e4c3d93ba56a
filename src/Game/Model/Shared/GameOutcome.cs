/*
 * Numbers outcomes so that Lost (1) < Draw (2) < Won (3).
 */
using System;

namespace Game.Model.Shared
{
    [Serializable]
    public enum GameOutcome
	{
		Lost = 1,
		Draw = 2,
		Won = 3
	}
}
