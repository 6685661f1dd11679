using System.IO;

namespace Quest.Toad.Serialization
{
    /// <summary>
    /// Formatter for reference types: a leading flag says whether a value follows, so null reads
    /// back as null and subclasses only see values that are there.
    /// </summary>
    public abstract class ClassFormatter<T> : Formatter<T>
        where T : class
    {
        protected abstract void SerializeNotNullTo(T value, BinaryWriter writer);

        protected abstract T DeserializeNotNullFrom(BinaryReader reader);

        public sealed override void SerializeTo(T value, BinaryWriter writer)
        {
            bool isNull = ReferenceEquals(value, null);
            writer.Write(isNull);
            if (!isNull)
            {
                SerializeNotNullTo(value, writer);
            }
        }

        public sealed override T DeserializeFrom(BinaryReader reader)
        {
            if (reader.ReadBoolean())
            {
                return (null);
            }
            return (DeserializeNotNullFrom(reader));
        }
    }
}
