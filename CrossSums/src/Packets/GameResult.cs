using Engine.Interfaces;
using Microsoft.Xna.Framework.Net;

namespace CrossSums.Packets
{
    /// <summary>The result of one game of a set: the index of the player who won it.</summary>
    struct GameResult : IPacketWriter
    {
        public byte Winner;

        public GameResult(ref PacketReader packetReader)
        {
            Winner = packetReader.ReadByte();
        }

        public void WritePacket(ref PacketWriter packetWriter)
        {
            packetWriter.Write(Winner);
        }
    }
}
