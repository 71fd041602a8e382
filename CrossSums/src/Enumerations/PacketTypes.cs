namespace CrossSums.Enumerations
{
	/// <summary>
	/// Determines the type of a given packet.
	/// </summary>
	enum PacketTypes
	{
		/// <summary>
		/// Sent when entering the lobby to determine if the player is ready.
		/// </summary>
		ReadyState,

		/// <summary>
		/// Sent when a player chooses their option in a round of RPS,
		/// </summary>
		Gesture,

		/// <summary>
		/// Sent from the host to all guests at the start of a tournament.
		/// </summary>
		TournamentSeed,

		/// <summary>
		/// A test packet to ensure both the host and all the guests are ready to start the match.
		/// </summary>
		MatchHandshake,

		/// <summary>
		/// Contains the results of the outcome of a round of RPS.
		/// </summary>
		GameResult,

		/// <summary>
		/// Sent when a match is concluded.
		/// </summary>
		MatchResult,

		/// <summary>
		/// Sent when a set is concluded.
		/// </summary>
		SetResult
	}
}
