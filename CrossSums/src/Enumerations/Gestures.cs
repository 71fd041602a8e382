namespace CrossSums.Enumerations
{
	/// <summary>
	/// Defines the states of Rock, Paper, Scissors.
	/// </summary>
	enum Gestures
	{
		/// <summary>
		/// Player has not selected an option yet.
		/// </summary>
		None,

		/// <summary>
		/// Player has selected Rock.
		/// </summary>
		Rock,

		/// <summary>
		/// Player has selected Paper.
		/// </summary>
		Paper,

		/// <summary>
		/// Player has selected Scissors.
		/// </summary>
		Scissors
	}
}
