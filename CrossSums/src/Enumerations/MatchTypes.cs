namespace CrossSums.Enumerations
{
	/// <summary>
	/// Determines the match system to employ.
	/// </summary>
	enum MatchTypes
	{
		/// <summary>
		/// Best of one. No brainer.
		/// </summary>
		BestOfOne = 1,

		/// <summary>
		/// Best of three.
		/// </summary>
		BestOfThree = 3,

		/// <summary>
		/// Best of five
		/// </summary>
		BestOfFive = 5,

		/// <summary>
		/// Best of seven
		/// </summary>
		BestOfSeven = 7
	}
}
