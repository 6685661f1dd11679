/*
 * Singleton formatter that stores a SqlDecimal as its parts rather than as text: a precision byte,
 * a scale byte, a sign flag, then a count of Int32 words followed by the words. DeserializeFrom
 * reads the same fields in the same order and rebuilds the value with the SqlDecimal constructor,
 * so the two methods must change together.
 */
using System;
using System.IO;
using System.Data.SqlTypes;


namespace Quest.Toad.Serialization.Declaration
{
    public sealed class SqlDecimalFormatter : Formatter<SqlDecimal>
    {
        #region Fields
        public static readonly SqlDecimalFormatter Instance = new SqlDecimalFormatter();
        #endregion

        #region Constructors
        private SqlDecimalFormatter()
        {
        }
        #endregion

        #region Overrides of Formatter
        #region Overrides of Formatter<SqlDecimal>
        public override void SerializeTo(SqlDecimal value, BinaryWriter writer)
        {
            writer.Write(value.Precision);
            writer.Write(value.Scale);
            writer.Write(value.IsPositive);
            // The length prefix lets the reader size its array without assuming a word count.
            writer.Write(value.Data.Length);
            foreach(Int32 data in value.Data)
            {
                writer.Write(data);
            }
        }

        public override SqlDecimal DeserializeFrom(BinaryReader reader)
        {
            Byte precision = reader.ReadByte();
            Byte scale = reader.ReadByte();
            Boolean isPositive = reader.ReadBoolean();
            Int32 length = reader.ReadInt32();
            Int32[] data = new int[length];
            for (Int32 i = 0; i < length; i++)
            {
                data[i] = reader.ReadInt32();
            }
            return (new SqlDecimal(precision, scale, isPositive, data));
        }
        #endregion
        #endregion
    }
}
