/*
 * Sends a match's set results over the network and rebuilds them on arrival: the writer sends a
 * one-byte count and then each SetResult, and the reading constructor reads back in that same
 * order.
 */
using System.Collections.Generic;

using Engine.Interfaces;

using Microsoft.Xna.Framework.Net;

namespace CrossSums.Packets
{
	/// <summary>
	/// Represents the results of a match.
	/// </summary>
	struct MatchResult : IPacketWriter
	{
		#region Public Variables

		/// <summary>
		/// Contains the histogram of set winners.
		/// </summary>
		public List<SetResult> SetResults;
		#endregion

		#region IPacketWriter Members

		/// <summary>
		/// Constructs a match result from an incoming packet.
		/// </summary>
		/// <param name="packetReader">The <see cref="PacketReader"/> used to read the incoming packet.</param>
		public MatchResult(ref PacketReader packetReader)
		{
			// The count is a single byte, so zero to 255 sets can be read.
			byte setCounter = packetReader.ReadByte();

			SetResults = new List<SetResult>(setCounter);

			for (byte i = 0; i < setCounter; i++)
				SetResults.Add(new SetResult(ref packetReader));
		}

		/// <summary>
		/// Constructs a packet from the available properties and writes it to the <see cref="PacketWriter"/>.
		/// </summary>
		/// <param name="packetWriter">The <see cref="PacketWriter"/> to use for building up the outgoing packet.</param>
		public void WritePacket(ref PacketWriter packetWriter)
		{
			// The count must stay below 256 to fit the byte the reader expects.
			packetWriter.Write((byte)SetResults.Count);

			foreach (SetResult setResult in SetResults)
				setResult.WritePacket(ref packetWriter);
		}

		#endregion
	}
}
