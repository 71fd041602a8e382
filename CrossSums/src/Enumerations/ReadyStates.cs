namespace CrossSums.Enumerations
{
	/// <summary>
	/// Determines a player's readiness.
	/// </summary>
	enum ReadyStates
	{
		/// <summary>
		/// The player is not ready.
		/// </summary>
		NotReady,

		/// <summary>
		/// The player is ready.
		/// </summary>
		Ready
	}
}
