using System.IO;

namespace Quest.Toad.Serialization
{
    /// <summary>
    /// Writes values of one type to a binary stream and reads them back in the same layout.
    /// Formatters.GetFormatter hands out the one for a type.
    /// </summary>
    public abstract class Formatter<T> : IFormatter
    {
        public abstract void SerializeTo(T value, BinaryWriter writer);

        public abstract T DeserializeFrom(BinaryReader reader);

        /// <summary>
        /// Reads one value from the current position; the stream is left open.
        /// </summary>
        public T DeserializeFrom(Stream stream)
        {
            return DeserializeFrom(new BinaryReader(stream));
        }
    }
}
