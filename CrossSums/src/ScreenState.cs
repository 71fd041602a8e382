using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace CrossSums
{
	#region Screen state

	/// <summary>
	/// Describes the current state of a screen.
	/// </summary>
	public enum ScreenState
	{
		/// <summary>
		/// The screen is transitioning on.
		/// </summary>
		TransitionOn,

		/// <summary>
		/// The screen is active and receiving input.
		/// </summary>
		Active,

		/// <summary>
		/// The screen is transitioning off.
		/// </summary>
		TransitionOff,

		/// <summary>
		/// The screen is hidden, and does not receive input.
		/// </summary>
		Hidden,
	}
	#endregion
}
