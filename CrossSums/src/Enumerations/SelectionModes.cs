namespace CrossSums.Enumerations
{
	/// <summary>
	/// Defines how the cell is being selected.
	/// </summary>
	enum SelectionModes
	{
		/// <summary>
		/// Cell is hovered with the cursor.
		/// </summary>
		Hovered,

		/// <summary>
		/// Accept button pressed on the cell.
		/// </summary>
		Selected
	}
}
