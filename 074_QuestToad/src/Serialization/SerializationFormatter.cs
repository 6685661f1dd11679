/*
 * Formatter for value types that serialize themselves. Reading starts from the default value and
 * lets Deserialize fill it; the call works on the local variable in place, so the returned copy
 * carries the fields read.
 */
using System.IO;

namespace Quest.Toad.Serialization
{
    public sealed class SerializationFormatter<TValue> : Formatter<TValue>
        where TValue : struct, ISerializableObject
    {
        public override void SerializeTo(TValue value, BinaryWriter writer)
        {
            value.Serialize(writer);
        }

        public override TValue DeserializeFrom(BinaryReader reader)
        {
            TValue tValue = default(TValue);
            tValue.Deserialize(reader);
            return (tValue);
        }
    }
}
