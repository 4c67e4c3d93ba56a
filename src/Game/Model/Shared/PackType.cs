namespace Game.Model.Shared
{
    // Defines the various types of packs which can be distributed by the games.
    // Values cannot change (only changing their names is allowed), as this ID is used to identify packs between builds.
    public enum PackType
    {
        /// <summary>
        /// Common to Epic share values 1 to 3 with CardRarity.
        /// </summary>
        Empty = 0,
		Common = 1,
		Rare = 2,
		Epic = 3,
		Free = 4,
		Daily = 5
    }
}
