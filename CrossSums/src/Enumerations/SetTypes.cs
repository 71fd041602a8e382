namespace CrossSums.Enumerations
{
	/// <summary>
	/// Defines the set types that are possible in the game.
	/// </summary>
	enum SetTypes
	{
		/// <summary>
		/// Best of one.
		/// </summary>
		BestOfOne = 1,

		/// <summary>
		/// Best of three
		/// </summary>
		BestOfThree = 3,

		/// <summary>
		/// Best of five
		/// </summary>
		BestOfFive = 5,

		/// <summary>
		/// Best of seven.
		/// </summary>
		BestOfSeven = 7
	}
}
