namespace Scripts.Leaderboards
{
	/// <summary>
	/// The boards of the Leaderboards screen; each value is its board's index in LeaderboardsScript's
	/// arrays, so the order must match analyticsNames there.
	/// </summary>
	public enum LeaderboardsType
	{
		Global = 0,
		Country = 1,
		Friends = 2,
		Legendary = 3,
		PreviousSeason = 4
	}
}
