using System;

using Microsoft.Xna.Framework;

namespace CrossSums.Enumerations
{
	/// <summary>
	/// Defines the possible lobby timer periods.
	/// </summary>
	public enum LobbyTimers : long
	{
		/// <summary>
		/// Timer value used to determine when all players are ready in tournament games.
		/// </summary>
		Tournament= TimeSpan.TicksPerSecond * 10,

		/// <summary>
		/// Timer value used to determine when all players are ready in 1 on 1 games.
		/// </summary>
		OneOnOne = TimeSpan.TicksPerSecond * 10
	}
}
