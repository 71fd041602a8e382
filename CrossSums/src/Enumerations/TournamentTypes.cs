namespace CrossSums.Enumerations
{
	/// <summary>
	/// Determines the type of tournament.
	/// </summary>
	enum TournamentTypes
	{
		/// <summary>
		/// No tournament, therefore something went terribly wrong!
		/// </summary>
		None,

		/// <summary>
		/// Round robin
		/// </summary>
		RoundRobin,

		/// <summary>
		/// Double round robin.
		/// </summary>
		DoubleRoundRobin,

		/// <summary>
		/// Knockout.
		/// </summary>
		Knockout,

		/// <summary>
		/// Double knockout.
		/// </summary>
		DoubleKnockout,

		/// <summary>
		/// King of the hill
		/// </summary>
		KingOfTheHill
	}
}
