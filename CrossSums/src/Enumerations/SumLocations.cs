using System;

namespace CrossSums.Enumerations
{
	/// <summary>
	/// Describes the location of the sums in relation to a cell.
	/// </summary>
	[Flags]
	enum SumLocations
	{
		/// <summary>
		/// No sum is visible.
		/// </summary>
		None = 0,

		/// <summary>
		/// The sum is above the cell.
		/// </summary>
		Above = 1,

		/// <summary>
		/// The sum is below the cell.
		/// </summary>
		Below = 2,

		/// <summary>
		/// The sum is to the left of the cell.
		/// </summary>
		Left = 4,

		/// <summary>
		/// The sum is to the right of the cell.
		/// </summary>
		Right = 8,

		/// <summary>
		/// All the sums are visible.
		/// </summary>
		All = Above | Below | Left | Right,

		/// <summary>
		/// The sum above can't be shown.
		/// </summary>
		InvalidAbove = 16,

		/// <summary>
		/// The sum below can't be shown.
		/// </summary>
		InvalidBelow = 32,

		/// <summary>
		/// The sum to the left can't be shown.
		/// </summary>
		InvalidLeft = 64,

		/// <summary>
		/// The sum to the right can't be shown.
		/// </summary>
		InvalidRight = 128
	}
}
