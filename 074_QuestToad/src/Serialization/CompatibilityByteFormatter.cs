/*
 * Writes a one-byte version from the subclass before each value and passes that byte back on read,
 * so a subclass can decode data written under older layouts. SerializeTo and DeserializeFrom are
 * sealed, so subclasses fill in only the protected methods.
 */
using System.IO;

namespace Quest.Toad.Serialization
{
    public abstract class CompatibilityByteFormatter<T> : Formatter<T> where T : struct
    {
        protected abstract byte CompatibilityVersion { get; }

        public sealed override void SerializeTo(T value, BinaryWriter writer)
        {
            writer.Write(CompatibilityVersion);
            ProtectedSerializeTo(value, writer);
        }

        protected abstract void ProtectedSerializeTo(T value, BinaryWriter writer);

        public sealed override T DeserializeFrom(BinaryReader reader)
        {
            byte compatibility = reader.ReadByte();
            return ProtectedDeserializeFrom(compatibility, reader);
        }

        protected abstract T ProtectedDeserializeFrom(byte compatibility, BinaryReader reader);

        protected CompatibilityByteFormatter()
        { }
    }
}
