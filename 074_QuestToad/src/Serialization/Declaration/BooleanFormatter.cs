/*
 * Serializes a bool as BinaryWriter's single byte, 1 or 0, through one shared instance. On read,
 * any nonzero byte becomes true.
 */
using System.IO;

namespace Quest.Toad.Serialization.Declaration
{
    public sealed class BooleanFormatter : Formatter<bool>
    {
        public static readonly BooleanFormatter Instance = new BooleanFormatter();

        private BooleanFormatter()
        { }

        public override void SerializeTo(bool value, BinaryWriter writer)
        {
            writer.Write(value);
        }

        public override bool DeserializeFrom(BinaryReader reader)
        {
            return reader.ReadBoolean();
        }
    }
}
