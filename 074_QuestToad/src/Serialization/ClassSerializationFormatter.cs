/*
 * Formatter for reference types that serialize themselves. The ClassFormatter base handles null,
 * and reading creates a fresh instance with the parameterless constructor, which then reads its
 * own fields.
 */
using System.IO;
using Quest.Toad.Serialization.Declaration;

namespace Quest.Toad.Serialization
{
    public sealed class ClassSerializationFormatter<TValue> : ClassFormatter<TValue>
        where TValue : class, ISerializableObject, new()
    {
        protected override void SerializeNotNullTo(TValue value, BinaryWriter writer)
        {
            value.Serialize(writer);
        }

        protected override TValue DeserializeNotNullFrom(BinaryReader reader)
        {
            TValue value = new TValue();
            value.Deserialize(reader);
            return (value);
        }
    }
}
