using System.IO;

namespace Quest.Toad.Serialization
{
    /// <summary>
    /// Every object is prefixed with one version byte, and readers receive that byte to pick the
    /// matching layout; the class counterpart of CompatibilityByteFormatter.
    /// </summary>
    public abstract class CompatibilityByteClassFormatter<T> : ClassFormatter<T>
        where T : class
    {
        protected abstract void ProtectedSerializeTo(T value, BinaryWriter writer);

        protected abstract T ProtectedDeserializeFrom(byte compatibility, BinaryReader reader);

        protected abstract byte GetCompatibilityVersion(T value);

        protected sealed override void SerializeNotNullTo(T value, BinaryWriter writer)
        {
            writer.Write(GetCompatibilityVersion(value));
            ProtectedSerializeTo(value, writer);
        }

        protected sealed override T DeserializeNotNullFrom(BinaryReader reader)
        {
            byte compatibility = reader.ReadByte();
            return ProtectedDeserializeFrom(compatibility, reader);
        }
    }
}
