/*
 * Writes a char with the BinaryWriter's encoding, UTF-8 by default, and reads it with the reader's
 * encoding, so both sides must use the same encoding.
 */
using System.IO;

namespace Quest.Toad.Serialization.Declaration
{
    public sealed class CharFormatter : Formatter<char>
    {
        private CharFormatter()
        { }

        public static readonly CharFormatter Instance = new CharFormatter();

        public override void SerializeTo(char value, BinaryWriter writer)
        {
            writer.Write(value);
        }

        public override char DeserializeFrom(BinaryReader reader)
        {
            return reader.ReadChar();
        }
    }
}
