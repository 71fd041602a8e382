/*
 * Network packet that carries a list of game results. It writes a one-byte count followed by each
 * result, and the reading constructor consumes them in the same order.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Net;
using Engine.Interfaces;

namespace CrossSums.Packets
{
    struct SetResult : IPacketWriter
    {
        public List<GameResult> GameResults;

        public SetResult(ref PacketReader packetReader)
            : this()
        {

            // The list must hold at most 255 results, because the count travels as a single byte.
            byte count = packetReader.ReadByte();
            GameResults = new List<GameResult>(count);
            for (byte i = 0; i < count; i++)
            {
                GameResults.Add(new GameResult(ref packetReader));
            }
        }

        /// <summary>
        /// This must stay in step with the reading constructor, since the reader relies on the same
        /// field order.
        /// </summary>
        public void WritePacket(ref PacketWriter packetWriter)
        {
            packetWriter.Write((byte)GameResults.Count);
            foreach (GameResult gameResult in GameResults)
            {
                gameResult.WritePacket(ref packetWriter);
            }
        }
    }


}
