/*
 * Shared singleton formatter that writes an Int64 as the eight little-endian bytes BinaryWriter
 * produces and reads them back with ReadInt64. The private constructor leaves Instance as the only
 * copy.
 */
using System;
using System.IO;


namespace Quest.Toad.Serialization.Declaration
{
    public sealed class Int64Formatter : Formatter<Int64>
    {
        #region Fields
        public static readonly Int64Formatter Instance = new Int64Formatter();
        #endregion

        #region Constructors
        private Int64Formatter()
        {
        }
        #endregion

        #region Overrides of Formatter
        #region Overrides of Formatter<Int64>
        public override void SerializeTo(Int64 value, BinaryWriter writer)
        {
            writer.Write(value);
        }

        public override Int64 DeserializeFrom(BinaryReader reader)
        {
            return (reader.ReadInt64());
        }
        #endregion
        #endregion
    }
}
