// Stand-in for XNA 3.1: Microsoft.Xna.Framework.Net.PacketWriter and PacketReader (binary packets
// written to and read from memory).
using System.IO;

namespace Microsoft.Xna.Framework.Net
{
    /// <summary>
    /// Writes the values of a network packet into memory.
    /// </summary>
    public class PacketWriter : BinaryWriter
    {
        public PacketWriter()
            : base(new MemoryStream())
        {
        }

        /// <summary>
        /// The bytes written so far.
        /// </summary>
        internal byte[] ToArray()
        {
            Flush();
            return ((MemoryStream)BaseStream).ToArray();
        }

        /// <summary>
        /// Empties the packet once it has been sent.
        /// </summary>
        internal void Clear()
        {
            Flush();
            BaseStream.SetLength(0);
        }
    }

    /// <summary>
    /// Reads the values of a received network packet from memory.
    /// </summary>
    public class PacketReader : BinaryReader
    {
        public PacketReader()
            : base(new MemoryStream())
        {
        }

        /// <summary>
        /// Replaces what is left to read with a received packet.
        /// </summary>
        internal void Load(byte[] packet)
        {
            BaseStream.SetLength(0);
            BaseStream.Write(packet, 0, packet.Length);
            BaseStream.Position = 0;
        }
    }
}
