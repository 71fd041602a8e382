namespace CrossSums.Enumerations
{
	/// <summary>
	/// Defines the match difficulty levels.
	/// </summary>
	enum DifficultyTypes
	{
		/// <summary>
		/// Easy match difficulty.
		/// </summary>
		Easy,

		/// <summary>
		/// Medium match difficulty.
		/// </summary>
		Medium,

		/// <summary>
		/// Hard match difficulty.
		/// </summary>
		Hard,

		/// <summary>
		/// Extream match difficulty.
		/// </summary>
		Extream
	}
}
