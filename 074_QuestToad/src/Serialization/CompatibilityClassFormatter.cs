using System;
using System.IO;

namespace Quest.Toad.Serialization
{
    /// <summary>
    /// Every object is prefixed with its 16-bit compatibility version, and readers receive that
    /// version to pick the matching layout.
    /// </summary>
    public abstract class CompatibilityClassFormatter<T> : ClassFormatter<T>
        where T : class
    {
        protected abstract void ProtectedSerializeTo(T value, BinaryWriter writer);

        protected abstract T ProtectedDeserializeFrom(Int16 compatibility, BinaryReader reader);

        protected abstract Int16 GetCompatibilityVersion(T value);

        protected sealed override void SerializeNotNullTo(T value, BinaryWriter writer)
        {
            writer.Write(GetCompatibilityVersion(value));
            ProtectedSerializeTo(value, writer);
        }

        protected sealed override T DeserializeNotNullFrom(BinaryReader reader)
        {
            Int16 compatibility = reader.ReadInt16();
            return ProtectedDeserializeFrom(compatibility, reader);
        }
    }
}
