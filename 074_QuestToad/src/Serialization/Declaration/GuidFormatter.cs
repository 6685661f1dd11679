/*
 * Serializes a Guid as its 16-byte array by delegating to the byte-array formatter, which is held
 * in a ThreadSafeObjectHolder built from Formatters.GetFormatter.
 */
using System;
using System.IO;

using Quest.Toad.Memorizing;

namespace Quest.Toad.Serialization.Declaration
{
    public sealed class GuidFormatter : Formatter<Guid>
    {
        public static readonly GuidFormatter Instance = new GuidFormatter();
        
        private static readonly ThreadSafeObjectHolder<Formatter<byte[]>> ms_byteFormatter = new ThreadSafeObjectHolder<Formatter<byte[]>>(Formatters.GetFormatter<byte[]>);

        public override void SerializeTo(Guid value, BinaryWriter writer)
        {
            ms_byteFormatter.Value.SerializeTo(value.ToByteArray(), writer);
        }

        public override Guid DeserializeFrom(BinaryReader reader)
        {
            // The Guid(byte[]) constructor throws ArgumentException unless the array has exactly
            // 16 bytes.
            return new Guid(ms_byteFormatter.Value.DeserializeFrom(reader));
        }
    }
}
