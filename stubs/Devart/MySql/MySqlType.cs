// Stand-in for Devart dotConnect for MySQL: the server's column types, by their SQL names.
namespace Devart.Data.MySql
{
    public enum MySqlType
    {
        TinyInt, SmallInt, MediumInt, Int, BigInt, Decimal, Float, Double, Bit,
        Char, VarChar, Binary, VarBinary, TinyBlob, Blob, MediumBlob, LongBlob,
        TinyText, Text, MediumText, LongText, Enum, Set, Json, Geometry,
        Date, DateTime, TimeStamp, Time, Year
    }
}
