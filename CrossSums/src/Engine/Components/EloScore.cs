using Engine.Interfaces;
using Microsoft.Xna.Framework.Net;

namespace Engine.Components
{
    /// <summary>A player's rating, as the match packets carry it.</summary>
    public struct EloScore : IPacketWriter
    {
        public int Score;

        public EloScore(ref PacketReader packetReader)
        {
            Score = packetReader.ReadInt32();
        }

        public void WritePacket(ref PacketWriter packetWriter)
        {
            packetWriter.Write(Score);
        }
    }
}
