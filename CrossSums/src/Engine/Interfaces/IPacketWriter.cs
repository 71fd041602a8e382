using Microsoft.Xna.Framework.Net;

namespace Engine.Interfaces
{
    /// <summary>A packet that writes itself to the network.</summary>
    public interface IPacketWriter
    {
        void WritePacket(ref PacketWriter packetWriter);
    }
}
