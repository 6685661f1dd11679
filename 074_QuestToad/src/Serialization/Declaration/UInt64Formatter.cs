/*
 * Writes and reads an unsigned 64-bit value as eight little-endian bytes through BinaryWriter and
 * BinaryReader, using one shared instance.
 */
using System.IO;

namespace Quest.Toad.Serialization.Declaration
{
    public sealed class UInt64Formatter : Formatter<ulong>
    {
        public static readonly UInt64Formatter Instance = new UInt64Formatter();

        private UInt64Formatter()
        {
        }

        public override void SerializeTo(ulong value, BinaryWriter writer)
        {
            writer.Write(value);
        }

        public override ulong DeserializeFrom(BinaryReader reader)
        {
            return reader.ReadUInt64();
        }
    }
}
