/*
 * Carries a one-byte seed and an EloScore as a network packet; the reading constructor and
 * WritePacket use the same field order, seed first, then the score, and that order must stay
 * matched.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Net;
using Engine.Interfaces;
using Engine.Components;

#pragma warning disable 1591

namespace CrossSums.Packets
{
    internal struct MatchHandshake : IPacketWriter
    {
        public byte Seed;
        public EloScore EloScore;

        public MatchHandshake(ref PacketReader packetReader)
        {
            this.Seed = packetReader.ReadByte();
            this.EloScore = new EloScore(ref packetReader);
        }

        public void WritePacket(ref PacketWriter packetWriter)
        {
            packetWriter.Write(this.Seed);
            this.EloScore.WritePacket(ref packetWriter);
        }
    }
}
