namespace CrossSums.Enumerations
{
	/// <summary>
	/// Defines the starting state of the game.
	/// </summary>
	enum GameTypes
	{
		/// <summary>
		/// New game :(
		/// </summary>
		NewGame,

		/// <summary>
		/// Continue game :)
		/// </summary>
		Continuation
	}
}
